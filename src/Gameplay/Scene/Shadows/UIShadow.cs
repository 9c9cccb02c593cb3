/*
 * Keeps a UI shadow image in step with a sprite supplied by subclasses; the base virtual methods
 * report not ready and return empty values, so derived classes must override them. Size requests
 * made before the shadow is ready only mark it dirty, and LateUpdate fetches the sprite and its
 * size once IsInited returns true.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BRINOLIO.Gameplay.Scene.Shadows
{
    public class UIShadow : MonoBehaviour
	{
		public Image shadow;
		public RectTransform shadowRect;

		Vector2 spriteSize;
		bool isDirty;

		public void SetDirty()
		{
			isDirty = true;
		}

		public void SetSizeDelta(float factor)
		{
			if (!IsInited())
			{
				isDirty = true;
				return;
			}
			ApplyLight(spriteSize * factor);
		}

		public void LateUpdate()
		{
			if (isDirty)
			{
				if (!IsInited())
				{
					return;
				}

				// The flag is cleared only after the readiness check, so a dirty mark set too
				// early survives until IsInited succeeds.
				isDirty = false;

				shadow.sprite = GetSprite(out spriteSize);
				ApplyLight(spriteSize);
			}
		}

		void ApplyLight(Vector2 size)
		{
			GetOffsetAndPoint(out var offset, out var pivot);
		}

		public virtual bool IsInited()
		{
			return false;
		}

		public virtual Vector2 GetPosition()
		{
			return Vector2.zero;
		}

		public virtual Sprite GetSprite(out Vector2 size)
		{
			size = Vector2.zero;
			return null;
		}

		public virtual void GetOffsetAndPoint(out Vector2 pixelsOffset, out Vector2 pivotPoint)
		{
			pixelsOffset = Vector2.zero;
			pivotPoint = Vector2.zero;
		}
	}
}
