/*
 * Lays out heroes in a fixed set of slots, with an optional leading All or Random slot, a race
 * filter and a single selection. Init cleans the hero list, picks the prefab for each slot and
 * calls UpdateList. UpdateList walks slots and heroes together, skips heroes that fail the filter,
 * and loads each slot. Selection goes through OnClick, which updates every slot's button and
 * invokes the callback only when the chosen hero changes. LockHeroes marks heroes that are already
 * in use and hides their slots. Nothing is loaded before Init has run.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;
using System.Linq;
using BRINOLIO.Database;
using System.Collections.Generic;
using BRINOLIO.Managers;
using Race = BRINOLIO.Database.RaceInfo.Race;

namespace BRINOLIO.UI.Menu.Components
{
	public class HeroesGridComponent : WindowComponent
	{
		/// <summary>
		/// Read as bit flags through HasFlag. ShowAll and ShowRandom each add the leading special
		/// slot, and ShowAll wins the prefab choice if both are set.
		/// </summary>
		public enum GenerateType : byte
		{
			None = 0,
			ShowAll = 0x01,
			ShowRandom = 0x02,
			WithoutLocks = 0x04,
		}

		[Serializable]
		public class Slot
		{
			public LinkerComponent linker;
			private HeroComponent button;
			private HeroInfo heroInfo;

			private Action<HeroInfo> callback;

			private bool locked;

			public void Init(HeroComponent source)
			{
				this.linker.prefabNoResource = source;
			}

			public HeroInfo GetInfo()
			{
				return this.heroInfo;
			}

			public ButtonComponent GetButton()
			{
				return this.button;
			}

			public void OnClick(HeroInfo heroInfo)
			{
				this.linker.Get(out this.button);
				if (this.button != null)
				{
					// The button stays enabled only when this slot's hero and the clicked hero
					// both exist and differ. So the clicked hero's button becomes disabled, and
					// after a null click every button does.
					button.SetEnabledState(this.heroInfo != null && heroInfo != null && this.heroInfo.clientId != heroInfo.clientId);
					button.OnSelect();
				}
			}

			public void Load(int index, HeroInfo heroInfo, Action<HeroInfo> callback, GenerateType generateType)
			{
				this.callback = callback;
				this.heroInfo = heroInfo;

				this.linker.Get(out this.button);

				if (this.button != null)
				{
					// With ShowAll or ShowRandom, slot 0 holds a null hero but still gets a
					// button, which then reports null as the choice.
					if (this.heroInfo != null || (index == 0 && (generateType.HasFlag(GenerateType.ShowAll) == true || generateType.HasFlag(GenerateType.ShowRandom) == true)))
					{
						this.button.SetCallback(delegate {
							if (this.callback != null) this.callback.Invoke(this.heroInfo);
						});

						this.button.SetInfo(this.heroInfo, generateType);
						this.button.Show();
					} else
					{
						this.button.Hide();
					}

					// An empty slot stays visible only if its prefab is marked specialButton.
					if (this.heroInfo == null && button.specialButton == false)
					{
						this.linker.Hide();
					} else
					{
						this.linker.Show();
					}
				}
			}

			public bool IsLocked()
			{
				return this.locked;
			}

			/// <summary>
			/// Relies on button having been fetched earlier by Load or OnClick. A hero counts as in
			/// use when an item's info is the same reference as this slot's hero.
			/// </summary>
			public void Lock(HeroesManager.HeroItem[] items)
			{
				this.locked = false;

				this.button.Unlock();

				foreach (HeroesManager.HeroItem active in items)
				{
					if (active.info == this.heroInfo)
					{
						this.button.Lock();
						this.locked = true;
						break;
					}
				}

				if (this.heroInfo == null || this.locked == true)
				{
					this.linker.Hide();
				} else
				{
					this.linker.Show();
				}
			}

		}

		[Header("Heroes Grid Component")]
		public GridLayoutGroup gridGroup;
		public HeroComponent allSource;
		public HeroComponent randomSource;
		public HeroComponent source;
		public Slot[] slots;
		public ButtonComponent background;

		private HeroesManager.HeroItem[] items;
		private Action<HeroInfo> callback;
		private HeroInfo selected;
		private GenerateType generateType;
		private Race mask;
		private bool inited;

		public void Init(HeroesManager.HeroItem[] items, Action<HeroInfo> callback, GenerateType generateType = GenerateType.None)
		{
			{
				List<HeroesManager.HeroItem> list = items.ToList();
				// Heroes with a negative clientId are dropped before anything else.
				list.RemoveAll(x => x.info.clientId < 0);
				items = list.ToArray();
			}

			this.generateType = generateType;
			this.callback = callback;

			if (this.generateType.HasFlag(GenerateType.ShowAll) == true || this.generateType.HasFlag(GenerateType.ShowRandom) == true)
			{
				List<HeroesManager.HeroItem> list = items.ToList();
				// A null entry at index 0 lines up with the special slot, so slot i keeps reading
				// item i until a filter skips one.
				list.Insert(0, null);
				this.items = list.ToArray();
			}
			else
			{
				this.items = items;
			}
			for (int i = 0; i < this.slots.Length; ++i)
			{
				var source = this.source;
				if (i == 0)
				{
					if (this.generateType.HasFlag(GenerateType.ShowAll) == true) source = this.allSource;
					else if (this.generateType.HasFlag(GenerateType.ShowRandom) == true) source = this.randomSource;
				}
				this.slots[i].Init(source);
			}
			this.inited = true;
			this.UpdateList();
		}

		public void SetColumnsCount(int count)
		{
			this.gridGroup.constraintCount = count;
		}

		public void LockHeroes(HeroesManager.HeroItem[] items)
		{
			for (int i = 0; i < this.slots.Length; ++i)
			{
				this.slots[i].Lock(items);
			}
		}

		/// <summary>
		/// With no slots at all, this returns true.
		/// </summary>
		public bool IsAllLocked()
		{
			for (int i = 0; i < this.slots.Length; ++i)
			{
				if (this.slots[i].IsLocked() == false)
				{
					return false;
				}
			}
			return true;
		}

		public Slot GetSelectedSlot()
		{
			return this.slots.FirstOrDefault(x => x.GetInfo() == this.GetSelected());
		}

		public HeroInfo GetSelected()
		{
			return this.selected;
		}

		public void OnClick(HeroInfo heroInfo)
		{
			this.OnClick(heroInfo, false);
		}

		public void OnClick(HeroInfo heroInfo, bool forced)
		{
			// Итоговый статус для "выбрано".
			bool state = (this.selected != null && (heroInfo == null || this.selected.clientId != heroInfo.clientId)) || (this.selected == null && heroInfo != null) || forced == true;

			// Сохраняем выбранного
			this.selected = heroInfo;

			// При нажатии на "Случайного героя" отмечать все кнопки.
			// При нажатии на любого другого героя, снимать состояние выбранности со всех, и отмечать его.
			for (int i = 0; i < this.slots.Length; ++i) this.slots[i].OnClick(heroInfo);

			// Если выбор идет на другого героя, отправить уведомление.
			if (state == true)
			{
				if (this.callback != null) this.callback.Invoke(heroInfo);
			}
		}

		public override void OnShowBegin()
		{
			base.OnShowBegin();

			this.ApplyFilter(Race.None);
			if (this.background != null)
			{
				this.background.Hide();
			}
		}

		public override void OnShowEnd()
		{
			base.OnShowEnd();

			this.ApplyFilter(Race.None);
			if (this.background != null)
			{
				this.background.Hide();
			}
		}

		public void SetBackgroundCallback(Action callback)
		{
			if (this.background != null)
			{
				if (callback != null)
				{
					this.background.SetCallback(() => {
						callback();
					});
				}

				this.background.ShowHide(callback != null);
			}
		}

		public void UpdateList()
		{
			if (this.inited == false) return;

			var s = 0;
			for (var i = 0; i < this.slots.Length; ++i)
			{
				var slot = this.slots[i];
				// s indexes items and i indexes slots; a filtered hero advances s but not i. For
				// example, heroes [A, B, C] where only B fails give A in slot 0 and C in slot 1,
				// and slots past the last hero load null.
				var itemInfo = (s >= this.items.Length ? null : this.items[s] == null ? null : this.items[s].info);
				// A mask of zero or below means no filter. Otherwise a hero stays only if every
				// bit of its race type is also in the mask.
				if (itemInfo != null && this.mask > 0 && (this.mask & itemInfo.race.raceType) != itemInfo.race.raceType)
				{
					itemInfo = null;

					--i; ++s;
				} else
				{
					slot.Load(i, itemInfo, this.OnClick, this.generateType);
					++s;
				}
			}

			// Re-applies the current selection to the freshly loaded buttons; because the hero is
			// unchanged, the callback does not fire.
			this.OnClick(this.selected);
		}

		public void ApplyFilter(Race mask)
		{
			this.mask = mask;
			this.UpdateList();
		}
	}
}
