// Stand-in for the UI.Windows window framework: written from the game's calls; not the framework's code.
// Lists: ListComponent (items made from its source, one per index), ListViewComponent,
// CarouselComponent, ToggleComponent, PopupComponent, and LinkerComponent (a linked component made
// once and kept).
using System;
using System.Collections.Generic;

namespace UnityEngine.UI.Windows.Components {

	public interface ICarouselItem {
		void OnSelect(int index, Action<int> callback);
	}

	public interface ICarouselItemAlpha {
		void SetCarouselAlpha(float value);
	}

	public interface ICarouselItemSelectable {
		void OnElementSelected(int index);
		void OnElementDeselected(int index);
	}

	public interface ICarouselItemCanvas {
		void SetSiblingIndex(int index);
	}

	public interface IListViewHandler {
		void OnItemBecomeVisible();
		void OnItemBecomeInvisible();
	}

	/// <summary>Makes a component of type T: a copy of the source when the source is a T, else a copy of T's prefab (Prefabs.cs) or a new object with T.</summary>
	internal static class ComponentMaker {

		public static T Make<T>(Component source, Transform parent) where T : class {
			WindowComponent result = null;
			if (source != null && source is T) {
				var copy = Object.Instantiate(source.gameObject);
				copy.SetActive(true);
				copy.transform.SetParent(parent, false);
				result = copy.GetComponent(source.GetType()) as WindowComponent;
			}
			if (result == null) {
				var type = typeof(T);
				if (type.IsInterface == true || type.IsAbstract == true || typeof(WindowComponent).IsAssignableFrom(type) == false) {
					if (source != null && source is WindowComponent) type = source.GetType();
					else type = typeof(WindowComponent);
					if (typeof(T).IsAssignableFrom(type) == false) return null;
				}
				result = WindowPrefabs.MakeComponent(type, parent);
			}
			return result as T;
		}

	}

	/// <summary>A list of items made from its source component: SetItems(count, onItem), AddItem, GetItem, ForEach, Clear, Count.</summary>
	public class ListComponent : WindowComponentNavigation {

		[Header("List Component")]
		public WindowComponent source;
		public ScrollRect scrollRect;
		public RectTransform root;
		public WindowComponent top;
		public WindowComponent bottom;
		public GameObject loading;
		public bool hideSource = true;
		public float rowHeight = 40f;

		[NonSerialized] public List<WindowComponent> list = new List<WindowComponent>();

		private void PrepareSource() {
			if (this.source != null && this.hideSource == true && this.source.transform.IsChildOf(this.transform) == true) {
				this.subComponents.Remove(this.source);
				if (this.source.gameObject.activeSelf == true) this.source.gameObject.SetActive(false);
			}
		}

		public override void OnInit() {
			base.OnInit();
			this.PrepareSource();
		}

		protected Transform GetItemsRoot() {
			if (this.root != null) return this.root;
			if (this.scrollRect != null && this.scrollRect.content != null) return this.scrollRect.content;
			return this.transform;
		}

		/// <summary>Makes one more item (a copy of the source) and returns it.</summary>
		public virtual T AddItem<T>() where T : class {
			this.PrepareSource();
			var item = ComponentMaker.Make<T>(this.source, this.GetItemsRoot());
			var component = item as WindowComponent;
			if (component == null) return null;
			this.list.Add(component);
			component.visibleSelf = true;
			this.RegisterSubComponent(component);
			return item;
		}

		public virtual T AddItem<T>(bool forced) where T : class { return this.AddItem<T>(); }

		public virtual WindowComponent AddItem() { return this.AddItem<WindowComponent>(); }

		/// <summary>Makes the list hold count items of type T (reusing those it has) and passes each with its index to onItem.</summary>
		public virtual void SetItems<T>(int count, Action<T, int> onItem) where T : class {
			this.PrepareSource();
			if (count < 0) count = 0;
			while (this.list.Count > count) this.RemoveAt(this.list.Count - 1);
			for (int i = 0; i < this.list.Count; ++i) {
				if ((this.list[i] is T) == false) {
					this.Clear();
					break;
				}
			}
			while (this.list.Count < count) {
				if (this.AddItem<T>() == null) break;
			}
			for (int i = 0; i < count && i < this.list.Count; ++i) {
				if (onItem != null) onItem.Invoke(this.list[i] as T, i);
			}
		}

