/*
 * Wraps DataContractJsonSerializer: the string constructor parses UTF-8 JSON into T. If parsing
 * fails, the error is logged and deserializedData stays default, which is null for classes.
 */
using System.Runtime.Serialization.Json;
using System.Text;

namespace VorbestellAPP.Helpers;

public class SerializeJsonData<T>
{
    public T deserializedData;

    public SerializeJsonData()
    {
    }

    public SerializeJsonData(string json)
    {
        try
        {
            var memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(json));
            var ser = new DataContractJsonSerializer(typeof(T));
            deserializedData = (T)ser.ReadObject(memoryStream);
        }
        catch (Exception ex)
        {
            ErrorLogger.ShowErrorLog(true, ex.Message, "Contructor", "SerializeJsonData");
            deserializedData = default;
        }
    }
}
