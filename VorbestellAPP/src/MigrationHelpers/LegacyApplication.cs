/*
 * Lazily loads a properties dictionary through PropertiesDeserializer and exposes it on one shared
 * instance. The first read of Properties starts the load, and later reads reuse the same task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MigrationHelpers
{
	public class LegacyApplication
	{
		private readonly PropertiesDeserializer deserializer;

		private Task<IDictionary<string, object>> propertiesTask;

		private static LegacyApplication current;

		public static LegacyApplication Current
		{
			get
			{
				if (current == null)
				{
					current = (LegacyApplication)System.Activator.CreateInstance(typeof(LegacyApplication));
				}
				return current;
			}
		}

		public LegacyApplication()
		{
			deserializer = new PropertiesDeserializer();
		}

		public IDictionary<string, object> Properties
		{
			get
			{
				if (propertiesTask == null)
				{
					propertiesTask = GetPropertiesAsync();
				}
				// Result blocks the caller until loading finishes, and a failed load surfaces as
				// an AggregateException.
				return propertiesTask.Result;
			}
		}

		private async Task<IDictionary<string, object>> GetPropertiesAsync()
		{
			// ConfigureAwait(false) lets the rest of this method run without the captured context,
			// so blocking on Result from the UI thread cannot deadlock here.
			IDictionary<string, object> dictionary = await deserializer.DeserializePropertiesAsync().ConfigureAwait(continueOnCapturedContext: false);
			// Because a null result is swapped for an empty dictionary, Properties never returns
			// null.
			if (dictionary == null)
			{
				dictionary = new Dictionary<string, object>(4);
			}
			return dictionary;
		}
	}
}
