using System;
using UnityEngine;

namespace BRINOLIO.SpriteRender {

    /// <summary>
    /// A simple class that exposes a few utility methods for working with sprites.
    /// </summary>
    public static class Utilities {
        /// <summary>
        /// Converts a sprite's pixel rectangle into a texture coordinate rectangle.
        /// </summary>
        /// <param name="sprite">The sprite whose rectangle to convert.</param>
        /// <returns>An equivalent texture coordinate rectangle.</returns>
        public static Rect ConvertToTextureCoords(Sprite sprite) {
            // A null sprite yields Rect.Empty, with a null sprite and all values 0.
            if (sprite == null)
                return Rect.Empty;

            Texture2D texture = sprite.texture;
            // Values start in pixel units taken from sprite.rect and are normalized below.
            Rect textureCoords = new Rect(sprite, sprite.rect, sprite.border);

            //We need to scale our rectangle values.
            int textureWidth = texture.width;
            int textureHeight = texture.height;

            //The asset has been deleted?
            if (textureWidth == 0 || textureHeight == 0)
            {
                // With a size of 1, the divisions below leave the pixel values unchanged.
                textureWidth = 1;
                textureHeight = 1;
            }

            //The u (left) and width.
            textureCoords.width = textureCoords.width / textureWidth;
            // Height must be normalized before y, because the flipped v below subtracts the
            // normalized height. In a 128-pixel-high texture, y 96 and height 32 give height 0.25
            // and y 1 - 0.25 - 0.75 = 0.
            textureCoords.height = textureCoords.height / textureHeight;
            textureCoords.x = textureCoords.x / textureWidth;

            //The v (top) and height.
            //Unity is actually weird here; they're textures are fliped vertically;
            //so, to account for that, we need to reverse our numbers.
            textureCoords.y = 1.0f - textureCoords.height - textureCoords.y / textureHeight;
            // borderY is scaled by texture height like the other values but is not flipped.
            textureCoords.borderY = textureCoords.borderY / textureHeight;
            return textureCoords;
        }

        /// <summary>
        /// A simple structure for storing information about a sprite.
        /// </summary>
        /// <remarks>
        /// Lots and lots of these things get allocated - very rapidly allocated and deallocated. This is to prevent GC load of
        /// fairly short-lived objects everywhere.
        /// </remarks>
        [Serializable]
        public struct Rect {
            /// <summary>
            /// The sprite.
            /// </summary>
            public Sprite sprite;

            /// <summary>
            /// The texture coordinate rectangle's u (left) position.
            /// </summary>
            public float x;

            /// <summary>
            /// The texture coordinate rectangle's v (top) position.
            /// </summary>
            public float y;

            /// <summary>
            /// The texture coordinate rectangle's width.
            /// </summary>
            public float width;

            /// <summary>
            /// The texture coordinate rectangle's height.
            /// </summary>
            public float height;
            /// <summary>
            /// The bottom border of the sprite.
            /// </summary>
            public float borderY;

            /// <summary>
            /// A blank sprite rectangle.
            /// </summary>
            public static readonly Rect Empty = new Rect();

            /// <summary>
            /// Only border.w is kept, as borderY. The other three border sides are not stored.
            /// </summary>
            public Rect(Sprite sprite, UnityEngine.Rect source, Vector4 border) {
                this.sprite = sprite;
                this.x = source.x;
                this.y = source.y;
                this.width = source.width;
                this.height = source.height;
                this.borderY = border.w;
            }
        }
    }
}
