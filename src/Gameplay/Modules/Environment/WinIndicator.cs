/*
 * Keeps an Animator's integer Direction parameter equal to the wind's visualDirectionIndex. Update
 * looks up the wind from the current battle until it is found, then writes the parameter only when
 * the index changes; the starting -1 is written in Awake.
 */
using UnityEngine;

namespace BRINOLIO.Gameplay.Modules.Environment
{
	public class WinIndicator : MonoBehaviour
	{
		private static readonly string windDirectionParameterName = "Direction";
		private                 int    windDirectionParameterHash;

		private Wind wind;
		public  Animator animator;
		private int currentState = -1;

		private void Awake()
		{
			windDirectionParameterHash = Animator.StringToHash(windDirectionParameterName);
			SetupAnimation();
		}

		private void Update()
		{
			InitWindModule();
			UpdateWindState();
		}

		private void SetupAnimation()
		{
			animator.SetInteger(windDirectionParameterHash, currentState);
		}

		private void UpdateWindState()
		{
			if (wind == null) return;
			if (currentState == wind.visualDirectionIndex) return;
			currentState = wind.visualDirectionIndex;
			SetupAnimation();
		}

		private void InitWindModule()
		{
			if (wind != null) return;
			if (Battle.current == null) return;
			wind = Battle.current.environment.wind;
		}
	}
}
