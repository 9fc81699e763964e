/*
 * Reads and writes whole text files by name, lists them and deletes them.
 */
using System.Collections.Generic;

namespace VorbestellAPP;

public interface IFileHelper
{
    bool Exists(string filename);
    void WriteText(string filename, string text);
    string ReadText(string filename);
    IEnumerable<string> GetFiles();
    void Delete(string filename);
}
