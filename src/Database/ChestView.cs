/*
 * Starts the chest-opening animation and runs a stored callback when ChestAnimatorEndEvent reports
 * the end.
 */
using System;
using UnityEngine;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Database
{
	public class ChestView : WindowComponent
	{
		public Animator animator;
		public string openTrigger;

		private Action callback;

		public void Open(Action callback)
		{
			// A later Open replaces this callback, and it stays set after it runs.
			this.callback = callback;
			this.animator.SetTrigger(this.openTrigger);
		}

		public void OnAnimationEnd()
		{
			if (this.callback != null)
			{
				this.callback.Invoke();
			}
		}
	}
}
