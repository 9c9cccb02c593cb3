using System;
using System.IO;
using BRINOLIO.Managers;
using Xunit;

namespace Game.Tests
{
    // The game server's frame: func and msg, each after a big-endian byte length.
    public class MessageTests
    {
        [Fact]
        public void FrameWrittenToStreamReadsBackFromStreamAndBuffer()
        {
            var stream = new MemoryStream();
            // A non-ASCII character in msg must come back unchanged through both read paths.
            new Message("Match", "{\"mode\":\"é\"}").WriteToStream(new BinaryWriter(stream));
            byte[] bytes = stream.ToArray();
            // "Match" is five bytes, so its big-endian length prefix is 0, 5.
            Assert.Equal(new byte[] { 0, 5 }, new[] { bytes[0], bytes[1] });

            var fromStream = Message.ReadFromStream(new BinaryReader(new MemoryStream(bytes)));
            Assert.Equal("Match", fromStream.func);
            Assert.Equal("{\"mode\":\"é\"}", fromStream.msg);

            var buffer = new ByteBuffer(bytes.Length);
            buffer.put(bytes, 0, bytes.Length);
            // flip turns the written buffer into a readable one, so reading starts at the first
            // byte.
            buffer.flip();
            var fromBuffer = Message.ReadFromBuffer(buffer);
            Assert.Equal(fromStream.msg, fromBuffer.msg);
        }

        [Fact]
        public void ShortFrameAndOversizedFieldAreRefused()
        {
            // The prefix announces 9 bytes but only one follows, and both readers must throw
            // EndOfStreamException.
            Assert.Throws<EndOfStreamException>(() => Message.ReadFromStream(new BinaryReader(new MemoryStream(new byte[] { 0, 9, 65 }))));
            var buffer = new ByteBuffer(3);
            buffer.put(new byte[] { 0, 9, 65 }, 0, 3);
            buffer.flip();
            Assert.Throws<EndOfStreamException>(() => Message.ReadFromBuffer(buffer));
            // Assert.Throws checks the exact type, so the write must throw a plain Exception for a
            // 0x8000-character field.
            Assert.Throws<Exception>(() => new Message("f", new string('a', 0x8000)).WriteToStream(new BinaryWriter(new MemoryStream())));
        }
    }
}
