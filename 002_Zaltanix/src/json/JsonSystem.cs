using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace zaltanix.json
{
	public class JsonSystem : IJsonSystem
	{
		public T DeserializeObject<T>(string rawData)
		{
			return JsonConvert.DeserializeObject<T>(rawData);
		}

		public object DeserializeObject(Type type, string rawData)
		{
			return JsonConvert.DeserializeObject(rawData, type);
		}

		public void PopulateObject(string rawData, object target)
		{
			JsonConvert.PopulateObject(rawData, target);
		}

		// Merges the deserialized entries into the kept dictionary; a null entry removes its key. A kept object is populated in
		// place (the fields the entry holds), so that references to it (warehouses, views) see the new values (see TestDeserializerJson).
		public void PopulateDictionary<K, V>(Dictionary<K, V> _data, Dictionary<K, V> _deserialized)
		{
			if (_deserialized == null)
				return;

			foreach (var pair in _deserialized)
			{
				if (pair.Value == null)
					_data.Remove(pair.Key);
				else if (_data.TryGetValue(pair.Key, out V kept) && kept != null && !ReferenceEquals(kept, pair.Value) && !(kept is string) && !typeof(V).IsValueType)
					JsonConvert.PopulateObject(JsonConvert.SerializeObject(pair.Value, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }), kept,
						new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
				else
					_data[pair.Key] = pair.Value;
			}
		}

		public string SerializeObject(object data)
		{
			return JsonConvert.SerializeObject(data);
		}
	}
}
