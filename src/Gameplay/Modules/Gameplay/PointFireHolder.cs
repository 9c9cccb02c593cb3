/*
 * Component that forwards start and stop requests for its own fire to the current battle's
 * PointFire.
 */
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.Gameplay
{
	public class PointFireHolder : MonoBehaviour
	{
		public void Play()
		{
			if (!this.gameObject.activeInHierarchy)
			{
				return;
			}
			
			Battle.current.gameplay.pointFire.RegisterFire(holder: this);
		}

		public void Stop()
		{
			Battle.current.gameplay.pointFire.UnregisterFire(holder: this);
		}
	}
}
