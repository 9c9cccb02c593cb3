/*
 * Managed front end for the native FastSpriteRenderer plugin. The managed side keeps one flat
 * float array with 15 floats for each sprite. AddData and SetData write slots, applying the
 * offset, depth and scale factor. Prepare hands the array and the counter to the native code, and
 * Render issues a plugin event on the render thread. Initialize must run before any write because
 * it allocates the array, and Free sets the array to null.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace ME {
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class FastSpriteRenderer {

        [DllImport("FastSpriteRenderer")]
        private static extern bool FSRInitialize(uint capacity, RENDER_MODE mode);
        [DllImport("FastSpriteRenderer")]
        private static extern void FSRFree();
        [DllImport("FastSpriteRenderer")]
        private static extern void FSRPrepare([MarshalAs(UnmanagedType.LPArray)] float[] sprites, uint count, [MarshalAs(UnmanagedType.I1)] bool doSort);
        [DllImport("FastSpriteRenderer")]
        private static extern void FSRFinish();
        [DllImport("FastSpriteRenderer")]
        private static extern void FSRUpdate(ushort layer);
        [DllImport("FastSpriteRenderer")]
        private static extern void FSRSetTexture(System.IntPtr texture);
        [DllImport("FastSpriteRenderer")]
        private static extern void FSRToggleBlending([MarshalAs(UnmanagedType.I1)] bool doBlending);
        [DllImport("FastSpriteRenderer")]
        private static extern void FSRSetMatrices(ref Matrix4x4 worldMatrix, ref Matrix4x4 projectionMatrix);

        [DllImport("FastSpriteRenderer")]
        private static extern System.IntPtr GetRenderEventFunc();

        /// <summary>
        /// Slot layout: 0 to 2 position, 3 and 4 scale, 5 angle, 6 to 9 RGBA color, 10 to 13
        /// texture rectangle, 14 layer.
        /// </summary>
        public const uint DATA_BLOCK = 15;

        public float[] data;
        public uint capacity;
        private uint idx;
        private float depth;
        private Vector2 offset;
        private float scaleFactor = 1f;

        /// <summary>
        /// Number of slots filled by AddData since the last ResetCounter; it is sent to FSRPrepare
        /// and packed into the render event.
        /// </summary>
        public uint counter = 0;

        /// <summary>
        /// Allocates DATA_BLOCK floats per sprite, for example 15000 for a capacity of 1000. Every
        /// slot starts as a white, unrotated sprite of scale 1 at the origin that covers the whole
        /// texture.
        /// </summary>
        public bool Initialize(uint capacity, RENDER_MODE mode) {

            this.capacity = capacity;

            this.data = new float[DATA_BLOCK * capacity];

            for (uint i = 0; i < capacity; ++i) {

                this.data[i * DATA_BLOCK + 0] = 0;//x
                this.data[i * DATA_BLOCK + 1] = 0;//y
                this.data[i * DATA_BLOCK + 2] = 0;//z
                this.data[i * DATA_BLOCK + 3] = 1;//scale x
                this.data[i * DATA_BLOCK + 4] = 1;//scale y
                this.data[i * DATA_BLOCK + 5] = 0;//angle

                this.data[i * DATA_BLOCK + 6] = 1;//color r
                this.data[i * DATA_BLOCK + 7] = 1;//color g
                this.data[i * DATA_BLOCK + 8] = 1;//color b
                this.data[i * DATA_BLOCK + 9] = 1;//color a

                this.data[i * DATA_BLOCK + 10] = 0;//tex x
                this.data[i * DATA_BLOCK + 11] = 0;//tex y
                this.data[i * DATA_BLOCK + 12] = 1;//tex width
                this.data[i * DATA_BLOCK + 13] = 1;//tex height

                this.data[i * DATA_BLOCK + 14] = 0;//layer
            }

            // The result of the native setup is returned so that Emit can log a failure and stop.
            return FSRInitialize(capacity, mode);
        }

        public void SetScaleFactor(float scale) {
            this.scaleFactor = scale;
        }

        /// <summary>
        /// After this call, data is null, so Initialize must run again before SetData or AddData is
        /// used.
        /// </summary>
        public void Free() {
            data = null;
            FSRFree();
        }

        public void SetDepth(float depth) {
            this.depth = depth;
        }

        public void SetOffset(Vector2 offset) {
            this.offset = offset;
        }

        /// <summary>
        /// Sends only the first counter slots to the native side; the return value is always 0.
        /// </summary>
        public long Prepare(bool doSort) {

            FSRPrepare(this.data, this.counter, doSort);

            return (uint)0;
        }

        public void Finish() {

            FSRFinish();

        }

        public void Update(ushort layer) {

            FSRUpdate(layer);

        }

        public void SetAtlas(Material material, Texture texture) {

            FSRSetTexture(texture.GetNativeTexturePtr());

        }

        public void SetAtlas(System.IntPtr texturePtr) {

            FSRSetTexture(texturePtr);

        }

        public void ToggleBlending(bool doBlending) {

            FSRToggleBlending(doBlending);

        }

        public void SetTransform(ref Matrix4x4 worldMatrix, ref Matrix4x4 projectionMatrix) {

            FSRSetMatrices(ref worldMatrix, ref projectionMatrix);

        }

        /// <summary>
        /// Packs the event ID into the high 16 bits and the sprite count into the low 16 bits. The
        /// count is cast to ushort, so 70000 becomes 4464.
        /// </summary>
        public void Render(Camera camera) {

            ushort eventID = 0;
            ushort counter = (ushort)this.counter;
            GL.IssuePluginEvent(GetRenderEventFunc(), ((int)(eventID <<16) | (counter&0xFFFF)));

        }

        public void ResetCounter() {
            this.counter = 0u;
        }

        public void IncreaseCounter(uint count) {
            this.counter += count;
        }

        /// <summary>
        /// An index at or beyond capacity is ignored. Offset and depth are added to the position
        /// and the scale factor multiplies the scale: x 3 with offset 1 gives 4, z 0 with depth 200
        /// gives 200, and scaleX 2 with factor 1.5 gives 3.
        /// </summary>
        public void SetData(Sprite sprite, uint index, float x, float y, float z, float red, float green, float blue, float alpha, float scaleX, float scaleY, float texX, float texY, float texWidth, float texHeight, float angle, ushort layer) {

            if (index >= this.capacity) return;

            uint offset = index * DATA_BLOCK;

            this.data[offset + 0] = x + this.offset.x;//x
            this.data[offset + 1] = y + this.offset.y;//y
            this.data[offset + 2] = z + depth;//z
            this.data[offset + 3] = scaleX * this.scaleFactor;//scale x
            this.data[offset + 4] = scaleY * this.scaleFactor;//scale y
            this.data[offset + 6] = red;//color r
            this.data[offset + 7] = green;//color g
            this.data[offset + 8] = blue;//color b
            this.data[offset + 9] = alpha;//color a
            this.data[offset + 10] = texX;//tex x
            this.data[offset + 11] = texY;//tex y
            this.data[offset + 12] = texWidth;//tex width
            this.data[offset + 13] = texHeight;//tex height
            this.data[offset + 5] = angle;//angle
            this.data[offset + 14] = layer;//layer

        }

        /// <summary>
        /// Same write as SetData, but the counter advances only when the slot was written, so an
        /// index at or beyond capacity is not counted.
        /// </summary>
        public void AddData(Sprite sprite, uint index, float x, float y, float z, float red, float green, float blue, float alpha, float scaleX, float scaleY, float texX, float texY, float texWidth, float texHeight, float angle, ushort layer) {

            if (index >= this.capacity) return;

            uint offset = index * DATA_BLOCK;

            this.data[offset + 0] = x + this.offset.x;//x
            this.data[offset + 1] = y + this.offset.y;//y
            this.data[offset + 2] = z + depth;//z
            this.data[offset + 3] = scaleX * this.scaleFactor;//scale x
            this.data[offset + 4] = scaleY * this.scaleFactor;//scale y
            this.data[offset + 6] = red;//color r
            this.data[offset + 7] = green;//color g
            this.data[offset + 8] = blue;//color b
            this.data[offset + 9] = alpha;//color a
            this.data[offset + 10] = texX;//tex x
            this.data[offset + 11] = texY;//tex y
            this.data[offset + 12] = texWidth;//tex width
            this.data[offset + 13] = texHeight;//tex height
            this.data[offset + 5] = angle;//angle
            this.data[offset + 14] = layer;//layer

            this.counter++;

        }

    }

}
