using System.Linq;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using UnityEngine.UI.Windows.Extensions;
using BRINOLIO.Database;

namespace BRINOLIO.Gameplay.TheEndGameStatistic.TheEnd.Components {
	/// <summary>
	/// Shows how far the local profile's experience has come toward the experience the shown
	/// award requires, and marks the award complete once the bar fills.
	/// </summary>
	public class AwardsComponent : WindowComponent {

		public ImageComponent icon;
		public ProgressComponent progress;
		public Animator animator;
		public string animatorState = "OnGetAward";

		public override void OnShowBegin() {

			base.OnShowBegin();

			// Resets the bar before the show animation so it never starts from an earlier fill.
			this.progress.SetValue(0f, true);
			
		}

		public override void OnShowEnd() {
			
			base.OnShowEnd();
			
			// With no next award the component hides itself and leaves the rest of the screen as
			// it is.
			var nextAward = Managers.AwardsManager.GetNextAward();
			if (nextAward != null) {
				
				this.SetInfo(nextAward);
				
			} else {
				
				this.Hide();
				
			}
			
		}

		public void SetInfo(AwardsInfo.Item info) {
			
			var myExperience = Managers.SocialUtils.GetActive().GetLocalProfile(index: 0).experience;
			// The bar and completion are measured against the threshold of the award being shown.
			var maxExperience = info.experience.Get();
			
			this.icon.SetImage(info.award.GetIcon(IconSize.Normal));
			
			Debug.Log(myExperience + " / " + maxExperience);
			this.progress.SetStep(0f, maxExperience, false);
			// The cast to float keeps the division from truncating; 1500 of 3000 fills half the
			// bar.
			this.progress.SetValue(myExperience / (float)maxExperience, callback: () => {

				// The component may have been hidden before the bar finished, so completion is
				// only recorded while it is still visible.
				if (this.IsVisible() == true && myExperience >= maxExperience) {

					if (this.animator != null) this.animator.Play(this.animatorState);
					Managers.AwardsManager.SetAwardCompleted(Managers.SocialUtils.GetActive().GetLocalProfile(index: 0), info.award);
					
				}

			});
			
		}
		
	}
	
}
