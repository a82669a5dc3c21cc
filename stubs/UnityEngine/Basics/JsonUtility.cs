// Stand-in for UnityEngine.JsonUtility: JSON of an object's serialised fields (public or [SerializeField], not [NonSerialized]) as Unity's serializer sees them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		// Unity stops serialising nested objects at this depth.
		const int MaxDepth = 10;

		public static string ToJson(object obj) { return ToJson(obj, false); }

		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint }))
					WriteObject(writer, obj, obj.GetType(), 0);
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			// Any type is created here without running its constructor, including MonoBehaviour
			// and ScriptableObject types. Unity's FromJson throws an ArgumentException for those,
			// because they cannot be created as new instances from JSON.
			object obj = RuntimeHelpers.GetUninitializedObject(type);
			// JSON whose root is an array, number or string gives an object with every field at
			// its default, because ReadFields returns at once for any non-object. Unity throws an
			// ArgumentException when the JSON does not represent an object.
			using (JsonDocument doc = JsonDocument.Parse(json))
				ReadFields(doc.RootElement, obj, type, 0);
			return obj;
		}

		// Base class fields first, then each class's own in declaration order.
		static List<FieldInfo> SerializedFields(Type type)
		{
			List<Type> chain = new List<Type>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
			{
				// A script's own fields only, not the engine's (MonoBehaviour and its bases).
				if (typeof(Object).IsAssignableFrom(t) && t.Assembly == typeof(Object).Assembly) break;
				chain.Insert(0, t);
			}
			List<FieldInfo> fields = new List<FieldInfo>();
			foreach (Type t in chain)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					if (IsSupported(f.FieldType)) fields.Add(f);
				}
			return fields;
		}

		static bool IsSupported(Type type)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return type != typeof(IntPtr) && type != typeof(UIntPtr);
			if (type.IsArray) return type.GetArrayRank() == 1 && IsElementSupported(type.GetElementType());
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return IsElementSupported(type.GetGenericArguments()[0]);
			return IsComposite(type);
		}

		static bool IsElementSupported(Type type)
		{
			return !type.IsArray && !(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) && IsSupported(type);
		}

		// A nested [Serializable] class or struct (UnityEngine's own structs too); never an engine Object reference.
		static bool IsComposite(Type type)
		{
			if (type.IsGenericType || type.IsAbstract || type.IsInterface || typeof(Object).IsAssignableFrom(type)) return false;
			if (type.IsValueType && type.Namespace == "UnityEngine") return true;
			return type.IsDefined(typeof(SerializableAttribute), false);
		}

		static void WriteObject(Utf8JsonWriter writer, object obj, Type type, int depth)
		{
			writer.WriteStartObject();
			if (depth <= MaxDepth)
				foreach (FieldInfo f in SerializedFields(type))
				{
					writer.WritePropertyName(f.Name);
					WriteValue(writer, f.GetValue(obj), f.FieldType, depth);
				}
			writer.WriteEndObject();
		}

		static void WriteValue(Utf8JsonWriter writer, object value, Type type, int depth)
		{
			if (type == typeof(string)) writer.WriteStringValue((string)value ?? "");
			else if (type == typeof(bool)) writer.WriteBooleanValue((bool)value);
			else if (type == typeof(char)) writer.WriteNumberValue((int)(char)value);
			else if (type == typeof(float) || type == typeof(double))
			{
				double d = Convert.ToDouble(value, CultureInfo.InvariantCulture);
				string text = type == typeof(float) ? ((float)value).ToString("R", CultureInfo.InvariantCulture) : d.ToString("R", CultureInfo.InvariantCulture);
				if (double.IsNaN(d) || double.IsInfinity(d)) writer.WriteNumberValue(0);
				else writer.WriteRawValue(text.IndexOfAny(new[] { '.', 'E' }) < 0 ? text + ".0" : text);
			}
			else if (type.IsEnum) writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
			else if (type == typeof(ulong)) writer.WriteNumberValue((ulong)value);
			else if (type.IsPrimitive) writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
			else if (type.IsArray || type.IsGenericType)
			{
				Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				writer.WriteStartArray();
				if (value != null)
					foreach (object item in (IEnumerable)value)
						WriteValue(writer, item, element, depth);
				writer.WriteEndArray();
			}
			else WriteObject(writer, value ?? RuntimeHelpers.GetUninitializedObject(type), type, depth + 1);
		}

		static void ReadFields(JsonElement json, object obj, Type type, int depth)
		{
			if (json.ValueKind != JsonValueKind.Object || depth > MaxDepth) return;
			foreach (FieldInfo f in SerializedFields(type))
			{
				JsonElement element;
				if (json.TryGetProperty(f.Name, out element))
					f.SetValue(obj, ReadValue(element, f.FieldType, depth));
			}
		}

		static object ReadValue(JsonElement json, Type type, int depth)
		{
			if (type == typeof(string)) return json.ValueKind == JsonValueKind.String ? json.GetString() : json.ToString();
			if (type == typeof(bool)) return json.ValueKind == JsonValueKind.True;
			if (type.IsEnum) return Enum.ToObject(type, (long)json.GetDouble());
			if (type == typeof(char)) return (char)json.GetInt32();
			if (type == typeof(float)) return (float)json.GetDouble();
			if (type == typeof(double)) return json.GetDouble();
			if (type == typeof(ulong)) return json.GetUInt64();
			if (type.IsPrimitive) return Convert.ChangeType(json.GetDecimal(), type, CultureInfo.InvariantCulture);
			if (type.IsArray || type.IsGenericType)
			{
				Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
				if (json.ValueKind == JsonValueKind.Array)
					foreach (JsonElement item in json.EnumerateArray())
						list.Add(ReadValue(item, element, depth));
				if (!type.IsArray) return list;
				Array array = Array.CreateInstance(element, list.Count);
				list.CopyTo(array, 0);
				return array;
			}
			object obj = RuntimeHelpers.GetUninitializedObject(type);
			ReadFields(json, obj, type, depth + 1);
			return obj;
		}
	}
}
