// Stand-in for FullSerializer (attributes and converter base classes): written from the game's calls; not the library's code.
using System;
using System.Collections.Generic;

namespace FullSerializer {

    /// <summary>Serializes a field or property (also a non-public one), optionally under another name.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class fsPropertyAttribute : Attribute {
        public string Name;
        public Type Converter;
        public fsPropertyAttribute() : this(string.Empty) { }
        public fsPropertyAttribute(string name) { this.Name = name; }
    }

    /// <summary>Leaves a field or property out of serialization.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class fsIgnoreAttribute : Attribute { }

    public enum fsMemberSerialization {
        OptIn,
        OptOut,
        Default,
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface)]
    public sealed class fsObjectAttribute : Attribute {
        public fsMemberSerialization MemberSerialization = fsMemberSerialization.Default;
        public Type Converter;
        public string VersionString;
        public Type[] PreviousModels;
        public fsObjectAttribute() { }
        public fsObjectAttribute(string versionString, params Type[] previousModels) {
            this.VersionString = versionString;
            this.PreviousModels = previousModels;
        }
    }

    public abstract class fsBaseConverter {

        public fsSerializer Serializer;

        /// <summary>A new object of the type for TryDeserialize to fill.</summary>
        public virtual object CreateInstance(fsData data, Type storageType) {
            return fsSerializer.CreateObject(storageType);
        }

        public virtual bool RequestInheritanceSupport(Type storageType) { return true; }

        public abstract fsResult TrySerialize(object instance, out fsData serialized, Type storageType);

        public abstract fsResult TryDeserialize(fsData data, ref object instance, Type storageType);

        protected fsResult FailExpectedType(fsData data, params fsDataType[] types) {
            return fsResult.Fail(this.GetType().Name + " expected one of " + string.Join(", ", Array.ConvertAll(types, x => x.ToString())) + " but got " + data.Type + " in " + data);
        }

        protected fsResult CheckType(fsData data, fsDataType type) {
            if (data.Type != type) return fsResult.Fail(this.GetType().Name + " expected " + type + " but got " + data.Type + " in " + data);
            return fsResult.Success;
        }

        protected fsResult CheckKey(fsData data, string key, out fsData subitem) {
            return this.CheckKey(data.AsDictionary, key, out subitem);
        }

        protected fsResult CheckKey(Dictionary<string, fsData> data, string key, out fsData subitem) {
            if (data.TryGetValue(key, out subitem) == false) return fsResult.Fail(this.GetType().Name + " requires a <" + key + "> key in the data");
            return fsResult.Success;
        }

        protected fsResult SerializeMember<T>(Dictionary<string, fsData> data, Type overrideConverterType, string name, T value) {
            fsData memberData;
            var result = this.Serializer.TrySerialize(typeof(T), overrideConverterType, value, out memberData);
            if (result.Succeeded == true) data[name] = memberData;
            return result;
        }

        protected fsResult SerializeMember<T>(Dictionary<string, fsData> data, string name, T value) {
            return this.SerializeMember(data, null, name, value);
        }

        protected fsResult DeserializeMember<T>(Dictionary<string, fsData> data, Type overrideConverterType, string name, out T value) {
            fsData memberData;
            if (data.TryGetValue(name, out memberData) == false) {
                value = default(T);
                return fsResult.Fail("Unable to find member \"" + name + "\"");
            }
            object storage = null;
            var result = this.Serializer.TryDeserialize(memberData, typeof(T), overrideConverterType, ref storage);
            // A result that is not a T gives default here, while FullSerializer casts it, so a
            // null result for a value-type T throws there.
            value = (storage is T ? (T)storage : default(T));
            return result;
        }

        protected fsResult DeserializeMember<T>(Dictionary<string, fsData> data, string name, out T value) {
            return this.DeserializeMember(data, null, name, out value);
        }

    }

    /// <summary>A converter chosen by CanProcess.</summary>
    public abstract class fsConverter : fsBaseConverter {
        public abstract bool CanProcess(Type type);
    }

    /// <summary>A converter for exactly one type.</summary>
    public abstract class fsDirectConverter : fsBaseConverter {
        public abstract Type ModelType { get; }
    }

    /// <summary>A converter for exactly one type whose data is a JSON object.</summary>
    public abstract class fsDirectConverter<TModel> : fsDirectConverter {

        public override Type ModelType { get { return typeof(TModel); } }

        public sealed override fsResult TrySerialize(object instance, out fsData serialized, Type storageType) {
            var dict = new Dictionary<string, fsData>(StringComparer.Ordinal);
            var result = this.DoSerialize((TModel)instance, dict);
            serialized = new fsData(dict);
            return result;
        }

        public sealed override fsResult TryDeserialize(fsData data, ref object instance, Type storageType) {
            var result = this.CheckType(data, fsDataType.Object);
            if (result.Failed == true) return result;
            // An instance that is not a TModel becomes default here, while FullSerializer casts
            // it, so null for a value-type TModel throws there.
            var model = (instance is TModel ? (TModel)instance : default(TModel));
            result += this.DoDeserialize(data.AsDictionary, ref model);
            instance = model;
            return result;
        }

        protected abstract fsResult DoSerialize(TModel model, Dictionary<string, fsData> serialized);

        protected abstract fsResult DoDeserialize(Dictionary<string, fsData> data, ref TModel model);

    }

}
