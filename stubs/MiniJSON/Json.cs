// Stand-in for MiniJSON: parsing and writing hand on to Newtonsoft.Json. Objects come back as
// Dictionary<string,object>, arrays as List<object>, integers as long and fractions as double.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			try { return Plain(JToken.Parse(json)); }
			catch (JsonReaderException) { return null; }
		}

		public static string Serialize(object obj) { return JsonConvert.SerializeObject(obj); }

		private static object Plain(JToken token)
		{
			switch (token.Type)
			{
				case JTokenType.Object: return ((JObject)token).Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
				case JTokenType.Array: return token.Select(Plain).ToList();
				case JTokenType.Integer: return token.Value<long>();
				case JTokenType.Float: return token.Value<double>();
				case JTokenType.Null: return null;
				default: return ((JValue)token).Value;
			}
		}

		public static int ToConvertInt32(object obj) { return Convert.ToInt32(obj, CultureInfo.InvariantCulture); }

		public static string ToConvertString(object obj) { return Convert.ToString(obj, CultureInfo.InvariantCulture); }

		public static T ToConvertEnum<T>(object obj) { return (T)Enum.ToObject(typeof(T), ToConvertInt32(obj)); }

		// A list of values to an array of T.
		public static T[] ToObjectArray2<T>(object obj)
		{
			return ((IEnumerable<object>)obj).Select(o => (T)Convert.ChangeType(o, typeof(T), CultureInfo.InvariantCulture)).ToArray();
		}
	}
}
