/*
 * A fixed-size byte store driven by a position/limit/capacity cursor, with one exception type per
 * failure kind. Buffer<T> owns the cursor and keeps 0 <= position <= limit <= capacity, with a
 * mark that is either -1 or no greater than position. ByteBuffer adds the backing array: relative
 * get/put read or write at position and advance it, while absolute get/put take an index checked
 * against limit and leave position alone. A typical cycle is put, flip to read back what was
 * written, then clear or compact before writing again.
 */
using System;

namespace BRINOLIO.Managers
{
    public class IllegalArgumentException : Exception
    {
        public IllegalArgumentException() : base() {}
        public IllegalArgumentException(string message) : base(message) {}
    }

    public class IndexOutOfBoundsException : Exception
    {
        public IndexOutOfBoundsException() : base() { }
    }

    public class BufferOverflowException : Exception
    {
        public BufferOverflowException() : base() { }
    }

    public class BufferUnderflowException : Exception
    {
        public BufferUnderflowException() : base() { }
    }

    public class InvalidMarkException : Exception
    {
        public InvalidMarkException() : base() { }
    }

    public class UnsupportedOperationException : Exception
    {
        public UnsupportedOperationException() : base() { }
    }

    public class ReadOnlyBufferException : Exception
    {
        public ReadOnlyBufferException() : base() { }
    }

    /// <summary>
    /// Derived classes read and write only through nextGetIndex, nextPutIndex and checkIndex, so
    /// every access is bounded by limit rather than by the array length.
    /// </summary>
    public abstract class Buffer<T>
    {
        private int _position;
        private int _limit;
        private int _capacity;

        public abstract bool isReadOnly();

        public abstract T array();
        public abstract int arrayOffset();
        /// <summary>
        /// -1 means no mark is set; every method that could leave the mark beyond position or limit
        /// resets it to -1.
        /// </summary>
        private int _mark = -1;

        /// <summary>
        /// limit is set before position because position(pos) validates against _limit; the mark is
        /// checked last so it cannot exceed pos, e.g. mark 3 with pos 2 throws.
        /// </summary>
        protected Buffer(int mark, int pos, int lim, int cap)
        {
            if (cap < 0)
                throw new IllegalArgumentException("Negative capacity: " + cap);
            _capacity = cap;
            limit(lim);
            position(pos);
            if (mark >= 0)
            {
                if (mark > pos)
                    throw new IllegalArgumentException("mark > position: ("
                                                        + mark + " > " + pos + ")");
                _mark = mark;
            }
        }

        public int capacity()
        {
            return _capacity;
        }

        public int position()
        {
            return _position;
        }

        /// <summary>
        /// Moving position below an existing mark discards the mark, e.g. mark 6 then position(4)
        /// leaves no mark.
        /// </summary>
        public Buffer<T> position(int newPosition)
        {
            if ((newPosition > _limit) || (newPosition < 0))
                throw new IllegalArgumentException();
            _position = newPosition;
            if (_mark > _position) _mark = -1;
            return this;
        }

        public int limit()
        {
            return _limit;
        }

        /// <summary>
        /// Shrinking the limit pulls position back to it and drops a mark beyond it, e.g. position
        /// 10, limit(8) gives position 8.
        /// </summary>
        public Buffer<T> limit(int newLimit)
        {
            if ((newLimit > _capacity) || (newLimit < 0))
                throw new IllegalArgumentException();
            _limit = newLimit;
            if (_position > _limit)
                _position = _limit;
            if (_mark > _limit)
                _mark = -1;
            return this;
        }

        public Buffer<T> mark()
        {
            _mark = _position;
            return this;
        }

        /// <summary>
        /// Throws if no mark is set, including after clear, flip, rewind or a position/limit change
        /// that discarded it.
        /// </summary>
        public Buffer<T> reset()
        {
            int mark = _mark;
            if (mark < 0)
                throw new InvalidMarkException();
            _position = mark;
            return this;
        }

        public Buffer<T> clear()
        {
            _position = 0;
            _limit = _capacity;
            _mark = -1;
            return this;
        }

        /// <summary>
        /// Turns a written region into a readable one: after putting 5 bytes into a 16-byte buffer,
        /// position 5 becomes limit 5 and position 0, so reads see exactly those 5 bytes.
        /// </summary>
        public Buffer<T> flip()
        {
            _limit = _position;
            _position = 0;
            _mark = -1;
            return this;
        }

        public Buffer<T> rewind()
        {
            _position = 0;
            _mark = -1;
            return this;
        }

        public int remaining()
        {
            return _limit - _position;
        }

        public bool hasRemaining()
        {
            return _position < _limit;
        }

        protected int nextGetIndex()
        {
            if (_position >= _limit)
                throw new BufferUnderflowException();
            return _position++;
        }

