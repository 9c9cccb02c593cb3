// Stand-in for FullSerializer (fsJsonParser, fsJsonPrinter): written from the game's calls; not the library's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace FullSerializer {

    /// <summary>Reads JSON text into fsData (numbers with a fraction or an exponent become doubles, others 64-bit integers).</summary>
    public static class fsJsonParser {

        private static readonly JsonDocumentOptions Options = new JsonDocumentOptions {
            AllowTrailingCommas = true,
            CommentHandling = JsonCommentHandling.Skip,
            MaxDepth = 512,
        };

        public static fsResult Parse(string input, out fsData data) {
            if (string.IsNullOrEmpty(input) == true) {
                data = null;
                return fsResult.Fail("No input");
            }
            try {
                using (var doc = JsonDocument.Parse(input, Options)) {
                    data = Convert(doc.RootElement);
                }
                return fsResult.Success;
            } catch (JsonException e) {
                data = null;
                return fsResult.Fail(e.Message);
            }
        }

        /// <summary>Parses the text; throws if it is not JSON.</summary>
        public static fsData Parse(string input) {
            fsData data;
            Parse(input, out data).AssertSuccess();
            return data;
        }

        private static fsData Convert(JsonElement e) {
            switch (e.ValueKind) {
                case JsonValueKind.Object: {
                    var dict = new Dictionary<string, fsData>(StringComparer.Ordinal);
                    foreach (var p in e.EnumerateObject()) dict[p.Name] = Convert(p.Value);
                    return new fsData(dict);
                }
                case JsonValueKind.Array: {
                    var list = new List<fsData>(e.GetArrayLength());
                    foreach (var item in e.EnumerateArray()) list.Add(Convert(item));
                    return new fsData(list);
                }
                case JsonValueKind.String: return new fsData(e.GetString());
                case JsonValueKind.Number: {
                    var raw = e.GetRawText();
                    long l;
                    if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && e.TryGetInt64(out l) == true) return new fsData(l);
                    return new fsData(e.GetDouble());
                }
                case JsonValueKind.True: return new fsData(true);
                case JsonValueKind.False: return new fsData(false);
                default: return new fsData();
            }
        }

    }

    public static class fsJsonPrinter {

        public static string CompressedJson(fsData data) {
            var sb = new StringBuilder();
            Write(sb, data, -1);
            return sb.ToString();
        }

        private static void Indent(StringBuilder sb, int depth) {
            sb.Append('\n');
            for (int i = 0; i < depth; ++i) sb.Append("    ");
        }

        private static void Write(StringBuilder sb, fsData data, int depth) {
            if (data == null) {
                sb.Append("null");
                return;
            }
            var pretty = depth >= 0;
            switch (data.Type) {
                case fsDataType.Null: sb.Append("null"); break;
                case fsDataType.Boolean: sb.Append(data.AsBool ? "true" : "false"); break;
                case fsDataType.Int64: sb.Append(data.AsInt64.ToString(CultureInfo.InvariantCulture)); break;
                case fsDataType.Double: sb.Append(DoubleToString(data.AsDouble)); break;
                case fsDataType.String: WriteString(sb, data.AsString); break;
                case fsDataType.Object: {
                    var dict = data.AsDictionary;
                    sb.Append('{');
                    var first = true;
                    foreach (var kv in dict) {
                        if (first == false) sb.Append(',');
                        first = false;
                        if (pretty) Indent(sb, depth + 1);
                        WriteString(sb, kv.Key);
                        sb.Append(pretty ? ": " : ":");
                        Write(sb, kv.Value, pretty ? depth + 1 : -1);
                    }
                    if (pretty && dict.Count > 0) Indent(sb, depth);
                    sb.Append('}');
                    break;
                }
                case fsDataType.Array: {
                    var list = data.AsList;
                    sb.Append('[');
                    for (int i = 0; i < list.Count; ++i) {
                        if (i > 0) sb.Append(',');
                        if (pretty) Indent(sb, depth + 1);
                        Write(sb, list[i], pretty ? depth + 1 : -1);
                    }
                    if (pretty && list.Count > 0) Indent(sb, depth);
                    sb.Append(']');
                    break;
                }
            }
        }

        /// <summary>A whole double keeps a ".0", so it is read back as a double.</summary>
        private static string DoubleToString(double d) {
            // NaN and infinities are written as 0 here, which reads back as the integer 0, while
            // FullSerializer writes NaN, Infinity or -Infinity and reads them back as doubles.
            if (double.IsNaN(d) == true || double.IsInfinity(d) == true) return "0";
            var s = d.ToString("R", CultureInfo.InvariantCulture);
            if (s.IndexOf('.') < 0 && s.IndexOf('E') < 0 && s.IndexOf('e') < 0) s += ".0";
            return s;
        }

        private static void WriteString(StringBuilder sb, string s) {
            sb.Append('"');
            foreach (var c in s) {
                switch (c) {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

    }

}
