// Stand-in for the Unity engine (UnityEngine.JsonUtility), handed on to Newtonsoft.Json with the engine's
// rules: only fields are written (public ones and [SerializeField] ones), not properties, dictionaries,
// delegates or engine Objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class JsonUtility
	{
		private static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings { ContractResolver = new FieldsOnly() };

		private static readonly JsonSerializerSettings s_overwriteSettings = new JsonSerializerSettings { ContractResolver = new FieldsOnly(), ObjectCreationHandling = ObjectCreationHandling.Replace };

		public static string ToJson(object obj) => obj == null ? "" : JsonConvert.SerializeObject(obj, s_settings);

		public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, s_settings);

		/// <summary>Sets the object's fields named in the JSON (a script's or an asset's too), as the engine fills a
		/// scene's objects; lists and nested objects named are replaced, the other fields keep their values.</summary>
		public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite, s_overwriteSettings);

		private sealed class FieldsOnly : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				List<MemberInfo> members = new List<MemberInfo>();
				for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						Type type = field.FieldType;
						if ((field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false)
							&& !typeof(IDictionary).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type) && !typeof(Object).IsAssignableFrom(type))
						{
							members.Add(field);
						}
					}
				}
				return members;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				property.Readable = true;
				property.Writable = true;
				return property;
			}
		}
	}
}
