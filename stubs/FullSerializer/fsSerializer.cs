// Stand-in for FullSerializer (fsSerializer: reflection serialization to fsData): written from the game's calls; not the library's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace FullSerializer {

    /// <summary>
    /// Turns objects into fsData and back. Objects are written as JSON objects of their public fields, their
    /// auto-properties with a public getter, and the members marked [fsProperty] or [SerializeField]
    /// ([fsIgnore] and [NonSerialized] leave a member out). Where the object's type differs from the
    /// declared one, the object gets a "$type" key with the type's full name. Enums are written as their
    /// names, lists and arrays as JSON arrays, dictionaries with string (or enum) keys as JSON objects and
    /// others as arrays of {"Key", "Value"} objects.
    /// </summary>
    public class fsSerializer {

        public const string Key_ObjectReference = "$ref";
        public const string Key_ObjectDefinition = "$id";
        public const string Key_InstanceType = "$type";
        public const string Key_Version = "$version";
        public const string Key_Content = "$content";

        public static bool IsReservedKeyword(string key) {
            return key == Key_ObjectReference || key == Key_ObjectDefinition || key == Key_InstanceType || key == Key_Version || key == Key_Content;
        }

        private readonly List<fsConverter> converters = new List<fsConverter>();
        private readonly Dictionary<Type, fsDirectConverter> directConverters = new Dictionary<Type, fsDirectConverter>();

        private static List<Type> builtInDirectConverters;

        public fsSerializer() {
            foreach (var type in GetBuiltInDirectConverters()) this.AddConverter((fsBaseConverter)Activator.CreateInstance(type));
        }

        /// <summary>The direct converters this assembly holds in FullSerializer.Internal.DirectConverters (Unity value types).</summary>
        private static List<Type> GetBuiltInDirectConverters() {
            if (builtInDirectConverters == null) {
                builtInDirectConverters = typeof(fsSerializer).Assembly.GetTypes()
                    .Where(t => t.Namespace == "FullSerializer.Internal.DirectConverters" && t.IsAbstract == false && typeof(fsDirectConverter).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                    .ToList();
            }
            return builtInDirectConverters;
        }

        public void AddConverter(fsBaseConverter converter) {
            converter.Serializer = this;
            var direct = converter as fsDirectConverter;
            if (direct != null) {
                this.directConverters[direct.ModelType] = direct;
                return;
            }
            var general = converter as fsConverter;
            if (general != null) {
                this.converters.Insert(0, general);
                return;
            }
            throw new ArgumentException("Unable to register converter " + converter);
        }

        private fsBaseConverter GetConverter(Type type, Type overrideConverterType) {
            if (overrideConverterType != null) {
                var c = (fsBaseConverter)Activator.CreateInstance(overrideConverterType);
                c.Serializer = this;
                return c;
            }
            fsDirectConverter direct;
            if (this.directConverters.TryGetValue(type, out direct) == true) return direct;
            foreach (var c in this.converters) {
                if (c.CanProcess(type) == true) return c;
            }
            // A converter named in [fsObject] is used here only when no direct or general
            // converter takes the type, while FullSerializer checks the attribute before those.
            var attr = type.GetCustomAttribute<fsObjectAttribute>(true);
            if (attr != null && attr.Converter != null) {
                var c = (fsBaseConverter)Activator.CreateInstance(attr.Converter);
                c.Serializer = this;
                return c;
            }
            return null;
        }

        // ---------------------------------------------------------------- serialize

        public fsResult TrySerialize<T>(T instance, out fsData data) {
            return this.TrySerialize(typeof(T), null, instance, out data);
        }

        public fsResult TrySerialize(Type storageType, object instance, out fsData data) {
            return this.TrySerialize(storageType, null, instance, out data);
        }

        public fsResult TrySerialize(Type storageType, Type overrideConverterType, object instance, out fsData data) {
            // Any exception turns into a failed result here, with data set to Null, while in
            // FullSerializer an exception from a converter or member reaches the caller.
            try {
                return this.Serialize(storageType ?? typeof(object), overrideConverterType, instance, out data);
            } catch (Exception e) {
                data = new fsData();
                return fsResult.Fail(e.ToString());
            }
        }

        private fsResult Serialize(Type storageType, Type overrideConverterType, object instance, out fsData data) {
            if (instance == null || (instance is UnityEngine.Object && (UnityEngine.Object)instance == null)) {
                data = new fsData();
                return fsResult.Success;
            }
            var type = instance.GetType();
            var converter = this.GetConverter(type, overrideConverterType);
            if (converter != null) {
                var r = converter.TrySerialize(instance, out data, storageType);
                if (data == null) data = new fsData();
                if (type != storageType && converter.RequestInheritanceSupport(storageType) == true) AddTypeInfo(type, ref data);
                return r;
            }
            if (IsPrimitiveLike(type) == true) return SerializePrimitive(type, instance, out data);
            if (instance is UnityEngine.Object) {
                // Engine objects are not written by value.
                data = new fsData();
                return fsResult.Success;
            }
            // Here a cycle gives null with a warning, and an object reached twice without a cycle
            // is written twice, because it leaves path once written. FullSerializer writes $id and
            // $ref keys instead and restores the shared object.
            if (type.IsValueType == false && this.path.Add(instance) == false) {
                // An object that contains itself is written once; the inner occurrence becomes null.
                data = new fsData();
                return fsResult.Warn("Cycle at an object of type " + type + ": written as null");
            }
            try {
                if (type.IsArray == true || instance is IDictionary || IsGenericDictionary(type) || instance is IEnumerable) return this.SerializeCollection(type, instance, out data);
                var result = this.SerializeReflected(type, instance, out data);
                if (type != storageType && Nullable.GetUnderlyingType(storageType) != type) AddTypeInfo(type, ref data);
                return result;
            } finally {
                if (type.IsValueType == false) this.path.Remove(instance);
            }
        }

        private readonly HashSet<object> path = new HashSet<object>(ReferenceEqualityComparer.Instance);

        private static void AddTypeInfo(Type type, ref fsData data) {
            if (data.IsDictionary == false) {
                var wrapped = fsData.CreateDictionary();
                wrapped.AsDictionary[Key_Content] = data;
                data = wrapped;
            }
            var dict = data.AsDictionary;
            var copy = new Dictionary<string, fsData>(StringComparer.Ordinal) { { Key_InstanceType, new fsData(type.FullName) } };
            foreach (var kv in dict) {
                if (kv.Key != Key_InstanceType) copy[kv.Key] = kv.Value;
            }
            data = new fsData(copy);
        }

        private static bool IsPrimitiveLike(Type type) {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime) || type == typeof(DateTimeOffset)
                || type == typeof(TimeSpan) || type == typeof(Guid) || typeof(Type).IsAssignableFrom(type);
        }

        private static fsResult SerializePrimitive(Type type, object instance, out fsData data) {
            if (instance is bool) data = new fsData((bool)instance);
            else if (instance is string) data = new fsData((string)instance);
            else if (instance is char) data = new fsData(((char)instance).ToString());
            else if (type.IsEnum == true) data = new fsData(instance.ToString());
            else if (instance is float) {
                var f = (float)instance;
                // A float goes through its shortest round-trip text, so 0.1f is written as 0.1,
                // not 0.100000001490116. FullSerializer casts through decimal instead, which
                // throws for NaN and infinities.
                data = new fsData(float.IsNaN(f) || float.IsInfinity(f) ? (double)f : double.Parse(f.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
            } else if (instance is double) data = new fsData((double)instance);
            else if (instance is decimal) data = new fsData((double)(decimal)instance);
            else if (instance is ulong && (ulong)instance > long.MaxValue) data = new fsData(((ulong)instance).ToString(CultureInfo.InvariantCulture));
            else if (type.IsPrimitive == true) data = new fsData(Convert.ToInt64(instance, CultureInfo.InvariantCulture));
            else if (instance is DateTime) data = new fsData(((DateTime)instance).ToString("o", CultureInfo.InvariantCulture));
            else if (instance is DateTimeOffset) data = new fsData(((DateTimeOffset)instance).ToString("o", CultureInfo.InvariantCulture));
            else if (instance is TimeSpan) data = new fsData(((TimeSpan)instance).ToString("c", CultureInfo.InvariantCulture));
            else if (instance is Guid) data = new fsData(((Guid)instance).ToString());
            else if (instance is Type) data = new fsData(((Type)instance).FullName);
            else data = new fsData(Convert.ToString(instance, CultureInfo.InvariantCulture));
            return fsResult.Success;
        }

        private static bool IsGenericDictionary(Type type) {
            return GetDictionaryTypes(type) != null;
        }

        private static Type[] GetDictionaryTypes(Type type) {
            var iface = (type.IsInterface && type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(IDictionary<,>) || type.GetGenericTypeDefinition() == typeof(IReadOnlyDictionary<,>)))
                ? type
                : type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDictionary<,>));
            return iface == null ? null : iface.GetGenericArguments();
        }

        private static Type GetElementType(Type type) {
            if (type.IsArray == true) return type.GetElementType();
            if (type.IsInterface && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>)) return type.GetGenericArguments()[0];
            var iface = type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return iface == null ? typeof(object) : iface.GetGenericArguments()[0];
        }

        private fsResult SerializeCollection(Type type, object instance, out fsData data) {
            var result = fsResult.Success;
            var dictTypes = GetDictionaryTypes(type);
            if (dictTypes != null || instance is IDictionary) {
                var keyType = dictTypes != null ? dictTypes[0] : typeof(object);
                var valueType = dictTypes != null ? dictTypes[1] : typeof(object);
                var entries = new List<KeyValuePair<fsData, fsData>>();
                var allStrings = true;
                foreach (var entry in (IEnumerable)instance) {
                    object key, value;
                    if (entry is DictionaryEntry) {
                        key = ((DictionaryEntry)entry).Key;
                        value = ((DictionaryEntry)entry).Value;
                    } else {
                        var et = entry.GetType();
                        key = et.GetProperty("Key").GetValue(entry);
                        value = et.GetProperty("Value").GetValue(entry);
                    }
                    fsData k, v;
                    result += this.Serialize(keyType, null, key, out k);
                    result += this.Serialize(valueType, null, value, out v);
                    if (k.IsString == false) allStrings = false;
                    entries.Add(new KeyValuePair<fsData, fsData>(k, v));
                }
                if (allStrings == true) {
                    data = fsData.CreateDictionary();
                    foreach (var kv in entries) data.AsDictionary[kv.Key.AsString] = kv.Value;
                } else {
                    data = fsData.CreateList(entries.Count);
                    foreach (var kv in entries) {
                        var item = fsData.CreateDictionary();
                        item.AsDictionary["Key"] = kv.Key;
                        item.AsDictionary["Value"] = kv.Value;
                        data.AsList.Add(item);
                    }
                }
                return result;
            }
            var elementType = GetElementType(type);
            data = fsData.CreateList();
            foreach (var item in (IEnumerable)instance) {
                fsData itemData;
                result += this.Serialize(elementType, null, item, out itemData);
                data.AsList.Add(itemData);
            }
            return result;
        }

        private fsResult SerializeReflected(Type type, object instance, out fsData data) {
            var result = fsResult.Success;
            data = fsData.CreateDictionary();
            var dict = data.AsDictionary;
            foreach (var member in fsMetaType.Get(type).Members) {
                fsData memberData;
                object value;
                try {
                    value = member.Read(instance);
                } catch (Exception e) {
                    result.AddMessage("Unable to read " + type.Name + "." + member.Name + ": " + e.Message);
                    continue;
                }
                var r = this.Serialize(member.StorageType, member.OverrideConverterType, value, out memberData);
                result.AddMessages(r);
                if (r.Failed == true) continue;
                dict[member.JsonName] = memberData;
            }
            return result;
        }

        // ---------------------------------------------------------------- deserialize

        public fsResult TryDeserialize<T>(fsData data, ref T instance) {
            object storage = instance;
            var result = this.TryDeserialize(data, typeof(T), null, ref storage);
            if (storage is T) instance = (T)storage;
            else if (storage == null && default(T) == null) instance = default(T);
            return result;
        }

        public fsResult TryDeserialize(fsData data, Type storageType, ref object result) {
            return this.TryDeserialize(data, storageType, null, ref result);
        }

        public fsResult TryDeserialize(fsData data, Type storageType, Type overrideConverterType, ref object result) {
            try {
                return this.Deserialize(data, storageType ?? typeof(object), overrideConverterType, ref result);
            } catch (Exception e) {
                return fsResult.Fail(e.ToString());
            }
        }

        private fsResult Deserialize(fsData data, Type storageType, Type overrideConverterType, ref object result) {
            if (data == null || data.IsNull == true) {
                result = (storageType.IsValueType == true && Nullable.GetUnderlyingType(storageType) == null ? Activator.CreateInstance(storageType) : null);
                return fsResult.Success;
            }

            var underlying = Nullable.GetUnderlyingType(storageType);
            if (underlying != null) storageType = underlying;

            var objectType = storageType;
            // No $version key is written here, and one in the data is ignored, while
            // FullSerializer writes it for types whose [fsObject] has a VersionString and migrates
            // older data through PreviousModels.
            if (data.IsDictionary == true) {
                var dict = data.AsDictionary;
                fsData typeData;
                if (dict.TryGetValue(Key_InstanceType, out typeData) == true && typeData.IsString == true) {
                    var type = fsTypeCache.GetType(typeData.AsString, storageType);
                    if (type == null) return fsResult.Fail("Unable to find the type " + typeData.AsString);
                    if (storageType.IsAssignableFrom(type) == false) return fsResult.Fail("Type " + type + " of the data is not a " + storageType);
                    objectType = type;
                    if (result != null && result.GetType() != objectType) result = null;
                }
                fsData content;
                if (dict.TryGetValue(Key_Content, out content) == true) data = content;
                // Data holding $ref fails here, while FullSerializer resolves it to the object
                // written under the matching $id.
                if (dict.ContainsKey(Key_ObjectReference) == true) return fsResult.Fail("Object references ($ref) are not supported");
            }

            var converter = this.GetConverter(objectType, overrideConverterType);
            if (converter != null) {
                if (result == null || objectType.IsInstanceOfType(result) == false) result = converter.CreateInstance(data, objectType);
                return converter.TryDeserialize(data, ref result, objectType);
            }
            if (objectType == typeof(object)) {
                result = ToPlainObject(data);
                return fsResult.Success;
            }
            if (IsPrimitiveLike(objectType) == true) return DeserializePrimitive(data, objectType, ref result);
            if (typeof(UnityEngine.Object).IsAssignableFrom(objectType) == true) {
                result = null;
                return fsResult.Success;
            }
            if (objectType.IsArray == true || GetDictionaryTypes(objectType) != null || (typeof(IEnumerable).IsAssignableFrom(objectType) == true && data.IsDictionary == false)) {
                return this.DeserializeCollection(data, objectType, ref result);
            }
            if (data.IsDictionary == false) return fsResult.Fail("Expected an object for " + objectType + " but got " + data.Type);
            if (result == null || objectType.IsInstanceOfType(result) == false) {
                if (objectType.IsAbstract == true || objectType.IsInterface == true) return fsResult.Fail("Unable to create an instance of " + objectType + " (the data has no $type)");
                result = CreateObject(objectType);
            }
            return this.DeserializeReflected(data.AsDictionary, objectType, result);
        }

        private static object ToPlainObject(fsData data) {
            switch (data.Type) {
                case fsDataType.Boolean: return data.AsBool;
                case fsDataType.Int64: return data.AsInt64;
                case fsDataType.Double: return data.AsDouble;
                case fsDataType.String: return data.AsString;
                case fsDataType.Array: return data.AsList.Select(ToPlainObject).ToList();
                case fsDataType.Object: return data.AsDictionary.ToDictionary(x => x.Key, x => ToPlainObject(x.Value));
            }
            return null;
        }

        private static fsResult DeserializePrimitive(fsData data, Type type, ref object result) {
            var inv = CultureInfo.InvariantCulture;
            if (type.IsEnum == true) {
                if (data.IsString == true) {
                    result = Enum.Parse(type, data.AsString, true);
                    return fsResult.Success;
                }
                if (data.IsInt64 == true || data.IsDouble == true) {
                    result = Enum.ToObject(type, data.IsInt64 ? data.AsInt64 : (long)data.AsDouble);
                    return fsResult.Success;
                }
                return fsResult.Fail("Expected a string or number for the enum " + type + " but got " + data.Type);
            }
            if (type == typeof(string)) {
                result = data.IsString ? data.AsString : ToPlainObject(data)?.ToString();
                return fsResult.Success;
            }
            if (type == typeof(bool)) {
                if (data.IsBool == true) result = data.AsBool;
                else if (data.IsInt64 == true) result = data.AsInt64 != 0;
                else if (data.IsString == true) result = bool.Parse(data.AsString);
                else return fsResult.Fail("Expected a boolean but got " + data.Type);
                return fsResult.Success;
            }
            if (type == typeof(char)) {
                if (data.IsString == true && data.AsString.Length > 0) result = data.AsString[0];
                else if (data.IsInt64 == true) result = (char)data.AsInt64;
                else result = default(char);
                return fsResult.Success;
            }
            if (type.IsPrimitive == true || type == typeof(decimal)) {
                object number;
                if (data.IsInt64 == true) number = data.AsInt64;
                else if (data.IsDouble == true) number = data.AsDouble;
                else if (data.IsBool == true) number = data.AsBool ? 1L : 0L;
                else if (data.IsString == true) number = data.AsString;
                else return fsResult.Fail("Expected a number for " + type + " but got " + data.Type);
                result = Convert.ChangeType(number, type, inv);
                return fsResult.Success;
            }
            if (data.IsString == false) return fsResult.Fail("Expected a string for " + type + " but got " + data.Type);
            var s = data.AsString;
            if (type == typeof(DateTime)) result = DateTime.Parse(s, inv, DateTimeStyles.RoundtripKind);
            else if (type == typeof(DateTimeOffset)) result = DateTimeOffset.Parse(s, inv, DateTimeStyles.RoundtripKind);
            else if (type == typeof(TimeSpan)) result = TimeSpan.Parse(s, inv);
            else if (type == typeof(Guid)) result = new Guid(s);
            else if (typeof(Type).IsAssignableFrom(type) == true) result = fsTypeCache.GetType(s);
            return fsResult.Success;
        }

        private fsResult DeserializeCollection(fsData data, Type type, ref object result) {
            var res = fsResult.Success;
            var dictTypes = GetDictionaryTypes(type);
            if (dictTypes != null) {
                var concrete = (type.IsInterface || type.IsAbstract) ? typeof(Dictionary<,>).MakeGenericType(dictTypes) : type;
                var dict = (IDictionary)(result != null && concrete.IsInstanceOfType(result) ? result : CreateObject(concrete));
                dict.Clear();
                if (data.IsDictionary == true) {
                    foreach (var kv in data.AsDictionary) {
                        if (IsReservedKeyword(kv.Key) == true) continue;
                        object key = null, value = null;
                        res += this.Deserialize(new fsData(kv.Key), dictTypes[0], null, ref key);
                        res += this.Deserialize(kv.Value, dictTypes[1], null, ref value);
                        if (key != null) dict[key] = value;
                    }
                } else if (data.IsList == true) {
                    foreach (var item in data.AsList) {
                        if (item.IsDictionary == false) continue;
                        fsData k, v;
                        item.AsDictionary.TryGetValue("Key", out k);
                        item.AsDictionary.TryGetValue("Value", out v);
                        object key = null, value = null;
                        res += this.Deserialize(k, dictTypes[0], null, ref key);
                        res += this.Deserialize(v, dictTypes[1], null, ref value);
                        if (key != null) dict[key] = value;
                    }
                } else {
                    return fsResult.Fail("Expected an object or a list for " + type + " but got " + data.Type);
                }
                result = dict;
                return res;
            }

            if (data.IsList == false) return fsResult.Fail("Expected a list for " + type + " but got " + data.Type);
            var elementType = GetElementType(type);
            var items = new List<object>();
            foreach (var itemData in data.AsList) {
                object item = null;
                res += this.Deserialize(itemData, elementType, null, ref item);
                items.Add(item);
            }
            if (type.IsArray == true) {
                var array = Array.CreateInstance(elementType, items.Count);
                for (int i = 0; i < items.Count; ++i) array.SetValue(items[i], i);
                result = array;
                return res;
            }
            var listType = (type.IsInterface || type.IsAbstract) ? typeof(List<>).MakeGenericType(elementType) : type;
            var collection = CreateObject(listType);
            var list = collection as IList;
            if (list != null) {
                foreach (var item in items) list.Add(item);
            } else {
                var add = listType.GetMethod("Add", new[] { elementType }) ?? listType.GetMethod("Enqueue", new[] { elementType }) ?? listType.GetMethod("Push", new[] { elementType });
                if (add == null) return fsResult.Fail("Unable to fill a " + type);
                foreach (var item in items) add.Invoke(collection, new[] { item });
            }
            result = collection;
            return res;
        }

        private fsResult DeserializeReflected(Dictionary<string, fsData> data, Type type, object instance) {
            var result = fsResult.Success;
            foreach (var member in fsMetaType.Get(type).Members) {
                fsData memberData;
                if (data.TryGetValue(member.JsonName, out memberData) == false || member.CanWrite == false) continue;
                object value = null;
                if (member.StorageType.IsValueType == false && memberData.IsDictionary == true) {
                    try { value = member.Read(instance); } catch { value = null; }
                }
                var r = this.Deserialize(memberData, member.StorageType, member.OverrideConverterType, ref value);
                result.AddMessages(r);
                if (r.Failed == true) continue;
                try {
                    member.Write(instance, value);
                } catch (Exception e) {
                    result.AddMessage("Unable to set " + type.Name + "." + member.Name + ": " + e.Message);
                }
            }
            return result;
        }

        /// <summary>A new object of the type, by its parameterless constructor (public or not) or, without one, uninitialized.</summary>
        public static object CreateObject(Type type) {
            if (type.IsArray == true) return Array.CreateInstance(type.GetElementType(), 0);
            if (type == typeof(string)) return string.Empty;
            if (type.IsValueType == true) return Activator.CreateInstance(type);
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null) return ctor.Invoke(null);
            return RuntimeHelpers.GetUninitializedObject(type);
        }

    }

    /// <summary>Finds types by full name in the loaded assemblies.</summary>
    public static class fsTypeCache {

        private static readonly Dictionary<string, Type> cache = new Dictionary<string, Type>();

        /// <summary>The type of that name which is a storageType (where several assemblies have one of that name).</summary>
        public static Type GetType(string name, Type storageType) {
            var type = GetType(name);
            if (type == null || storageType == null || storageType.IsAssignableFrom(type) == true) return type;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies()) {
                var t = asm.GetType(name, false);
                if (t != null && storageType.IsAssignableFrom(t) == true) return t;
            }
            return type;
        }

        public static Type GetType(string name) {
            lock (cache) {
                Type type;
                if (cache.TryGetValue(name, out type) == true) return type;
                type = Type.GetType(name, false);
                if (type == null) {
                    foreach (var asm in AppDomain.CurrentDomain.GetAssemblies()) {
                        type = asm.GetType(name, false);
                        if (type != null) break;
                    }
                }
                cache[name] = type;
                return type;
            }
        }

    }

    /// <summary>The serialized members of a type.</summary>
    public class fsMetaType {

        public class Member {
            public string Name;
            public string JsonName;
            public Type StorageType;
            public Type OverrideConverterType;
            public bool CanWrite;
            public FieldInfo Field;
            public PropertyInfo Property;

            public object Read(object instance) {
                return this.Field != null ? this.Field.GetValue(instance) : this.Property.GetValue(instance, null);
            }

            public void Write(object instance, object value) {
                if (this.Field != null) this.Field.SetValue(instance, value);
                else this.Property.SetValue(instance, value, null);
            }
        }

        private static readonly Dictionary<Type, fsMetaType> cache = new Dictionary<Type, fsMetaType>();

        public readonly List<Member> Members = new List<Member>();

        public static fsMetaType Get(Type type) {
            lock (cache) {
                fsMetaType meta;
                if (cache.TryGetValue(type, out meta) == false) cache.Add(type, meta = new fsMetaType(type));
                return meta;
            }
        }

        private static bool HasAttribute(MemberInfo member, params string[] names) {
            foreach (var a in member.GetCustomAttributes(true)) {
                var n = a.GetType().Name;
                foreach (var name in names) {
                    if (n == name || n == name + "Attribute") return true;
                }
            }
            return false;
        }

        private fsMetaType(Type type) {
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            // OptOut acts as Default here, while in FullSerializer it serializes every member not
            // marked [fsIgnore] or [NonSerialized].
            var optIn = (type.GetCustomAttribute<fsObjectAttribute>(true)?.MemberSerialization == fsMemberSerialization.OptIn);
            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            var names = new HashSet<string>();
            foreach (var t in chain) {
                foreach (var field in t.GetFields(flags)) {
                    if (field.IsDefined(typeof(CompilerGeneratedAttribute), false) == true) continue;
                    if (field.IsNotSerialized == true || HasAttribute(field, "fsIgnore", "NonSerialized") == true) continue;
                    var marked = HasAttribute(field, "fsProperty", "SerializeField");
                    if (marked == false && (optIn == true || field.IsPublic == false)) continue;
                    this.Add(field, field.FieldType, true, names);
                }
                foreach (var property in t.GetProperties(flags)) {
                    if (property.GetIndexParameters().Length > 0 || property.GetMethod == null || property.GetMethod.IsStatic == true) continue;
                    if (HasAttribute(property, "fsIgnore", "NonSerialized") == true) continue;
                    var marked = HasAttribute(property, "fsProperty", "SerializeField");
                    if (marked == false) {
                        if (optIn == true || property.GetMethod.IsPublic == false || property.SetMethod == null) continue;
                        var auto = t.GetField("<" + property.Name + ">k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic) != null;
                        if (auto == false) continue;
                    }
                    this.Add(property, property.PropertyType, property.SetMethod != null, names);
                }
            }
        }

        private void Add(MemberInfo info, Type storageType, bool canWrite, HashSet<string> names) {
            var attr = info.GetCustomAttribute<fsPropertyAttribute>(true);
            var jsonName = (attr != null && string.IsNullOrEmpty(attr.Name) == false ? attr.Name : info.Name);
            if (names.Add(jsonName) == false) {
                this.Members.RemoveAll(m => m.JsonName == jsonName);
            }
            this.Members.Add(new Member {
                Name = info.Name,
                JsonName = jsonName,
                StorageType = storageType,
                OverrideConverterType = attr != null ? attr.Converter : null,
                CanWrite = canWrite,
                Field = info as FieldInfo,
                Property = info as PropertyInfo,
            });
        }

    }

}
