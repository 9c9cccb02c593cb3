/*
 * Mirrors a Unity Transform and Sprite into plain fields so the engine can draw the sprite without
 * reading Unity objects every frame. OnEnable registers with the engine and takes a snapshot of
 * the UV rectangle and the transform. Animations may then change the local fields, and
 * OnFSRRenderObject combines the parent and local values into one AddData call. Transform changes
 * made later are not picked up until CalculateTransform runs again.
 */
using FullSerializer;
using BRINOLIO.SpriteRender;
using UnityEngine;

namespace ME {
    [ExecuteInEditMode]
    public class FSRSpriteRenderer : MonoBehaviour {

        [Header("Base")]
        public FSREngineRenderer engineRenderer;
        [SerializeField]
        private SpriteRenderer spriteRenderer;
        [SerializeField]
        private Transform tr;
        [Header("Global")]
        public Vector3 trGlobalPosition;
        public Vector3 trGlobalRotation;
        public Vector3 trGlobalScale;
        [Header("Local")]
        public Vector3 trPosition;
        public Vector3 trRotation;
        public Vector3 trScale;
        public ushort sortingOrder;
        public Sprite sprite;
        public Color color;
        public Vector2 rectPos;
        public Vector2 rectSize;
        public float worldSpriteWidth;
        public float worldSpriteHeight;

        public void OnEnable() {

            this.engineRenderer.Register(this);
            this.CalculateRect();
            this.CalculateTransform();

        }

        public void OnDisable() {

            this.engineRenderer.Unregister(this);

        }

        /// <summary>
        /// Converts the sprite's pixel rectangle to UV coordinates, flipping y. For a 256x256
        /// texture with a rect at (64, 32) of size 32x64, the width becomes 0.125, the height 0.25
        /// and x 0.25.
        /// </summary>
        public void CalculateRect() {

            this.worldSpriteWidth = this.sprite.bounds.size.x;
            this.worldSpriteHeight = this.sprite.bounds.size.y;

            var source = this.sprite.textureRect;
            var sourceWidth = this.sprite.texture.width;
            var sourceHeight = this.sprite.texture.height;
            source.width /= sourceWidth;
            source.height /= sourceHeight;
            source.x /= sourceWidth;
            // The height here is already normalized. For the example above, y = 1 - 0.25 - 32/256
            // = 0.625.
            source.y = 1f - source.height - source.y / sourceHeight;
            this.rectPos = new Vector2(source.x, source.y);
            this.rectSize = new Vector2(source.width, source.height);

        }

        /// <summary>
        /// The parent's world values are copied only when a parent exists; without one, the global
        /// fields keep their earlier values, which are zero by default.
        /// </summary>
        public void CalculateTransform() {

            var parentTransform = this.tr.parent;
            if (parentTransform != null) {
                this.trGlobalPosition = parentTransform.position;
                this.trGlobalRotation = parentTransform.eulerAngles;
                this.trGlobalScale = parentTransform.lossyScale;
            }
            this.trPosition = this.tr.localPosition;
            this.trRotation = this.tr.localEulerAngles;
            this.trScale = this.tr.localScale;

        }

        public void OnFSRRenderObject() {

            var localPos = this.trPosition;
            var localRotation = this.trRotation;
            var color = this.color;
            var sprite = this.sprite;
            // Position and angle are parent plus local values. Each scale is the parent scale plus
            // the local scale times the sprite's world size: parent 1, local 1 and width 2 give 3.
            // Only the z rotation is used, and sortingOrder becomes the layer.
            this.engineRenderer.AddData(sprite, this.trGlobalPosition.x + localPos.x, this.trGlobalPosition.y + localPos.y, this.trGlobalPosition.z + localPos.z, color.r, color.g, color.b, color.a, this.trGlobalScale.x + this.trScale.x * this.worldSpriteWidth, this.trGlobalScale.y + this.trScale.y * this.worldSpriteHeight, this.rectPos.x, this.rectPos.y, this.rectSize.x, this.rectSize.y, this.trGlobalRotation.z + localRotation.z, this.sortingOrder);

        }

    }

}
