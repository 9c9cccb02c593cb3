/*
 * Event system that calls ProcessInput on every active AdvancedWindowSystemInputModule attached to
 * the same object, once per LateUpdate. The module list is gathered only in Start, so modules
 * added or enabled later are not processed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI.Windows;

namespace BRINOLIO.Gameplay.Modules.Input
{
	public class AdvancedEventSystem : EventSystem
	{
		protected override void Start()
		{
			base.Start();
			this.RefreshModules();
		}

		protected void LateUpdate()
		{
			this.ProcessInput();
		}

		private void ProcessInput()
		{
			for (int i = 0; i < this.inputModules.Count; i++)
			{
				this.inputModules[i].ProcessInput();
			}
		}

		private void RefreshModules()
		{
			base.GetComponents<AdvancedWindowSystemInputModule>(this.inputModules);
			// Iterates backwards so RemoveAt does not skip the next entry; destroyed and inactive
			// modules are dropped.
			for (int i = this.inputModules.Count - 1; i >= 0; i--)
			{
				if (!this.inputModules[i] || !this.inputModules[i].IsActive())
				{
					this.inputModules.RemoveAt(i);
				}
			}
		}

		private readonly List<AdvancedWindowSystemInputModule> inputModules = new List<AdvancedWindowSystemInputModule>();
	}
}
