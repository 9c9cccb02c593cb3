/*
 * Scene side of the Toad boss: plays the attack trigger and random idle animations, tweens the
 * toad's scale with kill progress, stretches and aims the tongue line and shows the explosion
 * effect. Toad drives every method, and Init must run before the animator calls so the hashed
 * parameter ids are set.
 */
using ME;
using BRINOLIO.Database;
using BRINOLIO.Database.Skills;
using BRINOLIO.Gameplay.Modules.Environment;
using UnityEngine;

namespace BRINOLIO.Gameplay.Scene
{
	public class ToadVisualizer : SceneObject
	{
		public ME.Ease.Type easeType = ME.Ease.Type.OutBounce;

		public Animator animator;
		public string   attachTriggerName = "Attack";
		private int     attackId;
		private int     idleId;
		public  string  idleStateName = "Idle";
		private Toad    toad;

		public LineRenderer tongue;
		public float        tongueMinLenght = 1.5f;
		public float        tongueVelocity  = 500f;

		public SkillVisualEffect explodeEffect;

		private float targetScale;

		public float minScale = 30f;
		public float maxScale = 60f;

		private float lastScale = -1f;

		public void Init(Toad toad)
		{
			attackId = Animator.StringToHash(attachTriggerName);
			idleId = Animator.StringToHash(idleStateName);
			this.toad = toad;
		}

		public void ShowAttack()
		{
			if (animator == null) return;
			animator.ResetTrigger(attackId);
			animator.SetTrigger(attackId);
		}

		public void ChangeIdle()
		{
			if (animator == null) return;
			var value = Battle.current.random.GetInt(0, 7);
			animator.SetInteger(idleId, value);
		}

		/// <summary>
		/// The first call snaps the scale because lastScale starts at -1; later calls cancel this
		/// object's running tween and ease over 0.3 from the last applied value. Example: progress
		/// 0.3 gives 30 + 0.3 × 30 = 39 with the default bounds.
		/// </summary>
		public void SetScaleProgress(float progress, float duration)
		{
			targetScale = Mathf.Lerp(minScale, maxScale, progress);
			if (lastScale <= 0f)
			{
				transform.localScale = new Vector3(targetScale, targetScale, 1f);
				lastScale = targetScale;
				return;
			}

			var from = lastScale;
			TweenerGlobal.instance.removeTweens(this);
			TweenerGlobal.instance.addTween(this, 0.3f, from, targetScale)
			             .tag(this)
			             .ease(ME.Ease.GetByType(easeType))
			             .onUpdate((obj, value) =>
			                       {
				                       lastScale = value;
				                       transform.localScale = new Vector3(value, value, 1f);
			                       });
		}

		public void SetTongueProgress(Vector2 targetPosition, float progress)
		{
			if (tongue == null) return;
			var delta = targetPosition - tongue.transform.position.XY();
			var d     = delta.magnitude;
			d *= progress;
			d = Mathf.Max(tongueMinLenght, d);
			// The length is worked out in world units, clamped to the minimum, then divided by the
			// toad's x scale to offset that scaling, e.g. 60 at scale 40 becomes 1.5.
			d /= transform.localScale.x;
			tongue.SetPosition(2, new Vector3(0f, d, 0f));
			tongue.transform.rotation = Quaternion.FromToRotation(Vector3.up, delta);
		}

		public void Explode()
		{
			if (explodeEffect == null) return;
			toad.module.ShowVisualEffect(explodeEffect);
		}
	}
}
