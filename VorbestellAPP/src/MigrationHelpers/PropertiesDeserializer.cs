using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Xml;
using Microsoft.Maui.Storage;

namespace MigrationHelpers
{
	/// <summary>
	/// Reads the properties the older app version stored: the file PropertyStore.forms in the app
	/// data folder, a Dictionary&lt;string, object&gt; written by DataContractSerializer as binary XML.
	/// Gives null when the old app left no such file.
	/// </summary>
	public class PropertiesDeserializer
	{
		private const string PropertyStoreFile = "PropertyStore.forms";

		public Task<IDictionary<string, object>> DeserializePropertiesAsync()
		{
			return Task.Run(() =>
			{
				string path = Path.Combine(FileSystem.AppDataDirectory, PropertyStoreFile);
				if (!File.Exists(path) || new FileInfo(path).Length == 0)
				{
					return null;
				}
				using (FileStream stream = File.OpenRead(path))
				using (XmlDictionaryReader reader = XmlDictionaryReader.CreateBinaryReader(stream, XmlDictionaryReaderQuotas.Max))
				{
					var serializer = new DataContractSerializer(typeof(Dictionary<string, object>));
					return (IDictionary<string, object>)serializer.ReadObject(reader);
				}
			});
		}
	}
}