		/// <summary>Makes the list hold count items of type T, with nothing set on them.</summary>
		public virtual void SetItems<T>(int count) where T : class { this.SetItems<T>(count, null); }

		public virtual void SetItems<T>(int count, Action<T, int> onItem, bool left) where T : class { this.SetItems<T>(count, onItem); }

		public virtual void SetItemsAsync<T>(int count, Action onComplete, Action<T, int> onItem) where T : class {
			this.SetItems<T>(count, onItem);
			if (onComplete != null) onComplete.Invoke();
		}

		public virtual void SetItemsAsync<T>(int count, Action<T, int> onItem, Action onComplete = null) where T : class {
			this.SetItemsAsync<T>(count, onComplete, onItem);
		}

		public virtual void ForEach<T>(Action<T, int> onItem) where T : class {
			var items = this.list.ToArray();
			for (int i = 0; i < items.Length; ++i) {
				if (items[i] is T t) onItem.Invoke(t, i);
			}
		}

		public virtual void ForEach<T>(Action<T> onItem) where T : class {
			this.ForEach<T>((item, index) => onItem(item));
		}

		public virtual T GetItem<T>(int index) where T : class {
			if (index < 0 || index >= this.list.Count) return null;
			return this.list[index] as T;
		}

		public virtual WindowComponent GetItem(int index) { return this.GetItem<WindowComponent>(index); }
		public virtual WindowComponent GetItem(int index, bool forced) { return this.GetItem<WindowComponent>(index); }

		public virtual List<WindowComponent> GetItems() { return this.list; }

		public virtual List<T> GetItems<T>() where T : class {
			var result = new List<T>();
			for (int i = 0; i < this.list.Count; ++i) if (this.list[i] is T t) result.Add(t);
			return result;
		}

		public virtual List<T> GetItems<T>(Func<T, bool> filter) where T : class {
			var result = new List<T>();
			for (int i = 0; i < this.list.Count; ++i) if (this.list[i] is T t && filter(t) == true) result.Add(t);
			return result;
		}

		public virtual float GetRowHeight(int row) { return this.rowHeight; }

		public virtual int GetIndexOf(WindowComponent item) { return this.list.IndexOf(item); }

		public virtual int Count() { return this.list.Count; }

		public virtual void RemoveItem(WindowComponent item) {
			var index = this.list.IndexOf(item);
			if (index >= 0) this.RemoveAt(index);
		}

		public virtual void RemoveAt(int index) {
			var item = this.list[index];
			this.list.RemoveAt(index);
			if (item == null) return;
			item.DoDeinit();
			this.UnregisterSubComponent(item);
			Object.Destroy(item.gameObject);
		}

		public virtual void Clear() {
			while (this.list.Count > 0) this.RemoveAt(this.list.Count - 1);
		}

		public virtual void Clear(bool waitNextFrame) { this.Clear(); }

		public virtual void BeginLoad() {
			if (this.loading != null) this.loading.SetActive(true);
		}

		public virtual void EndLoad() {
			if (this.loading != null) this.loading.SetActive(false);
		}


		public override void OnDeinit(Action callback) {
			this.list.Clear();
			base.OnDeinit(callback);
		}

	}

	/// <summary>A list shown as rows (a table view).</summary>
	public class ListViewComponent : ListComponent {

		public float scrollY;
		public int maxOutputCount = -1;

		public virtual float GetScrollYForRow(int row, bool bottom = false) {
			var y = 0f;
			for (int i = 0; i < row; ++i) y += this.GetRowHeight(i);
			if (bottom == true) y += this.GetRowHeight(row);
			return y;
		}

