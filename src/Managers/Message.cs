/*
 * Frames a pair of strings, func and msg, for binary transport: each string goes out as a two-byte
 * big-endian length followed by its UTF-8 bytes, func first and then msg. WriteToStream writes
 * this layout through a BinaryWriter. ReadFromStream and ReadFromBuffer parse it back, relying on
 * the overloaded read helpers to throw EndOfStreamException rather than return short data. The hex
 * helpers convert byte arrays to and from lowercase hex text and are separate from the framing.
 */
namespace BRINOLIO.Managers
{
    using System;
    using System.IO;
    using System.Text;

    public class Message
    {
        public Message(string func, string msg)
        {
            this.func = func;
            this.msg = msg;
        }

        public string func { get; set; }

        internal long debugTime { get; set; }

        /// <summary>
        /// On little-endian hosts the big-endian length is reversed before ToUInt16. For example,
        /// bytes 00 05 become 05 00, which reads as 5, and the next five bytes are decoded as func.
        /// </summary>
        public static Message ReadFromStream(BinaryReader reader)
        {
            ushort num;
            byte[] src = read(reader, 2);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(src);
            }
            num = BitConverter.ToUInt16(src, 0);
            src = read(reader, num);
            string str = Encoding.UTF8.GetString(src, 0, num);
            src = read(reader, 2);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(src);
            }
            num = BitConverter.ToUInt16(src, 0);
            src = read(reader, num);
            string str2 = Encoding.UTF8.GetString(src, 0, num);
            return new Message(str, str2);
        }

        /// <summary>
        /// Performs the same parse as ReadFromStream but draws bytes from a ByteBuffer, so both
        /// readers must stay in step with the layout WriteToStream produces.
        /// </summary>
        public static Message ReadFromBuffer(ByteBuffer bb)
        {
            ushort num;
            byte[] src = read(bb, 2);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(src);
            }
            num = BitConverter.ToUInt16(src, 0);
            src = read(bb, num);
            string str = Encoding.UTF8.GetString(src, 0, num);
            src = read(bb, 2);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(src);
            }
            num = BitConverter.ToUInt16(src, 0);
            src = read(bb, num);
            string str2 = Encoding.UTF8.GetString(src, 0, num);
            return new Message(str, str2);
        }

        /// <summary>
        /// Checks remaining() before calling get, so a truncated frame throws before any bytes are
        /// taken from the buffer.
        /// </summary>
        public static byte[] read(ByteBuffer bb, int len)
        {
            if (bb.remaining() < len)
            {
                throw new EndOfStreamException("Available: " + bb.remaining() + " expected: " + len);
            }
            byte[] dst = new byte[len];
            bb.get(dst, 0, len);
            return dst;
        }

        /// <summary>
        /// ReadBytes returns fewer bytes at the end of a stream instead of throwing, so this length
        /// check turns a short read into an EndOfStreamException.
        /// </summary>
        public static byte[] read(BinaryReader reader, int len)
        {
            byte[] buffer = reader.ReadBytes(len);
            if (buffer.Length != len)
            {
                throw new EndOfStreamException("Read: " + buffer.Length + " expected: " + len);
            }
            return buffer;
        }

        /// <summary>
        /// Each byte becomes two lowercase hex digits, so {0x0A, 0xFF} gives "0aff".
        /// </summary>
        public static string ByteArrayToString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
            {
                hex.AppendFormat("{0:x2}", b);
            }
            return hex.ToString();
        }

		/// <summary>
		/// Parses two characters per byte in base 16, so "0aff" yields {0x0A, 0xFF}.
		/// </summary>
		public static byte[] StringToByteArray(String hex)
		{
			int NumberChars = hex.Length;
			byte[] bytes = new byte[NumberChars / 2];
			for (int i = 0; i < NumberChars; i += 2)
				bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
			return bytes;
		}

        public string msg { get; set; }

        public void WriteToStream(BinaryWriter writer)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(this.func);
            int length = bytes.GetLength(0);
            // Lengths of 0x8000 (32768) bytes or more are refused, so a written length is at most
            // 32767 and fits the ushort prefix.
            if (length >= 0x8000)
            {
                throw new Exception("Net packet is too big");
            }
            byte[] buffer2 = BitConverter.GetBytes((ushort) length);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(buffer2);
            }
            writer.Write(buffer2);
            writer.Write(bytes);
            bytes = Encoding.UTF8.GetBytes(this.msg);
            length = bytes.GetLength(0);
            if (length >= 0x8000)
            {
                throw new Exception("Net packet is too big");
            }
            buffer2 = BitConverter.GetBytes((ushort) length);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(buffer2);
            }
            writer.Write(buffer2);
            writer.Write(bytes);
        }
    }
}