        /// <summary>
        /// Returns the start index of an nb-byte read and advances past it; position 4, limit 6, nb
        /// 3 leaves only 2 bytes and throws.
        /// </summary>
        protected int nextGetIndex(int nb)
        {
            if (_limit - _position < nb)
                throw new BufferUnderflowException();
            int p = _position;
            _position += nb;
            return p;
        }

        protected int nextPutIndex()
        {
            if (_position >= _limit)
                throw new BufferOverflowException();
            return _position++;
        }

        protected int nextPutIndex(int nb)
        {
            if (_limit - _position < nb)
                throw new BufferOverflowException();
            int p = _position;
            _position += nb;
            return p;
        }

        protected int checkIndex(int i)
        {
            if ((i < 0) || (i >= _limit))
                throw new IndexOutOfBoundsException();
            return i;
        }

        /// <summary>
        /// Comparing nb against _limit - i rather than i + nb against _limit keeps the test from
        /// overflowing for large nb.
        /// </summary>
        protected int checkIndex(int i, int nb)
        {
            if ((i < 0) || (nb > _limit - i))
                throw new IndexOutOfBoundsException();
            return i;
        }

        protected int markValue()
        {
            return _mark;
        }

        /// <summary>
        /// Leaves a zero-sized buffer where every relative or absolute access throws.
        /// </summary>
        protected void truncate()
        {
            _mark = -1;
            _position = 0;
            _limit = 0;
            _capacity = 0;
        }

        protected void discardMark()
        {
            _mark = -1;
        }

        /// <summary>
        /// Any negative operand, or an off + len that overflows, makes the OR negative: off 2, len
        /// 3, size 4 gives size - 5 = -1 and throws.
        /// </summary>
        protected static void checkBounds(int off, int len, int size)
        {
            if ((off | len | (off + len) | (size - (off + len))) < 0)
                throw new IndexOutOfBoundsException();
        }
    }

    /// <summary>
    /// ix maps a buffer index to a position in hb by adding offset.
    /// </summary>
    public class ByteBuffer : Buffer<byte[]>
    {
        private byte[] hb;
        protected bool _isReadOnly;
        private int offset;

        /// <summary>
        /// Starts empty for writing: position 0, limit equal to capacity, no mark.
        /// </summary>
        public ByteBuffer(int cap) : base(-1, 0, cap, cap)
        {
            this.hb = new byte[cap];
        }

        protected int ix(int i)
        {
            return i + offset;
        }

        /// <summary>
        /// Moves the unread bytes to the front and readies the buffer for more writes: capacity 8,
        /// position 3, limit 5 copies 2 bytes to index 0, then position 2, limit 8.
        /// </summary>
        public ByteBuffer compact()
        {
            Array.Copy(hb, ix(position()), hb, ix(0), remaining());
            position(remaining());
            limit(capacity());
            discardMark();
            return this;
        }

        /// <summary>
        /// Throws when there is no backing array or the read-only flag is set, so callers cannot
        /// reach hb through a read-only buffer.
        /// </summary>
        public override byte[] array()
        {
            if (hb == null)
            {
                throw new UnsupportedOperationException();
            }
            if (_isReadOnly)
            {
                throw new ReadOnlyBufferException();
            }
            return hb;
        }

        public override int arrayOffset()
        {
            if (hb == null)
            {
                throw new UnsupportedOperationException();
            }
            if (_isReadOnly)
            {
                throw new ReadOnlyBufferException();
            }
            return offset;
        }

        public override bool isReadOnly()
        {
            return _isReadOnly;
        }

        public bool hasArray()
        {
            return (hb != null) && !_isReadOnly;
        }

        public byte get()
        {
            return (hb[ix(nextGetIndex())]);
        }

        /// <summary>
        /// Absolute read: checked against limit, not capacity, and position is unchanged.
        /// </summary>
        public byte get(int i)
        {
            return (hb[ix(checkIndex(i))]);
        }

        /// <summary>
        /// The destination range is validated first, then remaining() must cover length; on either
        /// failure nothing is copied and position does not move.
        /// </summary>
        public ByteBuffer get(byte[] dst, int offset, int length)
        {
            checkBounds(offset, length, dst.Length);
            if (length > remaining())
                throw new BufferUnderflowException();
            Array.Copy(hb, ix(position()), dst, offset, length);
            position(position() + length);
            return this;
        }

        public ByteBuffer put(byte x)
        {
            hb[ix(nextPutIndex())] = x;
            return this;
        }

        /// <summary>
        /// Absolute write bounded by limit; position is unchanged.
        /// </summary>
        public ByteBuffer put(int i, byte x)
        {
            hb[ix(checkIndex(i))] = x;
            return this;
        }

        /// <summary>
        /// Same all-or-nothing order as the bulk get: source range checked, then space up to limit,
        /// then copy and advance.
        /// </summary>
        public ByteBuffer put(byte[] src, int offset, int length)
        {
            checkBounds(offset, length, src.Length);
            if (length > remaining())
                throw new BufferOverflowException();
            Array.Copy(src, offset, hb, ix(position()), length);
            position(position() + length);
            return this;
        }
    }
}
