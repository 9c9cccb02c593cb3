/*
 * Implements a symmetric binary format in which the same sequence of Fill calls either writes
 * values or reads them back, depending on the buffer's mode. Push makes a FIFOBuffer append bytes
 * to a growing list. Pull makes it read from the array given by SetBytes, advancing a cursor. The
 * base Serialize and Deserialize only put the buffer into the matching mode, so reads must issue
 * Fill calls in exactly the order they were written. Numbers go through BitConverter, so byte
 * order follows the machine's.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using UnityEngine;

namespace BRINOLIO.Serialization {

    public abstract class ByteSerializer {

        /// <summary>
        /// Every method returns the buffer itself, so Fill calls can be chained.
        /// </summary>
        public interface IFIFOBuffer {

            // buffer part

            IFIFOBuffer Push();
            IFIFOBuffer Pull();

            IFIFOBuffer SetBytes(Byte[] source);
            
            IFIFOBuffer Clear();

            // value part

            IFIFOBuffer Fill(ref Int32 value);
            IFIFOBuffer Fill(ref Single value);
            IFIFOBuffer Fill(ref Boolean value);

            IFIFOBuffer Fill(ref Vector2 value);

            IFIFOBuffer FillRefType<T>(ref List<T> values) where T : ByteSerializer, new();
            IFIFOBuffer FillValType<T>(ref List<T> values) where T : struct, IConvertible;

            IFIFOBuffer Fill<T>(ref T value) where T : struct, IConvertible;

        }

        /// <summary>
        /// counter is the read cursor and moves only in pull mode. collector holds pushed bytes,
        /// and buffer holds the bytes to read.
        /// </summary>
        public class FIFOBuffer : IFIFOBuffer {

            public Int32 counter { get; private set; }
            public Int32 size { get { return this.buffer != null ? this.buffer.Length : 0; } }
            private Boolean pushMode;
            private Byte[] buffer;
            private readonly List<Byte> collector = new List<Byte>();
            
            #region INTERFACE METHODS: IFIFOBuffer

            public IFIFOBuffer SetBytes(Byte[] source) {

                this.buffer = source;
                return this;

            }

            /// <summary>
            /// In push mode this returns a new array copied from the collector. In pull mode it
            /// returns the same array that was passed to SetBytes.
            /// </summary>
            public Byte[] GetBytes() {

                return !this.pushMode ? this.buffer : this.collector.ToArray();

            }

            /// <summary>
            /// Switching modes does not reset counter or the collector; Clear or ResetCounter does
            /// that.
            /// </summary>
            public IFIFOBuffer Push() {

                this.pushMode = true;
                return this;

            }

            public IFIFOBuffer Pull() {

                this.pushMode = false;
                return this;

            }

            public IFIFOBuffer Clear() {

                this.collector.Clear();
                this.buffer = null;
                this.counter = 0;
                return this;

            }

            /// <summary>
            /// Uses four bytes per Int32 in both directions, and a read past the end of the array
            /// throws from BitConverter.
            /// </summary>
            public IFIFOBuffer Fill(ref Int32 value) {

                if (this.pushMode)
                {

                    this.collector.AddRange(BitConverter.GetBytes(value));

                } else {

                    value = BitConverter.ToInt32(this.buffer, this.counter);
                    this.counter += 4;

                }

                return this;

            }

            public IFIFOBuffer Fill(ref Single value) {

                if (this.pushMode) {

                    this.collector.AddRange(BitConverter.GetBytes(value));

                } else {

                    value = BitConverter.ToSingle(this.buffer, this.counter);
                    this.counter += 4;

                }

                return this;

            }

            /// <summary>
            /// BitConverter writes a bool as a single byte, so the cursor advances by 1, not 4.
            /// </summary>
            public IFIFOBuffer Fill(ref Boolean value) {

                if (this.pushMode) {

                    this.collector.AddRange(BitConverter.GetBytes(value));

                } else {

                    value = BitConverter.ToBoolean(this.buffer, this.counter);
                    this.counter += 1;

                }

                return this;

            }

            /// <summary>
            /// Stored as two consecutive floats, x then y, for 8 bytes in total.
            /// </summary>
            public IFIFOBuffer Fill(ref Vector2 value) {
                
                if (this.pushMode) {

                    this.collector.AddRange(BitConverter.GetBytes(value.x));
                    this.collector.AddRange(BitConverter.GetBytes(value.y));

                } else {

                    value.x = BitConverter.ToSingle(this.buffer, this.counter);
                    this.counter += 4;
                    value.y = BitConverter.ToSingle(this.buffer, this.counter);
                    this.counter += 4;

                }

                return this;

            }

            /// <summary>
            /// Enums and other IConvertible values travel as an Int32. For example, an enum member
            /// with value 3 writes 4 bytes holding 3, and reading turns 3 back into the member with
            /// Enum.ToObject. Non-enum types go through Convert.ChangeType, and ToInt32 throws for
            /// values outside the Int32 range.
            /// </summary>
            public IFIFOBuffer Fill<T>(ref T value) where T : struct, IConvertible {

                if (this.pushMode) {

                    Int32 enInt = value.ToInt32(null);
                    this.collector.AddRange(BitConverter.GetBytes(enInt));

                } else {

                    Int32 enInt = BitConverter.ToInt32(this.buffer, this.counter);
                    this.counter += 4;

                    value = typeof(T).IsEnum ? (T)Enum.ToObject(typeof(T), enInt) : (T)Convert.ChangeType(enInt, typeof(T));

                }

                return this;

            }

            /// <summary>
            /// The layout is an Int32 element count followed by each element's own serialized
            /// bytes. Reading creates every element with new T() and lets it deserialize itself
            /// from the shared cursor.
            /// </summary>
            public IFIFOBuffer FillRefType<T>(ref List<T> values) where T : ByteSerializer, new() {
                
                if (this.pushMode) {

                    this.collector.AddRange(BitConverter.GetBytes(values.Count()));
                    foreach ( var value in values ) {

                        value.Serialize(this);

                    }

                } else {

                    int count = BitConverter.ToInt32(this.buffer, this.counter);
                    this.counter += 4;

                    if (count < 0) {
                        throw new ArgumentOutOfRangeException("values", "Invalid element count in buffer.");
                    }

                    // Capacity is capped by the bytes left, so a large count read from the buffer
                    // cannot by itself reserve a huge list.
                    values = new List<T>(System.Math.Min(count, this.buffer.Length - this.counter));
                    for ( int i = 0; i < count; ++i )
                    {
                        T value = new T();
                        value.Deserialize(this);

                        values.Add(value);
                        
                    }

                }
                
                return this;
                
            }

            /// <summary>
            /// Elements are copied as raw marshaled blocks of Marshal.SizeOf(T) bytes through one
            /// unmanaged scratch block, which the finally frees whether or not an exception is
            /// thrown.
            /// </summary>
            public IFIFOBuffer FillValType<T>(ref List<T> values) where T : struct, IConvertible {

                Int32 num_size = Marshal.SizeOf(typeof(T));
                Byte[] tmparr = new Byte[num_size];
                IntPtr ptr = Marshal.AllocHGlobal(num_size);

                try {

                if (this.pushMode) {

                    this.collector.AddRange(BitConverter.GetBytes(values.Count()));
                    foreach ( var value in values ) {

                        Marshal.StructureToPtr(value, ptr, true);
                        Marshal.Copy(ptr, tmparr, 0, num_size);
                        this.collector.AddRange(tmparr);

                    }

                } else {

                    int count = BitConverter.ToInt32(this.buffer, this.counter);
                    this.counter += 4;

                    // Rejects counts that cannot fit in the remaining bytes. For example, with 12
                    // bytes left after the count and 4-byte elements, any count above 3 throws.
                    if (count < 0 || count > (this.buffer.Length - this.counter) / num_size) {
                        throw new ArgumentOutOfRangeException("values", "Invalid element count in buffer.");
                    }

                    values = new List<T>(count);
                    for ( int i = 0; i < count; ++i )
                    {
                        Marshal.Copy(this.buffer, this.counter, ptr, num_size);
                        this.counter += num_size;

                        T value = (T)Marshal.PtrToStructure(ptr, typeof(T));
                        values.Add(value);
                        
                    }

                }

                } finally {

                Marshal.FreeHGlobal(ptr);

                }
                
                return this;
                
            }

            #endregion

            public void ResetCounter() {

                this.counter = 0;

            }


        }

        protected ByteSerializer() {
        }

        /// <summary>
        /// Passing null creates a new FIFOBuffer. The result is in push mode, so Fill calls made on
        /// it append.
        /// </summary>
        public virtual IFIFOBuffer Serialize(IFIFOBuffer buffer)
        {

            if (buffer == null) buffer = new ByteSerializer.FIFOBuffer();
            return buffer.Push();

        }

        /// <summary>
        /// Unlike Serialize, a null buffer returns null instead of creating a new buffer.
        /// </summary>
        public virtual IFIFOBuffer Deserialize(IFIFOBuffer buffer)
        {
            if ( buffer == null ) return null;

            return buffer.Pull();

        }

    }

}
