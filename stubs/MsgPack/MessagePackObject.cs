// Stand-in for MsgPack.Cli (MsgPack.MessagePackObject): written from the game's calls; not the library's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MsgPack {

    /// <summary>
    /// One MessagePack value read without a target type: nil, boolean, an integer (kept as the .NET type its
    /// encoding stands for), float, double, string, binary, array or map.
    /// </summary>
    public struct MessagePackObject : IEquatable<MessagePackObject> {

        private readonly object value;

        public static readonly MessagePackObject Nil = new MessagePackObject();

        private MessagePackObject(object value, bool raw) { this.value = value; }

        public MessagePackObject(bool value) : this(value, true) { }
        public MessagePackObject(byte value) : this(value, true) { }
        public MessagePackObject(sbyte value) : this(value, true) { }
        public MessagePackObject(short value) : this(value, true) { }
        public MessagePackObject(ushort value) : this(value, true) { }
        public MessagePackObject(int value) : this(value, true) { }
        public MessagePackObject(uint value) : this(value, true) { }
        public MessagePackObject(long value) : this(value, true) { }
        public MessagePackObject(ulong value) : this(value, true) { }
        public MessagePackObject(float value) : this(value, true) { }
        public MessagePackObject(double value) : this(value, true) { }
        public MessagePackObject(string value) : this((object)value, true) { }
        public MessagePackObject(byte[] value) : this((object)value, true) { }
        public MessagePackObject(IList<MessagePackObject> array) : this((object)array, true) { }
        public MessagePackObject(MessagePackObjectDictionary map) : this((object)map, true) { }

        public static implicit operator MessagePackObject(bool value) { return new MessagePackObject(value); }
        public static implicit operator MessagePackObject(byte value) { return new MessagePackObject(value); }
        public static implicit operator MessagePackObject(sbyte value) { return new MessagePackObject(value); }
        public static implicit operator MessagePackObject(short value) { return new MessagePackObject(value); }
        public static implicit operator MessagePackObject(ushort value) { return new MessagePackObject(value); }
        public static implicit operator MessagePackObject(int value) { return new MessagePackObject(value); }
        public static implicit operator MessagePackObject(uint value) { return new MessagePackObject(value); }
        public static implicit operator MessagePackObject(long value) { return new MessagePackObject(value); }
        public static implicit operator MessagePackObject(ulong value) { return new MessagePackObject(value); }
        public static implicit operator MessagePackObject(float value) { return new MessagePackObject(value); }
        public static implicit operator MessagePackObject(double value) { return new MessagePackObject(value); }
        public static implicit operator MessagePackObject(string value) { return value == null ? Nil : new MessagePackObject(value); }
        public static implicit operator MessagePackObject(byte[] value) { return value == null ? Nil : new MessagePackObject(value); }

        public static explicit operator bool(MessagePackObject o) { return o.AsBoolean(); }
        public static explicit operator byte(MessagePackObject o) { return o.As<byte>(); }
        public static explicit operator sbyte(MessagePackObject o) { return o.As<sbyte>(); }
        public static explicit operator short(MessagePackObject o) { return o.As<short>(); }
        public static explicit operator ushort(MessagePackObject o) { return o.As<ushort>(); }
        public static explicit operator int(MessagePackObject o) { return o.As<int>(); }
        public static explicit operator uint(MessagePackObject o) { return o.As<uint>(); }
        public static explicit operator long(MessagePackObject o) { return o.As<long>(); }
        public static explicit operator ulong(MessagePackObject o) { return o.As<ulong>(); }
        public static explicit operator float(MessagePackObject o) { return o.As<float>(); }
        public static explicit operator double(MessagePackObject o) { return o.As<double>(); }
        public static explicit operator string(MessagePackObject o) { return o.AsString(); }
        public static explicit operator byte[](MessagePackObject o) { return o.AsBinary(); }

        public bool IsNil { get { return this.value == null; } }
        public bool IsArray { get { return this.value is IList<MessagePackObject>; } }
        public bool IsList { get { return this.IsArray; } }
        public bool IsMap { get { return this.value is MessagePackObjectDictionary; } }
        public bool IsDictionary { get { return this.IsMap; } }
        public bool IsRaw { get { return this.value is string || this.value is byte[]; } }

        /// <summary>The value as a .NET object: the primitive, string or byte[], MessagePackObject[] for an array, the dictionary for a map, null for nil.</summary>
        public object ToObject() {
            var list = this.value as IList<MessagePackObject>;
            if (list != null) return list.ToArray();
            return this.value;
        }

        internal object RawValue { get { return this.value; } }

        internal bool IsNumber {
            get { return this.value != null && this.value.GetType().IsPrimitive && (this.value is bool) == false && (this.value is char) == false; }
        }

        public T As<T>() {
            if (this.value is T) return (T)this.value;
            // A number that does not fit T throws OverflowException here, and a float or double
            // asked for as an integer type is rounded by Convert; MsgPack.Cli throws
            // InvalidOperationException in both cases.
            if (this.IsNumber == true) return (T)Convert.ChangeType(this.value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
            throw new InvalidOperationException(string.Format("Do not convert {0} MessagePackObject to {1}.", this.value == null ? "nil" : this.value.GetType().Name, typeof(T)));
        }

        public bool AsBoolean() { return this.As<bool>(); }
        public ushort AsUInt16() { return this.As<ushort>(); }
        public long AsInt64() { return this.As<long>(); }
        public double AsDouble() { return this.As<double>(); }

        public string AsString() {
            if (this.value == null) return null;
            var bytes = this.value as byte[];
            // Bytes that are not valid UTF-8 come out with replacement characters in this stub,
            // unlike MsgPack.Cli, which throws InvalidOperationException.
            if (bytes != null) return Encoding.UTF8.GetString(bytes);
            return this.As<string>();
        }

        public byte[] AsBinary() {
            if (this.value == null) return null;
            var s = this.value as string;
            if (s != null) return Encoding.UTF8.GetBytes(s);
            return this.As<byte[]>();
        }

        public IList<MessagePackObject> AsList() { return this.As<IList<MessagePackObject>>(); }
        public IEnumerable<MessagePackObject> AsEnumerable() { return this.As<IList<MessagePackObject>>(); }
        public MessagePackObjectDictionary AsDictionary() { return this.As<MessagePackObjectDictionary>(); }

        public bool Equals(MessagePackObject other) {
            if (this.value == null || other.value == null) return this.value == null && other.value == null;
            if (this.IsNumber && other.IsNumber) {
                var fa = this.value is float || this.value is double;
                var fb = other.value is float || other.value is double;
                if (fa || fb) return Convert.ToDouble(this.value) == Convert.ToDouble(other.value);
                if (this.value is ulong || other.value is ulong) return Convert.ToDecimal(this.value) == Convert.ToDecimal(other.value);
                return Convert.ToInt64(this.value) == Convert.ToInt64(other.value);
            }
            var la = this.value as IList<MessagePackObject>;
            var lb = other.value as IList<MessagePackObject>;
            if (la != null && lb != null) return la.SequenceEqual(lb);
            var ba = this.value as byte[];
            var bb = other.value as byte[];
            if (ba != null && bb != null) return ba.SequenceEqual(bb);
            if (this.IsRaw && other.IsRaw) return this.AsString() == other.AsString();
            return this.value.Equals(other.value);
        }

        public override bool Equals(object obj) {
            return obj is MessagePackObject && this.Equals((MessagePackObject)obj);
        }

        public override int GetHashCode() {
            if (this.value == null) return 0;
            if (this.IsNumber) return (this.value is float || this.value is double) ? Convert.ToDouble(this.value).GetHashCode() : Convert.ToDecimal(this.value).GetHashCode();
            if (this.IsRaw) return this.AsString().GetHashCode();
            return this.value.GetHashCode();
        }

        public static bool operator ==(MessagePackObject a, MessagePackObject b) { return a.Equals(b); }
        public static bool operator !=(MessagePackObject a, MessagePackObject b) { return !a.Equals(b); }

        public override string ToString() {
            if (this.value == null) return "nil";
            var list = this.value as IList<MessagePackObject>;
            if (list != null) return "[" + string.Join(", ", list.Select(x => x.ToString())) + "]";
            var map = this.value as MessagePackObjectDictionary;
            if (map != null) return "{" + string.Join(", ", map.Select(x => x.Key + " : " + x.Value)) + "}";
            var bytes = this.value as byte[];
            if (bytes != null) return BitConverter.ToString(bytes);
            if (this.value is bool) return (bool)this.value ? "true" : "false";
            return Convert.ToString(this.value, System.Globalization.CultureInfo.InvariantCulture);
        }

    }

    public class MessagePackObjectDictionary : Dictionary<MessagePackObject, MessagePackObject> {
        public MessagePackObjectDictionary() { }
        public MessagePackObjectDictionary(int capacity) : base(capacity) { }
    }

}
