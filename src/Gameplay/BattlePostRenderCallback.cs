/*
 * Forwards the camera's pre-render event to the current battle, but only when one exists.
 */
using UnityEngine;

namespace BRINOLIO.Gameplay
{
	public class BattlePostRenderCallback : MonoBehaviour
	{
		public void OnPreRender()
		{
			if (Battle.current != null) Battle.current.OnPreRenderCallback();
		}
	}
}
