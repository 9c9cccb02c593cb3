/*
 * Scene view of a projectile whose look is chosen by the VisualBehaviour flags. Regular bullets
 * follow SetPosition and can turn toward their SetDirection. Laser bullets stay at the start point
 * and instead draw a four-point LineRenderer beam that moves from start to target as SetProgress
 * goes from 0 to 1. InitPositions must run before SetProgress, because it turns the world-unit
 * laser and tail lengths into fractions of the start-to-target distance. Particle and line effects
 * are toggled together through SetEffectEnabled.
 */
using BRINOLIO.Gameplay.HUD;
using UnityEngine;

namespace BRINOLIO.Gameplay.Scene
{
    using UnityEngine.UI;
    public class BulletView : SceneObject
    {
        /// <summary>
        /// Flags combine; for example, a value of 3 means both RotatingByDirection and Laser.
        /// </summary>
        [BitMask(typeof(VisualBehaviour))]
        public VisualBehaviour visualBehaviour;
        public RectTransform targetPoint;
        public TrailRenderer trailRenderer;
        public SpriteRenderer spriteRenderer;
        public ME.ParticleSystemCached particleSystemCached;
        public LineRenderer lineRenderer;
        public float fadeOutDelayTime = 0.3f;
        public float laserLength = 80f;
        public float laserTailLenght = 5f;
        public bool ignoreProgress;

        public Vector3 startPosition;
        public Vector3 targetPosition;
        public float progress;

        /// <summary>
        /// laserLength and laserTailLenght divided by the start-to-target distance, giving
        /// fractions of the path.
        /// </summary>
        private float absoluteLaserLength;
        private float absoluteLaserTailLength;

        private Vector2 direction;

        void Awake()
        {
            ME.WeakReferenceInfo.Register(this);
        }

        public void SetEffectEnabled(bool value)
        {
            SetParticleEffectEnabled(value);
            SetLineRendererEnabled(value);
        }

        void SetLineRendererEnabled(bool value)
        {
            if (lineRenderer != null)
            {
                this.lineRenderer.enabled = value;
            }
        }

        void SetParticleEffectEnabled(bool value)
        {
            if (particleSystemCached != null)
            {
                if (value == true)
                {
                    particleSystemCached.Play();
                }
                else
                {
                    particleSystemCached.Stop();
                }
            }
        }

        #region Target Handle
        public void SetDirection(Vector2 direction)
        {
            this.direction = direction;
            this.UpdateRotation();
        }

        public override void SetPosition(Vector2 position)
        {
            // z copies y, as in SceneObject.SetPosition; a laser ignores the given position and
            // stays at startPosition.
            Vector3 position3D = this.visualBehaviour.HasFlag(VisualBehaviour.Laser) ? startPosition : new Vector3(position.x, position.y, position.y);
            targetPoint.anchoredPosition3D = position3D;
            info.OnPositionChanged();
        }
        #endregion

        #region Rotation
        private void UpdateRotation()
        {
            if (this.visualBehaviour.HasFlag(VisualBehaviour.RotatingByDirection) == true)
            {
                // Turns the object's up axis onto the direction; e.g. direction (1, 0) gives a -90
                // degree rotation about z.
                Quaternion q = Quaternion.FromToRotation(Vector3.up, new Vector3(this.direction.x, this.direction.y, 0));
                this.gameObject.transform.rotation = q;
            }
        }

        public float GetFadeoutDelayTime()
        {
            return this.fadeOutDelayTime;
        }
        #endregion

        public enum VisualBehaviour : int
        {
            None = 0,
            RotatingByDirection = 1 << 0,
            Laser = 1 << 1,
        }

        /// <summary>
        /// Инициализация позиций лазера
        /// </summary>
        /// <param name="startPosition">Начальная позиция</param>
        /// <param name="targetPosition">Конечная позиция</param>
        public void InitPositions(Vector2 startPosition, Vector2 targetPosition)
        {
            this.startPosition = new Vector3(startPosition.x, startPosition.y, startPosition.y);
            this.targetPosition = new Vector3(targetPosition.x, targetPosition.y, targetPosition.y);
            var difference = this.targetPosition - this.startPosition;
            var dist = difference.magnitude;
            // Example: laserLength 80 over a distance of 400 gives 0.2. When start equals target,
            // the distance is 0 and the float division yields infinity.
            this.absoluteLaserLength = this.laserLength / dist;
            this.absoluteLaserTailLength = this.laserTailLenght / dist;
        }

        /// <summary>
        /// Устанавливает прогресс от 0 до 1
        /// </summary>
        /// <param name="progress">Прогресс</param>
        public void SetProgress(float progress)
        {
            this.progress = progress;
            this.UpdateLineRenderer();
        }

        private void UpdateLineRenderer()
        {
            if (lineRenderer == null) return;
            // With L the absolute length, head moves from -L to 1 and tail from 0 to 1+L as
            // progress goes from 0 to 1. Clamping to 0..1 makes the beam grow out of the start,
            // travel, then shrink into the target. Example: L 0.2 at progress 0.5 gives head 0.4
            // and tail 0.6; at progress 0.1, head clamps to 0 and tail is 0.12.
            float headPosition = (1f + this.absoluteLaserLength) * this.progress - this.absoluteLaserLength;
            headPosition = Mathf.Clamp01(headPosition);
            float tailPosition = (1f + this.absoluteLaserLength) * this.progress;
            tailPosition = Mathf.Clamp01(tailPosition);
            Vector3 headPositionVector = Vector3.Lerp(this.startPosition, this.targetPosition, headPosition);
            Vector3 tailPositionVector = Vector3.Lerp(this.startPosition, this.targetPosition, tailPosition);
            Vector3 difference = this.targetPosition - this.startPosition;
            // The outer points extend each end by the tail fraction without clamping, so they can
            // lie before the start or past the target; e.g. head 0.4 with tail fraction 0.0125
            // gives 0.3875.
            Vector3 headTailPositionVector = difference * (headPosition - this.absoluteLaserTailLength) + this.startPosition;
            Vector3 tailTailPositionVector = difference * (tailPosition + this.absoluteLaserTailLength) + this.startPosition;
            // Point order is outer head, head, tail, outer tail; indices 0 to 3 assume the
            // LineRenderer has four positions.
            lineRenderer.SetPosition(0, headTailPositionVector);
            lineRenderer.SetPosition(1, headPositionVector);
            lineRenderer.SetPosition(2, tailPositionVector);
            lineRenderer.SetPosition(3, tailTailPositionVector);
        }
    }
}