		public virtual void SetMaxOutputCount(int count) { this.maxOutputCount = count; }
		public virtual void SetMaxOutputCount(int count, bool refresh) { this.maxOutputCount = count; }

		/// <summary>Sets how many rows are shown, reloads the rows, then calls back.</summary>
		public virtual void SetMaxOutputCount(int count, Action onComplete) {
			this.maxOutputCount = count;
			this.ReloadData();
			if (onComplete != null) onComplete.Invoke();
		}

		public virtual void ReloadData() {
			for (int i = 0; i < this.list.Count; ++i) {
				if (this.list[i] is IListViewHandler handler) handler.OnItemBecomeVisible();
			}
		}

		public virtual void Refresh(bool immediately = false) { this.ReloadData(); }

		/// <summary>Adds an item (a copy of the source) and passes it with its index.</summary>
		public virtual void AddItem(Action<WindowComponent, int> onItem) {
			var item = this.AddItem<WindowComponent>();
			if (item != null && onItem != null) onItem.Invoke(item, this.list.Count - 1);
		}

		public virtual void LateUpdate() { }

	}

	/// <summary>A carousel: a list with a current item it moves to.</summary>
	public class CarouselComponent : ListViewComponent {

		public bool draggable = true;
		public bool scrollable = true;
		public bool interactable = true;
		public Action<int, WindowComponent> onItemSelected;

		[NonSerialized] private int currentIndex;
		[NonSerialized] private Action<int> callback;

		public virtual void MoveTo(int index) { this.MoveTo(index, false); }

		public virtual void MoveTo(int index, bool immediately) {
			if (this.list.Count == 0) { this.currentIndex = 0; return; }
			this.currentIndex = Mathf.Clamp(index, 0, this.list.Count - 1);
			if (this.onItemSelected != null) this.onItemSelected.Invoke(this.currentIndex, this.GetItem(this.currentIndex));
			if (this.callback != null) this.callback.Invoke(this.currentIndex);
		}

		public virtual int GetCurrentIndex() { return this.currentIndex; }

		public virtual T FindItem<T>() where T : class {
			for (int i = 0; i < this.list.Count; ++i) if (this.list[i] is T t) return t;
			return null;
		}

		public virtual void SetCallback(Action<int> callback) { this.callback = callback; }
		public virtual void ArrangeItems() { }
		public virtual void Reset() { this.currentIndex = 0; }
		public virtual void Reset(bool resetPosition) { this.currentIndex = 0; }
		public virtual void SetEnabled() { this.interactable = true; }
		public virtual void SetDisabled() { this.interactable = false; }

	}

	/// <summary>A toggle's item: a button with an on/off state.</summary>
	public class ToggleItemComponent : ButtonComponent {

		public bool isOn;
		[NonSerialized] private Action<ToggleItemComponent, bool> onChanged;

		public virtual void SetCallback(Action<ToggleItemComponent, bool> callback) { this.onChanged = callback; }

		public virtual void SetState(bool state, bool call = false) {
			var changed = this.isOn != state;
			this.isOn = state;
			if (call == true && changed == true && this.onChanged != null) this.onChanged.Invoke(this, state);
		}

		public bool GetState() { return this.isOn; }

		public override void OnClick() {
			base.OnClick();
			this.SetState(!this.isOn, true);
			var toggle = this.parentElement as ToggleComponent;
			if (toggle != null) toggle.OnItemChanged(this);
		}

		/// <summary>The button's listing and its state, as its checkmark shows it.</summary>
		public override string ToString() { return base.ToString() + (this.isOn == true ? " (on)" : " (off)"); }

	}

	/// <summary>A group of toggles: AddItem(state), Select(index, state), a callback with the new state.</summary>
	public class ToggleComponent : ListComponent {

		[NonSerialized] private Action<bool> callback;
		[NonSerialized] private Action<int, bool> callbackIndex;

		public new virtual T AddItem<T>(bool state) where T : class {
			var item = base.AddItem<T>();
			if (item is ToggleItemComponent toggle) toggle.isOn = state;
			return item;
		}

