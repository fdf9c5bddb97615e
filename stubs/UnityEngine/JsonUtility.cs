// Stand-in for Unity's JsonUtility: a JSON object of the serializable fields (public, or [SerializeField]), Unity's rules, no whitespace.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const int MaxDepth = 10;

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var t = obj.GetType();
            if (t.IsPrimitive || t == typeof(string) || t.IsEnum || t.IsArray || IsList(t)) return "{}";
            var sb = new StringBuilder();
            WriteObject(sb, obj, t, 0);
            if (!prettyPrint) return sb.ToString();
            // Indented output comes from running the compact text back through System.Text.Json
            // with default options, so its layout and escaping follow that library's writer, not
            // Unity's formatter.
            using var doc = JsonDocument.Parse(sb.ToString());
            return JsonSerializer.Serialize(doc.RootElement, new JsonSerializerOptions { WriteIndented = true });
        }

        /// <summary>
        /// Unity also offers FromJsonOverwrite to fill an existing object; this stub has only the
        /// forms that create a new one.
        /// </summary>
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (string.IsNullOrWhiteSpace(json)) return null;
            if (type.IsPrimitive || type == typeof(string) || type.IsEnum || type.IsArray || IsList(type) || type.IsAbstract)
                throw new ArgumentException("JSON must represent an object type.");
            var root = Parse(json);
            if (root.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
            object obj = New(type);
            Fill(obj, type, root, 0);
            return obj;
        }

        // ---- which fields and types take part ----

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            var chain = new List<Type>();
            for (var b = t; b != null && b != typeof(object) && b != typeof(ValueType); b = b.BaseType) chain.Insert(0, b);
            foreach (var b in chain)
                foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Compiler-generated backing fields are skipped even when marked [field:
                    // SerializeField]; Unity serializes those under the backing field's name.
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(CompilerGeneratedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (!IsSupported(f.FieldType, true)) continue;
                    yield return f;
                }
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;

        static bool IsSupported(Type t, bool allowCollection)
        {
            if (t.IsPrimitive && t != typeof(IntPtr) && t != typeof(UIntPtr)) return true;
            if (t == typeof(string) || t.IsEnum || t == typeof(decimal)) return true;
            var e = ElementType(t);
            if (e != null) return allowCollection && (!t.IsArray || t.GetArrayRank() == 1) && IsSupported(e, false);
            // Fields of constructed generic types other than List are left out, while Unity
            // serializes fields of concrete generic serializable types.
            if (t == typeof(object) || t.IsAbstract || t.IsInterface || t.IsGenericType || t.IsPointer) return false;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object New(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        // ---- writing ----

        static void WriteObject(StringBuilder sb, object obj, Type t, int depth)
        {
            sb.Append('{');
            bool first = true;
            foreach (var f in Fields(t))
            {
                if (depth >= MaxDepth && !f.FieldType.IsPrimitive && f.FieldType != typeof(string) && !f.FieldType.IsEnum) continue;
                if (!first) sb.Append(',');
                first = false;
                WriteString(sb, f.Name);
                sb.Append(':');
                WriteValue(sb, f.GetValue(obj), f.FieldType, depth + 1);
            }
            sb.Append('}');
        }

        static void WriteValue(StringBuilder sb, object v, Type t, int depth)
        {
            var e = ElementType(t);
            if (e != null)
            {
                sb.Append('[');
                if (v != null)
                {
                    bool first = true;
                    foreach (var item in (IEnumerable)v)
                    {
                        if (!first) sb.Append(',');
                        first = false;
                        WriteValue(sb, item, e, depth);
                    }
                }
                sb.Append(']');
                return;
            }
            if (t == typeof(string)) { WriteString(sb, (string)v ?? ""); return; }
            if (t == typeof(bool)) { sb.Append((bool)v ? "true" : "false"); return; }
            if (t == typeof(char)) { WriteString(sb, ((char)v).ToString()); return; }
            if (t.IsEnum) { sb.Append(Convert.ToInt64(v, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture)); return; }
            if (t == typeof(float)) { sb.Append(Real(((float)v).ToString("R", CultureInfo.InvariantCulture))); return; }
            if (t == typeof(double)) { sb.Append(Real(((double)v).ToString("R", CultureInfo.InvariantCulture))); return; }
            if (t.IsPrimitive || t == typeof(decimal)) { sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture)); return; }
            WriteObject(sb, v ?? New(t), t, depth); // a null nested object is written with its default values, as Unity does
        }

        static string Real(string s)
        {
            if (s == "NaN" || s.Contains("Infinity")) return "0.0";
            return s.IndexOfAny(new[] { '.', 'E', 'e' }) < 0 ? s + ".0" : s;
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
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

        // ---- reading ----

        static JsonElement Parse(string json)
        {
            try
            {
                using var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
                return doc.RootElement.Clone();
            }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }

        static void Fill(object obj, Type t, JsonElement el, int depth)
        {
            foreach (var f in Fields(t))
            {
                if (!el.TryGetProperty(f.Name, out var v)) continue;
                if (depth >= MaxDepth && v.ValueKind == JsonValueKind.Object) continue;
                f.SetValue(obj, Read(v, f.FieldType, f.GetValue(obj), depth + 1));
            }
        }

        static object Read(JsonElement v, Type t, object current, int depth)
        {
            var e = ElementType(t);
            if (e != null)
            {
                var items = new List<object>();
                if (v.ValueKind == JsonValueKind.Array)
                    foreach (var item in v.EnumerateArray()) items.Add(Read(item, e, null, depth));
                if (t.IsArray)
                {
                    var arr = Array.CreateInstance(e, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    return arr;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in items) list.Add(item);
                return list;
            }
            if (t == typeof(string))
            {
                switch (v.ValueKind)
                {
                    case JsonValueKind.String: return v.GetString();
                    case JsonValueKind.Null: return null;
                    default: return v.GetRawText();
                }
            }
            if (t == typeof(bool))
            {
                if (v.ValueKind == JsonValueKind.True) return true;
                if (v.ValueKind == JsonValueKind.False) return false;
                if (v.ValueKind == JsonValueKind.Number) return v.GetDouble() != 0;
                if (v.ValueKind == JsonValueKind.String) return bool.TryParse(v.GetString(), out var b) ? b : current ?? false;
                return current ?? false;
            }
            if (t == typeof(char))
            {
                string s = v.ValueKind == JsonValueKind.String ? v.GetString() : null;
                return !string.IsNullOrEmpty(s) ? s[0] : current ?? '\0';
            }
            if (t.IsPrimitive || t.IsEnum || t == typeof(decimal))
            {
                string text = v.ValueKind == JsonValueKind.Number ? v.GetRawText()
                    : v.ValueKind == JsonValueKind.String ? v.GetString()
                    : v.ValueKind == JsonValueKind.True ? "1" : v.ValueKind == JsonValueKind.False ? "0" : null;
                if (text == null) return current ?? Activator.CreateInstance(t);
                if (t.IsEnum)
                {
                    if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var n)) return Enum.ToObject(t, n);
                    return Enum.TryParse(t, text, true, out var named) ? named : current ?? Activator.CreateInstance(t);
                }
                if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) return current ?? Activator.CreateInstance(t);
                if (t == typeof(float)) return (float)d;
                if (t == typeof(double)) return d;
                if (t == typeof(decimal)) return (decimal)d;
                if (decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var exact))
                {
                    try { return Convert.ChangeType(decimal.Truncate(exact), t, CultureInfo.InvariantCulture); }
                    catch (OverflowException) { }
                }
                return current ?? Activator.CreateInstance(t);
            }
            // a nested serializable object
            if (v.ValueKind != JsonValueKind.Object) return v.ValueKind == JsonValueKind.Null && !t.IsValueType ? null : current;
            object obj = current ?? New(t);
            Fill(obj, t, v, depth);
            return obj;
        }
    }
}
