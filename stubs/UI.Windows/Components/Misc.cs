// Stand-in for the UI.Windows window framework: written from the game's calls; not the framework's code.
// ProgressComponent, InputFieldComponent, DecoratorComponent, BackgroundCloseable, CanvasLinker,
// CanvasUpdater and the component events.
using System;
using System.Collections.Generic;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace UnityEngine.UI.Windows.Components {

	/// <summary>A list of callbacks.</summary>
	public class ComponentEvent {

		private readonly List<Action> listeners = new List<Action>();

		public virtual void AddListener(Action callback) { if (callback != null) this.listeners.Add(callback); }
		public virtual void RemoveListener(Action callback) { this.listeners.Remove(callback); }
		public virtual void RemoveAllListeners() { this.listeners.Clear(); }
		public int Count() { return this.listeners.Count; }

		public virtual void Invoke() {
			var arr = this.listeners.ToArray();
			for (int i = 0; i < arr.Length; ++i) arr[i].Invoke();
		}

	}

	/// <summary>A list of callbacks taking a value.</summary>
	public class ComponentEvent<T> {

		private readonly List<Action<T>> listeners = new List<Action<T>>();

		public virtual void AddListener(Action<T> callback) { if (callback != null) this.listeners.Add(callback); }
		public virtual void RemoveListener(Action<T> callback) { this.listeners.Remove(callback); }
		public virtual void RemoveAllListeners() { this.listeners.Clear(); }
		public int Count() { return this.listeners.Count; }

		public virtual void Invoke(T value) {
			var arr = this.listeners.ToArray();
			for (int i = 0; i < arr.Length; ++i) arr[i].Invoke(value);
		}

	}

	/// <summary>A list of callbacks taking four values.</summary>
	public class ComponentEvent<T0, T1, T2, T3> {

		private readonly List<Action<T0, T1, T2, T3>> listeners = new List<Action<T0, T1, T2, T3>>();

		public virtual void AddListener(Action<T0, T1, T2, T3> callback) { if (callback != null) this.listeners.Add(callback); }
		public virtual void RemoveListener(Action<T0, T1, T2, T3> callback) { this.listeners.Remove(callback); }
		public virtual void RemoveAllListeners() { this.listeners.Clear(); }

		public virtual void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3) {
			var arr = this.listeners.ToArray();
			for (int i = 0; i < arr.Length; ++i) arr[i].Invoke(arg0, arg1, arg2, arg3);
		}

	}

	/// <summary>
	/// A progress bar: SetValue takes the normalized value (0..1, as every caller passes it); SetStep(min, max)
	/// gives the range of the value handed to the callbacks (min + normalized * (max - min)).
	/// </summary>
	public class ProgressComponent : WindowComponent {

		[Header("Progress Component")]
		public Slider bar;
		public float duration = 0.5f;
		public bool continious;
		public float continiousWidth = 0.2f;
		public float minNormalizedValue = 0f;

		[NonSerialized] private float value;
		[NonSerialized] private float minValue = 0f;
		[NonSerialized] private float maxValue = 1f;
		[NonSerialized] private int progressMax;
		[NonSerialized] private int progressCurrent;
		[NonSerialized] private Func<float> valueGetter;
		[NonSerialized] private Action<float> callback;
		[NonSerialized] private Action<ProgressComponent, float> callbackWithComponent;
		[NonSerialized] private Color color = Color.white;
		[NonSerialized] private float continiousDirection = 1f;

		public virtual void SetValue(float value, bool immediately = false, Action callback = null) {
			this.valueGetter = null;
			this.SetValueInternal(value);
			if (callback != null) callback.Invoke();
		}

		/// <summary>The value is read from the getter every frame (no animation in the stand-in: animated changes nothing).</summary>
		public virtual void SetValue(Func<float> valueGetter, bool animated = true) {
			this.valueGetter = valueGetter;
			if (valueGetter != null) this.SetValueInternal(valueGetter());
		}

		private void SetValueInternal(float value) {
			if (this.continious == true && value != this.value) this.continiousDirection = value >= this.value ? 1f : -1f;
			this.value = value;
			var normalized = this.GetValueNormalized();
			if (this.bar != null) this.bar.value = normalized;
			var stepped = this.minValue + normalized * (this.maxValue - this.minValue);
			if (this.callback != null) this.callback.Invoke(stepped);
			if (this.callbackWithComponent != null) this.callbackWithComponent.Invoke(this, stepped);
		}

		public virtual float GetValue() { return this.value; }

		public virtual float GetValueNormalized() {
			return Mathf.Max(Mathf.Clamp01(this.value), this.minNormalizedValue);
		}

		public virtual void SetStep(float minValue, float maxValue, bool immediately = false) {
			this.minValue = minValue;
			this.maxValue = maxValue;
		}

		public virtual void SetCallback(Action<float> callback) { this.callback = callback; }
		public virtual void SetCallback(Action<ProgressComponent, float> callback) { this.callbackWithComponent = callback; }

		public virtual void AddMaxProgress(int count) {
			this.progressMax += count;
			this.UpdateProgressValue();
		}

		public virtual void AddProgress() {
			++this.progressCurrent;
			this.UpdateProgressValue();
		}

		private void UpdateProgressValue() {
			var v = this.progressMax <= 0 ? 0f : Mathf.Clamp01(this.progressCurrent / (float)this.progressMax);
			this.SetValue(v);
		}

		public virtual void ResetProgressValues() {
			this.progressMax = 0;
			this.progressCurrent = 0;
		}

		public virtual float GetContiniousDirection() { return this.continiousDirection; }

		public virtual void SetColor(Color color) { this.color = color; }
		public virtual Color GetColor() { return this.color; }

		public virtual void LateUpdate() {
			if (this.valueGetter != null) this.SetValueInternal(this.valueGetter());
		}

		public override string ToString() {
			return string.Format("{0} {1:0.##}", this.GetType().Name, this.GetValueNormalized());
		}

	}

	public class ProgressWithParticlesComponent : ProgressComponent {
		public ParticleSystem particles;
		public virtual void SetValue(float value, bool immediately, Action callback, bool playParticles) { this.SetValue(value, immediately, callback); }
	}

	/// <summary>
	/// A text input: the text, its callbacks (change, edit end), its focus. Type/Submit are the player's
	/// typing; while focused, its InputField takes the keyboard's input (Backspace deletes a character).
	/// </summary>
	public class InputFieldComponent : ButtonComponent {

		[Header("Input Field Component")]
		public InputField inputField;

		[NonSerialized] private string inputText = string.Empty;
		[NonSerialized] private string placeholder = string.Empty;
		[NonSerialized] private bool focused;
		[NonSerialized] private int caretPosition;
		[NonSerialized] private Action<string> onChange;
		[NonSerialized] private Action<string> onEditEnd;
		[NonSerialized] private Action<bool> onFocusChanged;

		public override void SetText(string text) {
			this.inputText = text ?? string.Empty;
			this.caretPosition = this.inputText.Length;
			if (this.inputField != null) this.inputField.text = this.inputText;
		}

		public override void SetText(LocalizationKey key, params object[] parameters) { this.SetText(LocalizationSystem.Get(key, parameters)); }

		public override string GetText() { return this.inputText; }

		public virtual void SetPlaceholderText(string text) { this.placeholder = text ?? string.Empty; }
		public virtual void SetPlaceholderText(LocalizationKey key) { this.placeholder = LocalizationSystem.Get(key); }

		public virtual void SetCallbacks(Action<string> onChange, Action<string> onEditEnd) {
			this.onChange = onChange;
			this.onEditEnd = onEditEnd;
		}

		public virtual void SetOnChangeCallback(Action<string> onChange) { this.onChange = onChange; }
		public virtual void SetOnEditEndCallback(Action<string> onEditEnd) { this.onEditEnd = onEditEnd; }
		public virtual void SetOnFocusChangedCallback(Action<bool> onFocusChanged) { this.onFocusChanged = onFocusChanged; }

		public override void OnInit() {
			base.OnInit();
			if (this.inputField != null) this.inputField.onValueChanged.AddListener(this.OnInputFieldChanged);
		}

		/// <summary>What the focused InputField took from the keyboard becomes the text (the change callback runs).</summary>
		private void OnInputFieldChanged(string text) {
			if (text == this.inputText) return;
			this.inputText = text;
			this.caretPosition = this.inputField.caretPosition;
			if (this.onChange != null) this.onChange.Invoke(this.inputText);
		}

		public virtual bool HasFocus() { return this.focused; }

		public virtual void SetFocus() { this.SetFocus(true); }

		public virtual void SetFocus(bool state) {
			if (this.focused == state) return;
			this.focused = state;
			if (this.inputField != null) {
				if (state == true) this.inputField.ActivateInputField();
				else this.inputField.DeactivateInputField();
			}
			if (this.onFocusChanged != null) this.onFocusChanged.Invoke(state);
		}

		public virtual void MoveCaretToEnd(bool selectAll = false) { this.caretPosition = this.inputText.Length; }
		public virtual void SetCaretPosition(int position) { this.caretPosition = Mathf.Clamp(position, 0, this.inputText.Length); }

		/// <summary>The player's typing: focuses the field, sets its text and runs the change callback (when the field is interactable).</summary>
		public virtual bool Type(string text) {
			if (this.IsInteractable() == false) return false;
			this.SetFocus(true);
			this.SetText(text);
			if (this.onChange != null) this.onChange.Invoke(this.inputText);
			return true;
		}

		/// <summary>The player's Enter: runs the edit-end callback with the text.</summary>
		public virtual bool Submit() {
			if (this.IsInteractable() == false) return false;
			if (this.onEditEnd != null) this.onEditEnd.Invoke(this.inputText);
			return true;
		}

		public override string ToString() {
			return string.Format("{0} [{1}]{2}", this.GetType().Name, this.inputText, this.IsInteractable() == true ? string.Empty : " (disabled)");
		}

	}

	/// <summary>A decoration (a border, a frame) shown or hidden with the window.</summary>
	public class DecoratorComponent : WindowComponent { }

	/// <summary>A window module that hides the window when its background is clicked (nothing clicks a background here: it is enabled and disabled only).</summary>
	public class BackgroundCloseable : WindowModule { }

	/// <summary>Marks a parameters field with the flag bit that tells it was changed.</summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public class ParamFlagAttribute : Attribute {
		public long flag;
		public ParamFlagAttribute(long flag) { this.flag = flag; }
	}

	/// <summary>A HUD element kept over a target: its position follows the target seen by one camera, drawn by another.</summary>
	public class HUDItem : MonoBehaviour {

		[NonSerialized] private Transform target;
		[NonSerialized] private Camera fromCamera;
		[NonSerialized] private Camera toCamera;
		public Vector3 offset;

		public virtual void InitHUD(Transform target, Camera fromCamera, Camera toCamera, Vector3 offset) {
			this.target = target;
			this.fromCamera = fromCamera;
			this.toCamera = toCamera;
			this.offset = offset;
			this.UpdatePosition();
		}

		public virtual void Reset() {
			this.target = null;
			this.fromCamera = null;
			this.toCamera = null;
		}

		public virtual void LateUpdate() { this.UpdatePosition(); }

		public virtual void Reposition() { this.UpdatePosition(); }

		private void UpdatePosition() {
			if (this.target == null) return;
			var position = this.target.position + this.offset;
			if (this.fromCamera != null && this.toCamera != null && this.fromCamera != this.toCamera) {
				var screen = this.fromCamera.WorldToScreenPoint(position);
				position = this.toCamera.ScreenToWorldPoint(screen);
			}
			this.transform.position = position;
		}

	}

	/// <summary>A mask of a raw image: the rect it leaves open.</summary>
	public class RawImageMask : MonoBehaviour {
		public Rect rect;
	}

	public static class CanvasUpdater {
		public static void ForceUpdate(Canvas canvas = null) { }
	}

}

namespace UnityEngine.UI.Windows {

	/// <summary>Keeps a canvas' sorting order relative to the window's.</summary>
	public class CanvasLinker : MonoBehaviour {

		public Canvas canvas;
		public int orderDelta;

		public virtual void Init() { this.UpdateOrderDelta(); }

		public virtual void UpdateOrderDelta() {
			if (this.canvas == null) return;
			var window = this.GetComponentInParent<WindowBase>();
			var depth = window != null ? window.preferences.depth : 0;
			this.canvas.sortingOrder = depth + this.orderDelta;
		}

	}

}
