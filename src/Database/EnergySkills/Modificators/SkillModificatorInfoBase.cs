/*
 * Base component for skill modifier settings, holding any number of visual effect sets that each
 * load up to three effect views. OnLoad loads the sets one after another, and each set loads its
 * range, per-object and HUD resources in sequence, keeping one hidden instance per resource.
 * OnLoadLate then releases the resource references, while the instances remain until OnUnload
 * destroys them. Subclasses supply Create, which builds the runtime modificator.
 */
using System;
using BRINOLIO.Database.Skills;
using BRINOLIO.Gameplay;
using static BRINOLIO.Gameplay.Modules.PlayersModule;
using UnityEngine;
using UnityEngine.Extensions;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Extensions;

namespace BRINOLIO.Database.EnergySkills.Modificators
{
	[Serializable]
	public abstract class SkillModificatorInfoBase : MonoBehaviour, ISkillModificatorInfo
	{
		[Header("Visual Effects")]
		public VisualEffects[] visualEffects;

		/// <summary>
		/// Not saved with the component; each instance starts at -1.
		/// </summary>
		[NonSerialized]
		public float additionalActivationDelay = -1f;

		public abstract ModificatorBase Create();

		[Serializable]
		public class VisualEffects : ILoadableObject, ILoadableResource, IResourceReference
		{
			public PlayersFilter visibleFilter;
			[ResourceParameters(ResourceAuto.ControlType.None)]
			public ResourceAuto rangeEffectResource;
			[ResourceParameters(ResourceAuto.ControlType.None)]
			public ResourceAuto everyObjectEffectResource;
			[ResourceParameters(ResourceAuto.ControlType.None)]
			public ResourceAuto hudEffectResource;

			[NonSerialized]
			private SkillVisualEffect rangeEffectView;
			[NonSerialized]
			private SkillVisualEffect everyObjectEffectView;
			[NonSerialized]
			private SkillVisualEffect hudEffectView;
			/// <summary>
			/// Resource whose load is in progress; it is set before LoadRefCounter and cleared in
			/// both callbacks, so GetResource is non-null only during a load.
			/// </summary>
			[NonSerialized]
			private ResourceAuto tempResource;

			[Header("Activation delay")]
			public float useDelay;

			public SkillVisualEffect GetRangeEffectView()
			{
				return rangeEffectView;
			}

			public SkillVisualEffect GetEveryObjectEffectView()
			{
				return everyObjectEffectView;
			}

			public SkillVisualEffect GetHudEffectView()
			{
				return hudEffectView;
			}

			public ResourceBase GetResource()
			{
				return tempResource;
			}

			public void OnLoad(Action callback)
			{
				// Position of the current resource in the array: 1 is range, 2 every-object and 3
				// HUD. The success callback uses it to pick the view.
				int ind = 0;
				ResourceAuto[] collection = new ResourceAuto[3] { rangeEffectResource, everyObjectEffectResource, hudEffectResource };
				ME.Utilities.CallInSequence(callback, true, delegate (ResourceAuto item, Action c) {
					tempResource = item;
					++ind;
					this.LoadRefCounter(delegate (SkillVisualEffect asset) {
						switch (ind)
						{
							case 1:
								// An existing view is kept, so a repeated load doesn't instantiate
								// another copy.
								if (rangeEffectView == null)
								{
									rangeEffectView = asset.Instantiate();
									rangeEffectView.gameObject.SetActive(false);
								}
								break;
							case 2:
								if (everyObjectEffectView == null)
								{
									everyObjectEffectView = asset.Instantiate();
									everyObjectEffectView.gameObject.SetActive(false);
								}
								break;
							case 3:
								if (hudEffectView == null)
								{
									hudEffectView = asset.Instantiate();
									hudEffectView.gameObject.SetActive(false);
								}
								break;
						}
						tempResource = null;
						if (c != null)
							c();
					}, delegate {
						// A failed load leaves that view null and moves on to the next resource.
						tempResource = null;
						if (c != null)
							c();
					}, true);
				}, collection);
			}

			public void OnLoadLate()
			{
				WindowSystemResources.Unload(this, rangeEffectResource, false);
				WindowSystemResources.Unload(this, everyObjectEffectResource, false);
				WindowSystemResources.Unload(this, hudEffectResource, false);
			}

			/// <summary>
			/// Only the range view has its pool cleared, since that is the view
			/// PrepareRangeEffectPool fills.
			/// </summary>
			public void OnUnload()
			{
				{

					var t = GetRangeEffectView();
					if (t != null)
						t.ClearPool();
					rangeEffectView.Destroy();
					rangeEffectView = null;
				}

				{

					everyObjectEffectView.Destroy();
					everyObjectEffectView = null;
				}

				{

					hudEffectView.Destroy();
					hudEffectView = null;
				}
			}

			public void Validate()
			{
			}
		}

		/// <summary>
		/// Builds a pool of one instance for each loaded range effect under the current battle
		/// window's transform. Sets whose range view failed to load are skipped.
		/// </summary>
		public void PrepareRangeEffectPool()
		{
			var parent = Battle.current.GetRoot().GetWindow().transform;
			for (int i = 0; i < visualEffects.Length; i++)
			{
				var visualEffect = visualEffects[i];
				var rangeEffectView = visualEffect.GetRangeEffectView();
				if(rangeEffectView == null) continue;
				rangeEffectView.CreatePool(1, parent);
			}
		}

		public virtual void OnLoad(Action callback)
		{
			// The callback fires once every set has finished its own load sequence.
			ME.Utilities.CallInSequence(callback, visualEffects, (visualEffect, c) => visualEffect.OnLoad(c), false);
		}

		public virtual void OnLoadLate()
		{
			for(var i = 0; i < visualEffects.Length; i++)
				visualEffects[i].OnLoadLate();
		}

		/// <summary>
		/// Destroys every set's views; a later OnLoad instantiates them again.
		/// </summary>
		public virtual void OnUnload()
		{
			for(var i = 0; i < visualEffects.Length; i++)
				visualEffects[i].OnUnload();
		}
	}
}
