// Stand-in for the UI.Windows window framework: written from the game's calls; not the framework's code.
// A small JSON reader and writer for plain objects (public and [SerializeField] fields, lists,
// arrays, dictionaries with string keys, enums as numbers), behind Extensions.Tiny.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace UnityEngine.UI.Windows.Extensions {

	internal static class MiniJson {

		#region Write
		public static string Serialize(object value, bool pretty) {
			var sb = new StringBuilder();
			Write(sb, value, pretty, 0);
			return sb.ToString();
		}

		private static void Indent(StringBuilder sb, bool pretty, int depth) {
			if (pretty == false) return;
			sb.Append('\n');
			sb.Append(' ', depth * 2);
		}

		private static void Write(StringBuilder sb, object value, bool pretty, int depth) {
			if (value == null) { sb.Append("null"); return; }
			var type = value.GetType();
			if (value is string s) { WriteString(sb, s); return; }
			if (value is bool b) { sb.Append(b ? "true" : "false"); return; }
			if (value is char c) { WriteString(sb, c.ToString()); return; }
			if (type.IsEnum == true) { sb.Append(System.Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture)); return; }
			if (value is float f) { sb.Append(f.ToString("R", CultureInfo.InvariantCulture)); return; }
			if (value is double d) { sb.Append(d.ToString("R", CultureInfo.InvariantCulture)); return; }
			if (value is IConvertible conv && type.IsPrimitive == true) { sb.Append(conv.ToString(CultureInfo.InvariantCulture)); return; }
			if (value is decimal m) { sb.Append(m.ToString(CultureInfo.InvariantCulture)); return; }
			if (value is IDictionary dic) {
				sb.Append('{');
				var first = true;
				foreach (DictionaryEntry e in dic) {
					if (first == false) sb.Append(',');
					first = false;
					Indent(sb, pretty, depth + 1);
					WriteString(sb, System.Convert.ToString(e.Key, CultureInfo.InvariantCulture));
					sb.Append(':');
					Write(sb, e.Value, pretty, depth + 1);
				}
				if (first == false) Indent(sb, pretty, depth);
				sb.Append('}');
				return;
			}
			if (value is IEnumerable list) {
				sb.Append('[');
				var first = true;
				foreach (var item in list) {
					if (first == false) sb.Append(',');
					first = false;
					Indent(sb, pretty, depth + 1);
					Write(sb, item, pretty, depth + 1);
				}
				if (first == false) Indent(sb, pretty, depth);
				sb.Append(']');
				return;
			}
			sb.Append('{');
			var firstField = true;
			foreach (var field in GetFields(type)) {
				if (firstField == false) sb.Append(',');
				firstField = false;
				Indent(sb, pretty, depth + 1);
				WriteString(sb, field.Name);
				sb.Append(':');
				Write(sb, field.GetValue(value), pretty, depth + 1);
			}
			if (firstField == false) Indent(sb, pretty, depth);
			sb.Append('}');
		}

		private static IEnumerable<FieldInfo> GetFields(Type type) {
			foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (field.IsNotSerialized == true) continue;
				if (field.IsPublic == false && field.GetCustomAttribute<SerializeField>() == null) continue;
				yield return field;
			}
		}

		private static void WriteString(StringBuilder sb, string s) {
			sb.Append('"');
			foreach (var ch in s) {
				switch (ch) {
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default:
						if (ch < 0x20) sb.Append("\\u").Append(((int)ch).ToString("x4"));
						else sb.Append(ch);
						break;
				}
			}
			sb.Append('"');
		}
		#endregion

		#region Read
		public static object Deserialize(string json, Type type) {
			if (string.IsNullOrEmpty(json) == true) return type.IsValueType ? Activator.CreateInstance(type) : null;
			var index = 0;
			var tree = Parse(json, ref index);
			return Convert(tree, type);
		}

		private static void SkipWhite(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) ++i; }

		private static object Parse(string s, ref int i) {
			SkipWhite(s, ref i);
			if (i >= s.Length) return null;
			var ch = s[i];
			if (ch == '{') {
				++i;
				var result = new Dictionary<string, object>();
				SkipWhite(s, ref i);
				if (i < s.Length && s[i] == '}') { ++i; return result; }
				while (i < s.Length) {
					SkipWhite(s, ref i);
					var key = ParseString(s, ref i);
					SkipWhite(s, ref i);
					if (i < s.Length && s[i] == ':') ++i;
					result[key] = Parse(s, ref i);
					SkipWhite(s, ref i);
					if (i < s.Length && s[i] == ',') { ++i; continue; }
					if (i < s.Length && s[i] == '}') { ++i; break; }
					throw new FormatException("Bad JSON object at " + i);
				}
				return result;
			}
			if (ch == '[') {
				++i;
				var result = new List<object>();
				SkipWhite(s, ref i);
				if (i < s.Length && s[i] == ']') { ++i; return result; }
				while (i < s.Length) {
					result.Add(Parse(s, ref i));
					SkipWhite(s, ref i);
					if (i < s.Length && s[i] == ',') { ++i; continue; }
					if (i < s.Length && s[i] == ']') { ++i; break; }
					throw new FormatException("Bad JSON array at " + i);
				}
				return result;
			}
			if (ch == '"') return ParseString(s, ref i);
			if (string.CompareOrdinal(s, i, "true", 0, 4) == 0) { i += 4; return true; }
			if (string.CompareOrdinal(s, i, "false", 0, 5) == 0) { i += 5; return false; }
			if (string.CompareOrdinal(s, i, "null", 0, 4) == 0) { i += 4; return null; }
			var start = i;
			while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0) ++i;
			return double.Parse(s.Substring(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		private static string ParseString(string s, ref int i) {
			if (s[i] != '"') throw new FormatException("Expected a string at " + i);
			++i;
			var sb = new StringBuilder();
			while (i < s.Length && s[i] != '"') {
				var ch = s[i++];
				if (ch != '\\') { sb.Append(ch); continue; }
				var esc = s[i++];
				switch (esc) {
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u': sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber)); i += 4; break;
					default: sb.Append(esc); break;
				}
			}
			++i;
			return sb.ToString();
		}

		private static object Convert(object node, Type type) {
			if (type == typeof(object)) return node;
			var underlying = Nullable.GetUnderlyingType(type);
			if (underlying != null) return node == null ? null : Convert(node, underlying);
			if (node == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type == typeof(string)) return node as string ?? System.Convert.ToString(node, CultureInfo.InvariantCulture);
			if (type.IsEnum == true) {
				if (node is string es) return Enum.Parse(type, es, true);
				return Enum.ToObject(type, System.Convert.ToInt64(node, CultureInfo.InvariantCulture));
			}
			if (type.IsPrimitive == true || type == typeof(decimal)) return System.Convert.ChangeType(node, type, CultureInfo.InvariantCulture);
			if (type.IsArray == true) {
				var items = node as List<object> ?? new List<object>();
				var element = type.GetElementType();
				var arr = Array.CreateInstance(element, items.Count);
				for (int k = 0; k < items.Count; ++k) arr.SetValue(Convert(items[k], element), k);
				return arr;
			}
			if (type.IsGenericType == true && typeof(IDictionary).IsAssignableFrom(type) == true) {
				var args = type.GetGenericArguments();
				var dic = (IDictionary)Activator.CreateInstance(type);
				if (node is Dictionary<string, object> src) {
					foreach (var kv in src) dic[Convert(kv.Key, args[0])] = Convert(kv.Value, args[1]);
				}
				return dic;
			}
			if (type.IsGenericType == true && typeof(IList).IsAssignableFrom(type) == true) {
				var element = type.GetGenericArguments()[0];
				var list = (IList)Activator.CreateInstance(type);
				if (node is List<object> items) foreach (var item in items) list.Add(Convert(item, element));
				return list;
			}
			var obj = Activator.CreateInstance(type, true);
			if (node is Dictionary<string, object> fields) {
				foreach (var field in GetFields(type)) {
					if (fields.TryGetValue(field.Name, out var v) == true) field.SetValue(obj, Convert(v, field.FieldType));
				}
			}
			return obj;
		}
		#endregion

	}

}