		public virtual void SetCallback(Action<bool> callback) { this.callback = callback; }
		public virtual void SetCallback(Action<int, bool> callback) { this.callbackIndex = callback; }

		public virtual void Select(int index, bool state) {
			var item = this.GetItem<ToggleItemComponent>(index);
			if (item != null) item.SetState(state, false);
		}

		public bool IsSelected(int index) {
			var item = this.GetItem<ToggleItemComponent>(index);
			return item != null && item.isOn == true;
		}

		internal void OnItemChanged(ToggleItemComponent item) {
			if (this.callback != null) this.callback.Invoke(item.isOn);
			if (this.callbackIndex != null) this.callbackIndex.Invoke(this.GetIndexOf(item), item.isOn);
		}

	}

	/// <summary>A drop-down: items from SetItems, one selected, a callback on change.</summary>
	public class PopupComponent : ListComponent {

		[NonSerialized] private int selectedIndex = -1;
		[NonSerialized] private Action callback;
		[NonSerialized] private Action<int> callbackIndex;

		public override void SetItems<T>(int count, Action<T, int> onItem) {
			base.SetItems<T>(count, (item, index) => {
				if (onItem != null) onItem.Invoke(item, index);
				if (item is ButtonComponent button) {
					var i = index;
					button.SetCallback(() => this.Select(i, true));
				}
			});
		}

		public virtual void SetCallback(Action callback) { this.callback = callback; }
		public virtual void SetCallback(Action<int> callback) { this.callbackIndex = callback; }

		public virtual void Select(int index, bool call) {
			this.selectedIndex = index;
			if (call == true) {
				if (this.callback != null) this.callback.Invoke();
				if (this.callbackIndex != null) this.callbackIndex.Invoke(index);
			}
		}

		public virtual int GetSelectedIndex() { return this.selectedIndex; }

	}

	/// <summary>A link to one component made once (from its source or resource) and kept: Get&lt;T&gt;() gives it.</summary>
	public class LinkerComponent : WindowComponentNavigation {

		[Header("Linker Component")]
		public ResourceAuto prefabResource = new ResourceAuto();
		[NonSerialized] public WindowComponent prefabNoResource;

		[NonSerialized] private WindowComponent instance;

		public int Count { get { return this.instance != null ? 1 : 0; } }

		public virtual T Get<T>() where T : class {
			if (this.instance == null) this.Load<T>();
			return this.instance as T;
		}

		public virtual T Get<T>(ref T component) where T : class { component = this.Get<T>(); return component; }

		public virtual void GetAsync<T>(Action<T> onLoaded) where T : class {
			var result = this.Get<T>();
			if (onLoaded != null) onLoaded.Invoke(result);
		}

		public virtual void Load() { this.Load<WindowComponent>(); }

		private void Load<T>() where T : class {
			Component source = this.prefabNoResource;
			if (source == null && this.prefabResource != null && this.prefabResource.IsValid() == true) {
				var go = this.prefabResource.Load<GameObject>();
				if (go != null) source = go.GetComponent<WindowComponent>();
				if (source == null) source = this.prefabResource.Load<WindowComponent>();
			}
			var made = ComponentMaker.Make<T>(source, this.transform) as WindowComponent;
			if (made == null) return;
			this.instance = made;
			made.visibleSelf = true;
			this.RegisterSubComponent(made);
		}

		public override void Unload() {
			if (this.instance == null) return;
			var item = this.instance;
			this.instance = null;
			item.DoDeinit();
			this.UnregisterSubComponent(item);
			Object.Destroy(item.gameObject);
		}

		public WindowComponent GetInstance() { return this.instance; }

	}

	public static class LinkerComponentExtensions {

		/// <summary>Get with an out argument (C# allows only one of ref/out as an instance overload).</summary>
		public static T Get<T>(this LinkerComponent linker, out T component) where T : class {
			component = linker.Get<T>();
			return component;
		}

	}

	public class LinkerComponentProxy : LinkerComponent {
		public WindowComponent component { get { return this.Get<WindowComponent>(); } }
	}

}
