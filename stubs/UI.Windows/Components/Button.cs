// Stand-in for the UI.Windows window framework: written from the game's calls; not the framework's code.
// Buttons: ButtonComponent (callbacks, interactable state, text and image of the button, a Click()
// a player program can make), ButtonWithTipComponent, CheckboxButtonComponent, their parameters.
using System;
using System.Collections.Generic;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace UnityEngine.UI.Windows.Components {

	public enum ColorState : byte { Normal = 0, Highlighted, Pressed, Disabled }

	public interface IComponent { }
	public interface IComponentParameters { }

	public interface IButtonComponent : IComponent {
		IButtonComponent SetCallback(Action callback);
		IButtonComponent SetCallback(Action<ButtonComponent> callback);
		void SetText(string text);
		void SetText(LocalizationKey key, params object[] parameters);
		IInteractableComponent SetEnabledState(bool state);
		bool IsInteractable();
	}

	public class WindowComponentParametersBase : MonoBehaviour, IComponentParameters {
		/// <summary>Nothing marks a parameter unchanged: each counts as changed.</summary>
		public virtual bool IsChanged(long flag) { return true; }
	}

	public class ButtonComponentParameters : WindowComponentParametersBase {
		public virtual void Setup(IButtonComponent component) { }
	}

	public class TextComponentParameters : WindowComponentParametersBase { }

	/// <summary>
	/// A button: click callbacks, hover callbacks, an interactable state, and a caption and image of
	/// its own. Click() is the player's click: it runs the callbacks only when the button is
	/// interactable and visible.
	/// </summary>
	/// <summary>
	/// Holds the click callback that takes the button. It is declared a level below ButtonComponent so
	/// that a parameterless anonymous method given to SetCallback takes ButtonComponent's Action form.
	/// </summary>
	public class ButtonComponentBase : WindowComponentNavigation {

		[NonSerialized] protected internal readonly List<Action<ButtonComponent>> callbacksButton = new List<Action<ButtonComponent>>();

		public virtual IButtonComponent SetCallback(Action<ButtonComponent> callback) {
			var self = this as ButtonComponent;
			if (self != null) self.RemoveAllCallbacks();
			if (callback != null) this.callbacksButton.Add(callback);
			return self;
		}

	}

	public class ButtonComponent : ButtonComponentBase, IInteractableComponent, IButtonComponent, IImageComponent, ITextComponent {

		[Header("Button Component")]
		public Button button;
		/// <summary>The button's picture (the image a prefab's button shows its sprite with).</summary>
		[SerializeField] private Image imageSource;
		[NonSerialized] public ButtonComponentParameters parameters;
		public bool hoverIsActive = true;
		public bool hoverCursorDefaultOnInactive = false;
		/// <summary>The caption its prefab gives the button (its label's text), shown until code sets another.</summary>
		public LocalizationKey keyCaption;

		[NonSerialized] private readonly List<Action> callbacks = new List<Action>();
		[NonSerialized] private readonly List<Action<bool>> callbacksHover = new List<Action<bool>>();
		[NonSerialized] private readonly List<Action> callbacksEnter = new List<Action>();
		[NonSerialized] private bool interactable = true;
		[NonSerialized] private bool hovered;
		[NonSerialized] internal readonly TextValue captionValue = new TextValue();
		[NonSerialized] internal readonly ImageValue imageValue = new ImageValue();
		[NonSerialized] private readonly Dictionary<ColorState, Color> stateColors = new Dictionary<ColorState, Color>();

		public int Count { get { return this.callbacks.Count + this.callbacksButton.Count; } }

		#region Callbacks
		public virtual IButtonComponent SetCallback(Action callback) {
			this.RemoveAllCallbacks();
			if (callback != null) this.callbacks.Add(callback);
			return this;
		}

		public virtual void AddCallback(Action callback) { if (callback != null) this.callbacks.Add(callback); }
		public virtual void AddCallback(Action<ButtonComponent> callback) { if (callback != null) this.callbacksButton.Add(callback); }
		public virtual void RemoveCallback(Action callback) { this.callbacks.Remove(callback); }
		public virtual void RemoveCallback(Action<ButtonComponent> callback) { this.callbacksButton.Remove(callback); }

		public virtual void RemoveAllCallbacks() {
			this.callbacks.Clear();
			this.callbacksButton.Clear();
		}

		public virtual void SetCallbackHover(Action<bool> callback) {
			this.callbacksHover.Clear();
			if (callback != null) this.callbacksHover.Add(callback);
		}


		public virtual void NavigationAddCallbackEnter(Action callback) { if (callback != null) this.callbacksEnter.Add(callback); }

		public bool HasCallbacks() { return this.Count > 0; }
		#endregion

		#region Click and hover
		/// <summary>The player's click: runs the callbacks when the button is interactable and visible; false when it was not.</summary>
		public virtual void Click() { this.TryClick(); }

		public bool TryClick() {
			if (this.TakesClicks() == false || this.IsVisible() == false) return false;
			if (WindowSystemInput.IsClickAllowed(this) == false) return false;
			this.OnClick();
			WindowSystemInput.OnElementClicked(this);
			return true;
		}

		/// <summary>Runs the click callbacks (the button's onClick): first its Button's onClick listeners (a prefab's persistent ones), as the Button calls them.</summary>
		public virtual void OnClick() {
			this.sfxOnClick.Play();
			if (this.button != null) this.button.onClick.Invoke();
			var list = this.callbacks.ToArray();
			var listButton = this.callbacksButton.ToArray();
			for (int i = 0; i < list.Length; ++i) if (list[i] != null) list[i].Invoke();
			for (int i = 0; i < listButton.Length; ++i) if (listButton[i] != null) listButton[i].Invoke(this);
		}

		public override void SetHoverEnter() {
			if (this.hoverIsActive == false || this.hovered == true) return;
			this.hovered = true;
			var list = this.callbacksHover.ToArray();
			for (int i = 0; i < list.Length; ++i) list[i].Invoke(true);
		}

		public override void SetHoverExit() {
			if (this.hovered == false) return;
			this.hovered = false;
			var list = this.callbacksHover.ToArray();
			for (int i = 0; i < list.Length; ++i) list[i].Invoke(false);
		}

		public bool IsHovered() { return this.hovered; }

		public override void OnNavigationEnter() {
			base.OnNavigationEnter();
			var list = this.callbacksEnter.ToArray();
			for (int i = 0; i < list.Length; ++i) list[i].Invoke();
		}

		protected override void OnControllerClick() { this.TryClick(); }
		#endregion

		#region Interactable
		public virtual bool IsInteractable() {
			if (this.interactable == false) return false;
			if (this.button != null && this.button.interactable == false) return false;
			return true;
		}

		/// <summary>Interactable, and its Button enabled: a disabled Button (Behaviour) gets no pointer events.</summary>
		private bool TakesClicks() {
			return this.IsInteractable() == true && (this.button == null || this.button.enabled == true);
		}

		public virtual bool IsInteractableAndHasEvents() { return this.IsInteractable() == true && this.HasCallbacks() == true; }
		public virtual bool IsHoverCursorDefaultOnInactive() { return this.hoverCursorDefaultOnInactive; }

		public virtual IInteractableComponent SetEnabledState(bool state) {
			var changed = this.interactable != state;
			this.interactable = state;
			if (this.button != null) this.button.interactable = state;
			if (changed == true) this.OnInteractableChanged();
			return this;
		}

		public virtual IInteractableComponent SetEnabled() { return this.SetEnabledState(true); }
		public virtual IInteractableComponent SetDisabled() { return this.SetEnabledState(false); }

		public virtual void OnInteractableChanged() { }
		#endregion

		#region Caption
		public virtual void SetText(string text) { this.captionValue.Set(text); }
		public virtual void SetText(string format, params object[] parameters) { this.captionValue.Set(format, parameters); }
		public virtual void SetText(LocalizationKey key, params object[] parameters) { this.captionValue.Set(key, parameters); }
		public virtual void SetValue(long value, TextValueFormat format = TextValueFormat.None) { this.captionValue.SetValue(value, format); }
		public virtual void SetValue(int value, TextValueFormat format = TextValueFormat.None) { this.captionValue.SetValue(value, format); }
		public virtual void SetValue(float value, TextValueFormat format = TextValueFormat.None) { this.captionValue.SetValue(value, format); }
		public virtual void SetValue(double value, TextValueFormat format = TextValueFormat.None) { this.captionValue.SetValue(value, format); }
		public virtual void SetValueAnimate(bool state) { }
		public virtual void SetHyphenSymbol() { this.captionValue.Set(TextComponent.GetHyphenSymbol()); }
		public virtual string GetText() { return this.captionValue.text; }
		public virtual void SetTextColor(Color color) { this.captionValue.color = color; }
		public virtual void SetTextAlpha(float alpha) { var c = this.captionValue.color; c.a = alpha; this.captionValue.color = c; }
		public virtual float GetContentHeight(string text, Vector2 size) { return TextComponent.EstimateHeight(text, size); }

		public override void OnInit() {
			base.OnInit();
			if (this.keyCaption.IsNone() == false) this.captionValue.Set(this.keyCaption, null);
		}

		public override void OnLocalizationChanged() {
			base.OnLocalizationChanged();
			this.captionValue.Refresh();
		}
		#endregion

		#region Image and colors
		public virtual Image GetImageSource() { return this.imageSource; }
		public virtual RawImage GetRawImageSource() { return null; }

		public virtual void SetImage(Sprite sprite) { this.imageValue.Set(sprite); }
		public virtual void SetImage(Sprite sprite, bool preserveAspect, bool withPivotsAndSize = false, Action onComplete = null) { this.imageValue.Set(sprite); if (onComplete != null) onComplete.Invoke(); }
		public virtual void SetImage(Texture texture) { this.imageValue.Set(texture); }
		public virtual void SetImage(Texture2D texture, bool hardReset) { this.imageValue.Set(texture); }
		public virtual void SetImage(ResourceAuto resource, Action onLoaded = null, Action onPlaceholder = null, Action onError = null) { this.imageValue.Set(resource, onLoaded, onError); }
		public virtual void ResetImage() { this.imageValue.Reset(); }

		public virtual void SetColor(Color color) { this.imageValue.color = color; }
		public virtual void SetColors(Color color) { this.SetColor(color); this.SetTextColor(color); }
		public virtual void SetAlpha(float alpha) { var c = this.imageValue.color; c.a = alpha; this.imageValue.color = c; }
		public virtual void SetMaterial(Material material) { this.imageValue.material = material; }
		public virtual void SetMaterial(Material material, bool setMainTexture) { this.imageValue.material = material; }
		public virtual void SetStateColor(ColorState state, Color color) { this.stateColors[state] = color; }
		public virtual void SetLabelStateColor(ColorState state, Color color) { this.stateColors[state] = color; }

		public virtual Color GetStateColor(ColorState state) {
			return this.stateColors.TryGetValue(state, out var c) == true ? c : Color.white;
		}
		#endregion

		public override void Setup(IComponentParameters parameters) {
			base.Setup(parameters);
			if (parameters is ButtonComponentParameters p) p.Setup(this);
		}

		/// <summary>The button's caption, its image (when it has one) and state, for a listing.</summary>
		public override string ToString() {
			var image = this.imageValue.ToString();
			return string.Format("{0} \"{1}\"{2}{3}", this.GetType().Name, this.GetText(), image.Length > 0 ? " [" + image + "]" : string.Empty, this.TakesClicks() == true ? string.Empty : " (disabled)");
		}

	}

	/// <summary>A button that shows a tip (a text, or a tip window) while hovered.</summary>
	public class ButtonWithTipComponent : ButtonComponent {

		[Header("Tip")]
		public bool showTip = true;
		public Image[] images = new Image[0];

		[NonSerialized] private string tipText;
		[NonSerialized] private bool tipShown;
		[NonSerialized] private bool state;

		public virtual void SetTextToTip(string text) { this.tipText = text; }
		public virtual void SetTextToTip(LocalizationKey key, params object[] parameters) { this.tipText = LocalizationSystem.Get(key, parameters); }

		public virtual Selectable GetSelectable() { return this.button; }

		public virtual void SetHoverState(bool state) {
			if (state == true) this.SetHoverEnter(); else this.SetHoverExit();
		}

		public virtual void SetState(bool state) { this.state = state; }
		public bool GetState() { return this.state; }

		public override void SetHoverEnter() {
			base.SetHoverEnter();
			if (this.showTip == true) {
				this.tipShown = true;
				this.OnTipShow();
			}
		}

		public override void SetHoverExit() {
			base.SetHoverExit();
			if (this.tipShown == true) {
				this.tipShown = false;
				this.OnTipHide();
			}
		}


		protected virtual void OnTipShow() { }
		protected virtual void OnTipHide() { }

		public override void OnHideBegin() {
			base.OnHideBegin();
			this.SetHoverExit();
		}

	}

	/// <summary>A button whose tip is a tip window of type T, given its parameters through OnParametersPass(T).</summary>
	public class ButtonWithTipComponent<T> : ButtonWithTipComponent where T : UnityEngine.UI.Windows.Types.TipWindowType {

		[NonSerialized] private T tipWindow;

		public virtual void OnParametersPass(T window) { }

		protected override void OnTipShow() {
			base.OnTipShow();
			this.tipWindow = WindowSystem.Show<T>(w => this.OnParametersPass(w), null);
		}

		protected override void OnTipHide() {
			base.OnTipHide();
			if (this.tipWindow != null) this.tipWindow.Hide();
			this.tipWindow = null;
		}


	}

	/// <summary>A button with a checked state that a click toggles.</summary>
	public class CheckboxButtonComponent : ButtonComponent {

		public bool isChecked;
		[NonSerialized] private Action<bool> callbackState;

		/// <summary>The callback gets the new checked state on every click.</summary>
		public virtual void SetCallback(Action<bool> callback) { this.callbackState = callback; }

		public virtual void SetCheckedState(bool state) { this.isChecked = state; }
		public virtual void SetChecked() { this.SetCheckedState(true); }
		public virtual void SetUnchecked() { this.SetCheckedState(false); }

		public override void OnClick() {
			this.isChecked = !this.isChecked;
			base.OnClick();
			if (this.callbackState != null) this.callbackState.Invoke(this.isChecked);
		}

	}

}
