// Stand-in for MsgPack.Cli (MsgPack.Packer, Unpacker, PackingOptions): written from the game's calls; not the library's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace MsgPack {

    public class PackingOptions {
    }

    /// <summary>
    /// Writes MessagePack to a stream. Integers are written in the fixed width of their .NET type
    /// (int as int32, byte as uint8 ...), so a value read back without a target type keeps its type.
    /// </summary>
    public class Packer : IDisposable {

        private readonly Stream stream;
        private readonly bool ownsStream;
        private readonly byte[] buffer = new byte[9];

        protected Packer(Stream stream, bool ownsStream) {
            this.stream = stream;
            this.ownsStream = ownsStream;
        }

        public static Packer Create(Stream stream) { return new Packer(stream, false); }
        public static Packer Create(Stream stream, bool ownsStream) { return new Packer(stream, ownsStream); }

        public void Dispose() {
            this.stream.Flush();
            if (this.ownsStream == true) this.stream.Dispose();
        }

        private void WriteByte(byte b) { this.stream.WriteByte(b); }

        private void WriteBigEndian(byte header, ulong v, int bytes) {
            this.buffer[0] = header;
            for (int i = 0; i < bytes; ++i) this.buffer[1 + i] = (byte)(v >> (8 * (bytes - 1 - i)));
            this.stream.Write(this.buffer, 0, bytes + 1);
        }

        public Packer PackNull() { this.WriteByte(0xc0); return this; }
        public Packer Pack(bool value) { this.WriteByte(value ? (byte)0xc3 : (byte)0xc2); return this; }
        public Packer Pack(byte value) { this.WriteBigEndian(0xcc, value, 1); return this; }
        public Packer Pack(sbyte value) { this.WriteBigEndian(0xd0, (byte)value, 1); return this; }
        public Packer Pack(ushort value) { this.WriteBigEndian(0xcd, value, 2); return this; }
        public Packer Pack(short value) { this.WriteBigEndian(0xd1, (ushort)value, 2); return this; }
        public Packer Pack(uint value) { this.WriteBigEndian(0xce, value, 4); return this; }
        /// <summary>
        /// The library writes integers in their shortest form, so an int of 1 goes out as the
        /// single byte 0x01. This stub always writes the full width of the .NET type, so its bytes
        /// differ from the library's for the same values.
        /// </summary>
        public Packer Pack(int value) { this.WriteBigEndian(0xd2, (uint)value, 4); return this; }
        public Packer Pack(ulong value) { this.WriteBigEndian(0xcf, value, 8); return this; }
        public Packer Pack(long value) { this.WriteBigEndian(0xd3, (ulong)value, 8); return this; }
        public Packer Pack(float value) { this.WriteBigEndian(0xca, (uint)BitConverter.SingleToInt32Bits(value), 4); return this; }
        public Packer Pack(double value) { this.WriteBigEndian(0xcb, (ulong)BitConverter.DoubleToInt64Bits(value), 8); return this; }

        public Packer Pack(string value) { return this.PackString(value); }
        public Packer Pack(byte[] value) { return this.PackBinary(value); }

        public Packer PackString(string value) {
            if (value == null) return this.PackNull();
            var bytes = Encoding.UTF8.GetBytes(value);
            var n = bytes.Length;
            if (n < 32) this.WriteByte((byte)(0xa0 | n));
            else if (n < 0x100) this.WriteBigEndian(0xd9, (ulong)n, 1);
            else if (n < 0x10000) this.WriteBigEndian(0xda, (ulong)n, 2);
            else this.WriteBigEndian(0xdb, (ulong)n, 4);
            this.stream.Write(bytes, 0, n);
            return this;
        }

        public Packer PackBinary(byte[] value) {
            if (value == null) return this.PackNull();
            var n = value.Length;
            if (n < 0x100) this.WriteBigEndian(0xc4, (ulong)n, 1);
            else if (n < 0x10000) this.WriteBigEndian(0xc5, (ulong)n, 2);
            else this.WriteBigEndian(0xc6, (ulong)n, 4);
            this.stream.Write(value, 0, n);
            return this;
        }

        public Packer PackArrayHeader(int count) {
            if (count < 16) this.WriteByte((byte)(0x90 | count));
            else if (count < 0x10000) this.WriteBigEndian(0xdc, (ulong)count, 2);
            else this.WriteBigEndian(0xdd, (ulong)count, 4);
            return this;
        }

        public Packer PackMapHeader(int count) {
            if (count < 16) this.WriteByte((byte)(0x80 | count));
            else if (count < 0x10000) this.WriteBigEndian(0xde, (ulong)count, 2);
            else this.WriteBigEndian(0xdf, (ulong)count, 4);
            return this;
        }

        public Packer Pack(MessagePackObject value) {
            var raw = value.RawValue;
            var list = raw as IList<MessagePackObject>;
            if (list != null) {
                this.PackArrayHeader(list.Count);
                foreach (var item in list) this.Pack(item);
                return this;
            }
            var map = raw as MessagePackObjectDictionary;
            if (map != null) {
                this.PackMapHeader(map.Count);
                foreach (var kv in map) {
                    this.Pack(kv.Key);
                    this.Pack(kv.Value);
                }
                return this;
            }
            return this.PackPrimitive(raw) ? this : this.PackNull();
        }

        /// <summary>Writes null, a boolean, a number, a string or a byte array; false for anything else.</summary>
        internal bool PackPrimitive(object value) {
            if (value == null) { this.PackNull(); return true; }
            switch (Type.GetTypeCode(value.GetType())) {
                case TypeCode.Boolean: this.Pack((bool)value); return true;
                case TypeCode.Byte: this.Pack((byte)value); return true;
                case TypeCode.SByte: this.Pack((sbyte)value); return true;
                case TypeCode.Int16: this.Pack((short)value); return true;
                case TypeCode.UInt16: this.Pack((ushort)value); return true;
                case TypeCode.Char: this.Pack((ushort)(char)value); return true;
                case TypeCode.Int32: this.Pack((int)value); return true;
                case TypeCode.UInt32: this.Pack((uint)value); return true;
                case TypeCode.Int64: this.Pack((long)value); return true;
                case TypeCode.UInt64: this.Pack((ulong)value); return true;
                case TypeCode.Single: this.Pack((float)value); return true;
                case TypeCode.Double: this.Pack((double)value); return true;
                case TypeCode.Decimal: this.Pack((double)(decimal)value); return true;
                case TypeCode.String: this.PackString((string)value); return true;
            }
            var bytes = value as byte[];
            if (bytes != null) { this.PackBinary(bytes); return true; }
            return false;
        }

    }

    /// <summary>Reads MessagePack values from a stream, one whole value (with all its items) at a time.</summary>
    public class Unpacker : IDisposable {

        private readonly Stream stream;
        private readonly bool ownsStream;
        private readonly byte[] buffer = new byte[8];

        protected Unpacker(Stream stream, bool ownsStream) {
            this.stream = stream;
            this.ownsStream = ownsStream;
        }

        public static Unpacker Create(Stream stream) { return new Unpacker(stream, false); }
        public static Unpacker Create(Stream stream, bool ownsStream) { return new Unpacker(stream, ownsStream); }

        public MessagePackObject LastReadData { get; private set; }

        public void Dispose() {
            if (this.ownsStream == true) this.stream.Dispose();
        }

        /// <summary>Reads the next whole value into LastReadData; false at the end of the stream.</summary>
        public bool Read() {
            var item = this.ReadItem();
            if (item.HasValue == false) return false;
            this.LastReadData = item.Value;
            return true;
        }

        public MessagePackObject? ReadItem() {
            var b = this.stream.ReadByte();
            if (b < 0) return null;
            return this.ReadValue((byte)b);
        }

        public MessagePackObject UnpackObject() {
            var item = this.ReadItem();
            if (item.HasValue == false) throw new EndOfStreamException("No more MessagePack data");
            return item.Value;
        }

        private void ReadExactly(byte[] target, int count) {
            var read = 0;
            while (read < count) {
                var n = this.stream.Read(target, read, count - read);
                if (n <= 0) throw new EndOfStreamException("The MessagePack data ends too early");
                read += n;
            }
        }

        private ulong ReadBigEndian(int bytes) {
            this.ReadExactly(this.buffer, bytes);
            ulong v = 0;
            for (int i = 0; i < bytes; ++i) v = (v << 8) | this.buffer[i];
            return v;
        }

        private byte[] ReadBytes(int count) {
            var bytes = new byte[count];
            this.ReadExactly(bytes, count);
            return bytes;
        }

        private MessagePackObject ReadArray(int count) {
            var items = new MessagePackObject[count];
            for (int i = 0; i < count; ++i) items[i] = this.UnpackObject();
            return new MessagePackObject(items);
        }

        private MessagePackObject ReadMap(int count) {
            var map = new MessagePackObjectDictionary(count);
            for (int i = 0; i < count; ++i) {
                var key = this.UnpackObject();
                map[key] = this.UnpackObject();
            }
            return new MessagePackObject(map);
        }

        private MessagePackObject ReadValue(byte h) {
            if (h <= 0x7f) return new MessagePackObject(h);
            if (h >= 0xe0) return new MessagePackObject((sbyte)h);
            if ((h & 0xf0) == 0x80) return this.ReadMap(h & 0x0f);
            if ((h & 0xf0) == 0x90) return this.ReadArray(h & 0x0f);
            if ((h & 0xe0) == 0xa0) return new MessagePackObject(Encoding.UTF8.GetString(this.ReadBytes(h & 0x1f)));
            switch (h) {
                case 0xc0: return MessagePackObject.Nil;
                case 0xc2: return new MessagePackObject(false);
                case 0xc3: return new MessagePackObject(true);
                case 0xc4: return new MessagePackObject(this.ReadBytes((int)this.ReadBigEndian(1)));
                case 0xc5: return new MessagePackObject(this.ReadBytes((int)this.ReadBigEndian(2)));
                case 0xc6: return new MessagePackObject(this.ReadBytes((int)this.ReadBigEndian(4)));
                // For extension values the type byte is read and dropped, and the payload comes
                // back as a plain byte array; the library keeps the type code with it.
                case 0xc7: { var n = (int)this.ReadBigEndian(1); this.ReadBigEndian(1); return new MessagePackObject(this.ReadBytes(n)); }
                case 0xc8: { var n = (int)this.ReadBigEndian(2); this.ReadBigEndian(1); return new MessagePackObject(this.ReadBytes(n)); }
                case 0xc9: { var n = (int)this.ReadBigEndian(4); this.ReadBigEndian(1); return new MessagePackObject(this.ReadBytes(n)); }
                case 0xca: return new MessagePackObject(BitConverter.Int32BitsToSingle((int)this.ReadBigEndian(4)));
                case 0xcb: return new MessagePackObject(BitConverter.Int64BitsToDouble((long)this.ReadBigEndian(8)));
                case 0xcc: return new MessagePackObject((byte)this.ReadBigEndian(1));
                case 0xcd: return new MessagePackObject((ushort)this.ReadBigEndian(2));
                case 0xce: return new MessagePackObject((uint)this.ReadBigEndian(4));
                case 0xcf: return new MessagePackObject(this.ReadBigEndian(8));
                case 0xd0: return new MessagePackObject((sbyte)this.ReadBigEndian(1));
                case 0xd1: return new MessagePackObject((short)this.ReadBigEndian(2));
                case 0xd2: return new MessagePackObject((int)this.ReadBigEndian(4));
                case 0xd3: return new MessagePackObject((long)this.ReadBigEndian(8));
                case 0xd4: this.ReadBigEndian(1); return new MessagePackObject(this.ReadBytes(1));
                case 0xd5: this.ReadBigEndian(1); return new MessagePackObject(this.ReadBytes(2));
                case 0xd6: this.ReadBigEndian(1); return new MessagePackObject(this.ReadBytes(4));
                case 0xd7: this.ReadBigEndian(1); return new MessagePackObject(this.ReadBytes(8));
                case 0xd8: this.ReadBigEndian(1); return new MessagePackObject(this.ReadBytes(16));
                case 0xd9: return new MessagePackObject(Encoding.UTF8.GetString(this.ReadBytes((int)this.ReadBigEndian(1))));
                case 0xda: return new MessagePackObject(Encoding.UTF8.GetString(this.ReadBytes((int)this.ReadBigEndian(2))));
                case 0xdb: return new MessagePackObject(Encoding.UTF8.GetString(this.ReadBytes((int)this.ReadBigEndian(4))));
                case 0xdc: return this.ReadArray((int)this.ReadBigEndian(2));
                case 0xdd: return this.ReadArray((int)this.ReadBigEndian(4));
                case 0xde: return this.ReadMap((int)this.ReadBigEndian(2));
                case 0xdf: return this.ReadMap((int)this.ReadBigEndian(4));
            }
            throw new InvalidDataException(string.Format("Unknown MessagePack header 0x{0:x2}", h));
        }

    }

}
