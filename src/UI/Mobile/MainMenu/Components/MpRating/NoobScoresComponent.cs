/*
 * Lights one star per victory. Star i is lit when victoryCount is at least i + 1, so extra
 * victories beyond the star count change nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace BRINOLIO.UI.Mobile.MainMenu.Components.MpRating
{
	public class NoobScoresComponent : ButtonComponent
	{
		public WindowComponent[] stars;
		
		public void SetInfo(BRINOLIO.Managers.SocialPlatforms.IProfile profile)
		{
			for (int i = 0; i < stars.Length; i++)
			{
				stars[i].ShowHide(profile.stat.victoryCount >= (i + 1));
			}
		}
	}
}
