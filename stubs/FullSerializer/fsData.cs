// Stand-in for FullSerializer (fsData, fsResult): written from the game's calls; not the library's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FullSerializer {

    public enum fsDataType {
        Array,
        Object,
        Double,
        Int64,
        Boolean,
        String,
        Null,
    }

    /// <summary>A JSON value: null, boolean, number (integer or double), string, list or dictionary.</summary>
    public sealed class fsData {

        private object value;

        public fsData() { this.value = null; }
        public fsData(bool boolean) { this.value = boolean; }
        public fsData(double f) { this.value = f; }
        public fsData(long i) { this.value = i; }
        public fsData(string str) { this.value = str; }
        public fsData(Dictionary<string, fsData> dict) { this.value = dict; }
        public fsData(List<fsData> list) { this.value = list; }

        public static fsData CreateDictionary() { return new fsData(new Dictionary<string, fsData>(StringComparer.Ordinal)); }
        public static fsData CreateList() { return new fsData(new List<fsData>()); }
        public static fsData CreateList(int capacity) { return new fsData(new List<fsData>(capacity)); }

        public static readonly fsData True = new fsData(true);
        public static readonly fsData False = new fsData(false);
        public static readonly fsData Null = new fsData();

        public static implicit operator fsData(bool b) { return new fsData(b); }
        public static implicit operator fsData(long i) { return new fsData(i); }
        public static implicit operator fsData(double d) { return new fsData(d); }
        public static implicit operator fsData(string s) { return s == null ? new fsData() : new fsData(s); }
        public static explicit operator bool(fsData d) { return d.AsBool; }
        public static explicit operator long(fsData d) { return d.AsInt64; }
        public static explicit operator double(fsData d) { return d.AsDouble; }
        public static explicit operator string(fsData d) { return d.AsString; }

        public fsDataType Type {
            get {
                if (this.value == null) return fsDataType.Null;
                if (this.value is double) return fsDataType.Double;
                if (this.value is long) return fsDataType.Int64;
                if (this.value is bool) return fsDataType.Boolean;
                if (this.value is string) return fsDataType.String;
                if (this.value is Dictionary<string, fsData>) return fsDataType.Object;
                return fsDataType.Array;
            }
        }

        public bool IsNull { get { return this.value == null; } }
        public bool IsDouble { get { return this.value is double; } }
        public bool IsInt64 { get { return this.value is long; } }
        public bool IsBool { get { return this.value is bool; } }
        public bool IsString { get { return this.value is string; } }
        public bool IsDictionary { get { return this.value is Dictionary<string, fsData>; } }
        public bool IsList { get { return this.value is List<fsData>; } }

        public double AsDouble { get { return this.Cast<double>(); } }
        public long AsInt64 { get { return this.Cast<long>(); } }
        public bool AsBool { get { return this.Cast<bool>(); } }
        public string AsString { get { return this.Cast<string>(); } }
        public Dictionary<string, fsData> AsDictionary { get { return this.Cast<Dictionary<string, fsData>>(); } }
        public List<fsData> AsList { get { return this.Cast<List<fsData>>(); } }

        private T Cast<T>() {
            if (this.value is T) return (T)this.value;
            throw new InvalidCastException("Unable to cast <" + this + "> (with type = " + this.Type + ") to type " + typeof(T));
        }

        public fsData Clone() {
            var copy = new fsData();
            copy.value = this.value;
            return copy;
        }

        public override string ToString() {
            return fsJsonPrinter.CompressedJson(this);
        }

        public override bool Equals(object obj) {
            return this.Equals(obj as fsData);
        }

        public bool Equals(fsData other) {
            if (ReferenceEquals(other, null) == true || this.Type != other.Type) return false;
            switch (this.Type) {
                case fsDataType.Null: return true;
                case fsDataType.Object: {
                    var a = this.AsDictionary;
                    var b = other.AsDictionary;
                    if (a.Count != b.Count) return false;
                    foreach (var kv in a) {
                        fsData v;
                        if (b.TryGetValue(kv.Key, out v) == false || kv.Value.Equals(v) == false) return false;
                    }
                    return true;
                }
                case fsDataType.Array: return this.AsList.SequenceEqual(other.AsList);
                default: return this.value.Equals(other.value);
            }
        }

        public override int GetHashCode() {
            // Null data hashes to 0 here, unlike FullSerializer, which calls GetHashCode on the
            // stored value and so throws for Null data.
            return this.value == null ? 0 : this.value.GetHashCode();
        }

        public static bool operator ==(fsData a, fsData b) {
            if (ReferenceEquals(a, b) == true) return true;
            if (ReferenceEquals(a, null) == true || ReferenceEquals(b, null) == true) return false;
            return a.Equals(b);
        }

        public static bool operator !=(fsData a, fsData b) {
            return !(a == b);
        }

    }

    /// <summary>The outcome of a serializer operation: success or failure, with the messages (warnings or errors) gathered.</summary>
    public struct fsResult {

        private static readonly string[] EmptyStringArray = new string[0];

        private bool _success;
        private List<string> _messages;

        public static fsResult Success { get { return new fsResult { _success = true }; } }

        public static fsResult Warn(string warning) {
            return new fsResult { _success = true, _messages = new List<string> { warning } };
        }

        public static fsResult Fail(string warning) {
            return new fsResult { _success = false, _messages = new List<string> { warning } };
        }

        public void AddMessage(string message) {
            if (this._messages == null) this._messages = new List<string>();
            this._messages.Add(message);
        }

        public void AddMessages(fsResult result) {
            if (result._messages == null) return;
            if (this._messages == null) this._messages = new List<string>();
            this._messages.AddRange(result._messages);
        }

        public fsResult Merge(fsResult other) {
            this._success = this._success && other._success;
            this.AddMessages(other);
            return this;
        }

        public static fsResult operator +(fsResult a, fsResult b) {
            var result = new fsResult { _success = a._success && b._success };
            result.AddMessages(a);
            result.AddMessages(b);
            return result;
        }

        public bool Failed { get { return this._success == false; } }
        public bool Succeeded { get { return this._success == true; } }
        public bool HasWarnings { get { return this._messages != null && this._messages.Count > 0; } }

        public fsResult AssertSuccess() {
            if (this.Failed == true) throw this.AsException;
            return this;
        }

        public Exception AsException {
            get {
                if (this.Failed == false && this.HasWarnings == false) throw new Exception("Only a failed result can be converted to an exception");
                return new Exception(this.FormattedMessages);
            }
        }

        public IEnumerable<string> RawMessages {
            get { return this._messages != null ? (IEnumerable<string>)this._messages : EmptyStringArray; }
        }

        public string FormattedMessages {
            get { return string.Join(",\n", this.RawMessages.ToArray()); }
        }

        public override string ToString() {
            return (this._success ? "Success" : "Failure") + (this.HasWarnings ? ": " + this.FormattedMessages : string.Empty);
        }

    }

}
