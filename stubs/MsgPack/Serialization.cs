// Stand-in for MsgPack.Cli (MsgPack.Serialization: context, serializers, member attributes): written from the game's calls; not the library's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace MsgPack.Serialization {

    /// <summary>Marks a member to serialize, at position id of the object's array.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class MessagePackMemberAttribute : Attribute {
        public int Id { get; private set; }
        /// <summary>
        /// Name is stored but never read in this stub, so map keys are always the member's own
        /// name; the library writes this Name as the key when it is set.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// NilImplication is stored but never read in this stub, so a nil always becomes null or
        /// the type's default. In the library it can also leave the member's value as it was, or
        /// throw.
        /// </summary>
        public NilImplication NilImplication { get; set; }
        public MessagePackMemberAttribute(int id) { this.Id = id; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class MessagePackIgnoreAttribute : Attribute { }

    /// <summary>Settings and serializers: SerializationContext.Default.GetSerializer&lt;T&gt;().</summary>
    public class SerializationContext {

        private static SerializationContext defaultContext = new SerializationContext();

        public static SerializationContext Default {
            get { return defaultContext; }
            set { defaultContext = value ?? new SerializationContext(); }
        }

        private readonly Dictionary<Type, object> serializers = new Dictionary<Type, object>();

        /// <summary>Objects are written as arrays of their members (by id) or as maps by member name.</summary>
        public SerializationMethod SerializationMethod { get; set; } = SerializationMethod.Array;

        public EnumSerializationMethod EnumSerializationMethod { get; set; } = EnumSerializationMethod.ByName;

        public MessagePackSerializer<T> GetSerializer<T>() {
            lock (this.serializers) {
                object s;
                if (this.serializers.TryGetValue(typeof(T), out s) == false) this.serializers.Add(typeof(T), s = new MessagePackSerializer<T>(this));
                return (MessagePackSerializer<T>)s;
            }
        }

        public IMessagePackSingleObjectSerializer GetSerializer(Type targetType) {
            var method = typeof(SerializationContext).GetMethod("GetSerializer", Type.EmptyTypes).MakeGenericMethod(targetType);
            return (IMessagePackSingleObjectSerializer)method.Invoke(this, null);
        }

    }

    public static class MessagePackSerializer {

        public static MessagePackSerializer<T> Get<T>() { return SerializationContext.Default.GetSerializer<T>(); }

        public static MessagePackSerializer<T> Get<T>(SerializationContext context) { return context.GetSerializer<T>(); }

    }

    /// <summary>Writes and reads objects of T (their members in [MessagePackMember] order).</summary>
    public class MessagePackSerializer<T> : IMessagePackSingleObjectSerializer {

        public SerializationContext OwnerContext { get; private set; }

        internal MessagePackSerializer(SerializationContext context) {
            this.OwnerContext = context;
        }

        public void Pack(Stream stream, T objectTree) {
            this.PackTo(Packer.Create(stream), objectTree);
            stream.Flush();
        }

        public T Unpack(Stream stream) {
            return this.UnpackFrom(Unpacker.Create(stream));
        }

        public void PackTo(Packer packer, T objectTree) {
            MessagePackSerializerCore.PackValue(packer, objectTree, typeof(T), this.OwnerContext);
        }

        public T UnpackFrom(Unpacker unpacker) {
            var value = MessagePackSerializerCore.UnpackValue(unpacker.UnpackObject(), typeof(T), this.OwnerContext);
            return value == null ? default(T) : (T)value;
        }

        public byte[] PackSingleObject(T objectTree) {
            using (var ms = new MemoryStream()) {
                this.Pack(ms, objectTree);
                return ms.ToArray();
            }
        }

        public T UnpackSingleObject(byte[] buffer) {
            using (var ms = new MemoryStream(buffer)) {
                return this.Unpack(ms);
            }
        }

        void IMessagePackSerializer.PackTo(Packer packer, object objectTree) { this.PackTo(packer, (T)objectTree); }
        object IMessagePackSerializer.UnpackFrom(Unpacker unpacker) { return this.UnpackFrom(unpacker); }

        void IMessagePackSerializer.UnpackTo(Unpacker unpacker, object collection) {
            var items = MessagePackSerializerCore.UnpackValue(unpacker.UnpackObject(), typeof(T), this.OwnerContext) as IEnumerable;
            var list = collection as IList;
            if (items == null || list == null) throw new NotSupportedException("UnpackTo needs a list");
            foreach (var item in items) list.Add(item);
        }

        byte[] IMessagePackSingleObjectSerializer.PackSingleObject(object objectTree) { return this.PackSingleObject((T)objectTree); }
        object IMessagePackSingleObjectSerializer.UnpackSingleObject(byte[] buffer) { return this.UnpackSingleObject(buffer); }

    }

    /// <summary>The reflection work behind the serializers.</summary>
    internal static class MessagePackSerializerCore {

        private class Member {
            public string Name;
            public Type Type;
            public FieldInfo Field;
            public PropertyInfo Property;
            public object Get(object o) { return this.Field != null ? this.Field.GetValue(o) : this.Property.GetValue(o); }
            public void Set(object o, object v) { if (this.Field != null) this.Field.SetValue(o, v); else this.Property.SetValue(o, v); }
        }

        private static readonly Dictionary<Type, Member[]> members = new Dictionary<Type, Member[]>();

        /// <summary>The members of a type by position: those marked [MessagePackMember] at their ids, otherwise the public fields and read-write properties by name.</summary>
        private static Member[] GetMembers(Type type) {
            lock (members) {
                Member[] result;
                if (members.TryGetValue(type, out result) == true) return result;
                var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                var all = type.GetFields(flags).Cast<MemberInfo>().Concat(type.GetProperties(flags).Where(p => p.GetIndexParameters().Length == 0)).ToList();
                var marked = all.Where(m => m.GetCustomAttribute<MessagePackMemberAttribute>() != null).ToList();
                if (marked.Count > 0) {
                    var size = marked.Max(m => m.GetCustomAttribute<MessagePackMemberAttribute>().Id) + 1;
                    result = new Member[size];
                    // When two members share an id, the later one takes the slot and the other is
                    // dropped without a word; the library rejects such a type.
                    foreach (var m in marked) result[m.GetCustomAttribute<MessagePackMemberAttribute>().Id] = ToMember(m);
                } else {
                    result = all.Where(m => {
                        if (m.IsDefined(typeof(MessagePackIgnoreAttribute)) || m.IsDefined(typeof(CompilerGeneratedAttribute))) return false;
                        var f = m as FieldInfo;
                        if (f != null) return f.IsPublic && f.IsNotSerialized == false;
                        var p = (PropertyInfo)m;
                        return p.GetMethod != null && p.GetMethod.IsPublic && p.SetMethod != null && p.SetMethod.IsPublic;
                    }).OrderBy(m => m.Name, StringComparer.Ordinal).Select(ToMember).ToArray();
                }
                members.Add(type, result);
                return result;
            }
        }

        private static Member ToMember(MemberInfo m) {
            var f = m as FieldInfo;
            var p = m as PropertyInfo;
            return new Member { Name = m.Name, Field = f, Property = p, Type = f != null ? f.FieldType : p.PropertyType };
        }

        private static Type GetElementType(Type type) {
            if (type.IsArray == true) return type.GetElementType();
            var iface = (type.IsInterface && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>)) ? type
                : type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return iface == null ? typeof(object) : iface.GetGenericArguments()[0];
        }

        private static Type[] GetDictionaryTypes(Type type) {
            var iface = (type.IsInterface && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IDictionary<,>)) ? type
                : type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDictionary<,>));
            return iface == null ? null : iface.GetGenericArguments();
        }

        public static void PackValue(Packer packer, object value, Type declared, SerializationContext context) {
            if (value == null) {
                packer.PackNull();
                return;
            }
            if (value is MessagePackObject) {
                packer.Pack((MessagePackObject)value);
                return;
            }
            var type = value.GetType();
            if (type.IsEnum == true) {
                if (context.EnumSerializationMethod == EnumSerializationMethod.ByName) packer.PackString(value.ToString());
                else packer.PackPrimitive(Convert.ChangeType(value, Enum.GetUnderlyingType(type)));
                return;
            }
            if (value is DateTime) {
                packer.Pack(((DateTime)value).ToBinary());
                return;
            }
            // A decimal goes out as a double through PackPrimitive, so digits beyond a double's
            // precision are lost. The library's serializer writes a decimal as its invariant
            // string.
            if (packer.PackPrimitive(value) == true) return;

            var dictTypes = GetDictionaryTypes(type);
            var dict = value as IDictionary;
            if (dict != null) {
                packer.PackMapHeader(dict.Count);
                foreach (DictionaryEntry e in dict) {
                    PackValue(packer, e.Key, dictTypes != null ? dictTypes[0] : typeof(object), context);
                    PackValue(packer, e.Value, dictTypes != null ? dictTypes[1] : typeof(object), context);
                }
                return;
            }
            var enumerable = value as IEnumerable;
            if (enumerable != null) {
                var elementType = GetElementType(type);
                var items = enumerable.Cast<object>().ToList();
                packer.PackArrayHeader(items.Count);
                foreach (var item in items) PackValue(packer, item, elementType, context);
                return;
            }

            var list = GetMembers(type);
            if (context.SerializationMethod == SerializationMethod.Map) {
                var present = list.Where(m => m != null).ToList();
                packer.PackMapHeader(present.Count);
                foreach (var m in present) {
                    packer.PackString(m.Name);
                    PackValue(packer, m.Get(value), m.Type, context);
                }
                return;
            }
            packer.PackArrayHeader(list.Length);
            foreach (var m in list) {
                if (m == null) packer.PackNull();
                else PackValue(packer, m.Get(value), m.Type, context);
            }
        }

        public static object UnpackValue(MessagePackObject data, Type type, SerializationContext context) {
            if (type == typeof(MessagePackObject)) return data;
            if (type == typeof(MessagePackObject?)) return data.IsNil ? (object)null : data;
            if (data.IsNil == true) return (type.IsValueType && Nullable.GetUnderlyingType(type) == null) ? Activator.CreateInstance(type) : null;
            if (type == typeof(object)) return data;
            type = Nullable.GetUnderlyingType(type) ?? type;

            if (type.IsEnum == true) {
                if (data.IsRaw == true) return Enum.Parse(type, data.AsString(), true);
                return Enum.ToObject(type, data.AsInt64());
            }
            if (type == typeof(string)) return data.AsString();
            if (type == typeof(byte[])) return data.AsBinary();
            if (type == typeof(bool)) return data.AsBoolean();
            if (type == typeof(char)) return (char)data.AsUInt16();
            if (type.IsPrimitive == true || type == typeof(decimal)) return Convert.ChangeType(data.RawValue, type, System.Globalization.CultureInfo.InvariantCulture);
            if (type == typeof(DateTime)) return DateTime.FromBinary(data.AsInt64());

            var dictTypes = GetDictionaryTypes(type);
            if (dictTypes != null) {
                var concrete = (type.IsInterface || type.IsAbstract) ? typeof(Dictionary<,>).MakeGenericType(dictTypes) : type;
                var dict = (IDictionary)CreateObject(concrete);
                foreach (var kv in data.AsDictionary()) {
                    dict[UnpackValue(kv.Key, dictTypes[0], context)] = UnpackValue(kv.Value, dictTypes[1], context);
                }
                return dict;
            }
            if (typeof(IEnumerable).IsAssignableFrom(type) == true) {
                var elementType = GetElementType(type);
                var items = data.AsList();
                if (type.IsArray == true) {
                    var array = Array.CreateInstance(elementType, items.Count);
                    for (int i = 0; i < items.Count; ++i) array.SetValue(UnpackValue(items[i], elementType, context), i);
                    return array;
                }
                var concrete = (type.IsInterface || type.IsAbstract) ? typeof(List<>).MakeGenericType(elementType) : type;
                var collection = CreateObject(concrete);
                var list = collection as IList;
                var add = list == null ? concrete.GetMethod("Add", new[] { elementType }) : null;
                foreach (var item in items) {
                    var v = UnpackValue(item, elementType, context);
                    if (list != null) list.Add(v);
                    else if (add != null) add.Invoke(collection, new[] { v });
                }
                return collection;
            }

            var result = CreateObject(type);
            var fields = GetMembers(type);
            if (data.IsMap == true) {
                var map = data.AsDictionary();
                foreach (var m in fields) {
                    MessagePackObject v;
                    if (m != null && map.TryGetValue(new MessagePackObject(m.Name), out v) == true) m.Set(result, UnpackValue(v, m.Type, context));
                }
                return result;
            }
            var values = data.AsList();
            for (int i = 0; i < fields.Length && i < values.Count; ++i) {
                if (fields[i] != null) fields[i].Set(result, UnpackValue(values[i], fields[i].Type, context));
            }
            return result;
        }

        private static object CreateObject(Type type) {
            if (type.IsValueType == true) return Activator.CreateInstance(type);
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }

    }

}
