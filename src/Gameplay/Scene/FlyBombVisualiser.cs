/*
 * Scene view of the flying bomber. It exposes where bombs spawn, shows or hides itself, mirrors
 * its sprite and wings to face the flight direction, and places itself with z equal to y.
 */
namespace BRINOLIO.Gameplay.Scene
{
    using UnityEngine;

    public class FlyBombVisualiser : SceneObject
    {
        public GameObject bombDropper;
        public Bomb bomb;
        public GameObject wings;
        public SpriteRenderer flyShadow;
        public float leftDirectionScale = 30;
        public float rightDirectionScale = -30;


        /// <summary>
        /// Falls back to the visualiser's own position when no dropper child is assigned.
        /// </summary>
        public Vector3 BombDropperPosition => bombDropper != null ? bombDropper.transform.position : transform.position;

        public void SetVisible(bool visible)
        {
            gameObject.SetActive(visible);
        }

        public void SetDirection(Vector2 direction)
        {
            // Moving right uses rightDirectionScale (default -30); moving left or straight
            // vertically uses leftDirectionScale (default 30). Only the x scale changes, on both
            // the body and the wings.
            var scale = direction.x > 0 ? rightDirectionScale : leftDirectionScale;
            var transformScale = transform.localScale;
            transformScale = new Vector3(scale, transformScale.y, transformScale.z);
            transform.localScale = transformScale;
            
            transformScale = wings.transform.localScale;
            transformScale = new Vector3(scale, transformScale.y, transformScale.z);
            wings.transform.localScale = transformScale;
        }

        public void ChangePosition(Vector2 position)
        {
            // z copies y, matching how Bomb positions itself.
            transform.position = new Vector3(position.x, position.y, position.y);
        }
    }
}
