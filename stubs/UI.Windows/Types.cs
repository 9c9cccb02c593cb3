// Stand-in for the UI.Windows window framework: written from the game's calls; not the framework's code.
// Enums, small value types and interfaces of UnityEngine.UI.Windows.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI.Windows {

	public enum WindowObjectState : byte {
		NotInitialized = 0,
		Initializing,
		Initialized,
		Showing,
		Shown,
		Hiding,
		Hidden,
		Deinitializing,
		Enabled,
	}

	public enum ActiveState : byte { None = 0, Active, Inactive }

	public enum LayoutTag : byte {
		None = 0,
		Tag0, Tag1, Tag2, Tag3, Tag4, Tag5, Tag6, Tag7, Tag8, Tag9, Tag10, Tag11, Tag12, Tag13, Tag14,
		Tag15, Tag16, Tag17, Tag18, Tag19, Tag20, Tag21, Tag22, Tag23, Tag24, Tag25,
		DEFAULT, ROOT, Desktop, Content, Header, Footer, Home, BtnClaim, BtnClose, BtnContinue, BtnReplay,
		Button_Left, Button_Right, Relults, ScoreList, MapInfo, Chest, Settings,
	}

	public enum MessageType : byte {
		None = 0,
		Info = 1,
		Warning = 2,
		Error = 3,
		Alert = 4,
		INFO = Info,
		Information = Info,
		ERROR = Error,
		Err = Error,
	}

	public enum NavigationSide : byte { None = 0, Left, Right, Up, Down }

	public enum NavigationType : byte { None = 0, Auto, Custom }

	public enum WindowEventType : byte {
		OnInit = 0, OnDeinit, OnShowBegin, OnShowEnd, OnHideBegin, OnHideEnd, OnHideEndLate, OnShowEndLate,
	}

	public enum WindowID : int { None = 0, Waiting = 28 }

	public interface IWindowObject { }
	public interface IWindow : IWindowObject { }
	public interface IManualEvent { }
	public interface ILoadableObject { }
	public interface IResourceReference { }

	/// <summary>A window that a flow function can return from (every WindowBase is one).</summary>
	public interface IFunctionIteration { }

	public interface IWindowNavigation {
		NavigationType GetNavigationType();
		bool IsVisible();
	}

	public interface IInteractableComponent {
		bool IsInteractable();
		bool IsInteractableAndHasEvents();
		bool IsHoverCursorDefaultOnInactive();
		bool IsNavigationControlledSide(NavigationSide side);
		RectTransform GetRectTransform();
		WindowBase GetWindow();
		void SetHoverEnter();
		void SetHoverExit();
	}

	/// <summary>How a show or hide runs; the stand-in keeps the flags and runs the callback on Call().</summary>
	public struct AppearanceParameters {

		public bool immediately;
		public bool forced;
		public bool resetAnimation;
		public bool manual;
		public float delay;
		private Action callback;

		public static AppearanceParameters Default() { return new AppearanceParameters(); }

		public AppearanceParameters ReplaceImmediately(bool first = true) { this.immediately = first; return this; }
		public AppearanceParameters ReplaceForced(bool first = true) { this.forced = first; return this; }
		public AppearanceParameters ReplaceResetAnimation(bool first = true) { this.resetAnimation = first; return this; }
		public AppearanceParameters ReplaceManual(bool first = true) { this.manual = first; return this; }
		public AppearanceParameters ReplaceDelay(float delay) { this.delay = delay; return this; }
		public AppearanceParameters ReplaceCallback(Action callback) { this.callback = callback; return this; }

		public void Call() { if (this.callback != null) this.callback.Invoke(); }

	}

	/// <summary>A flow link: where a transition comes from and goes to.</summary>
	[Serializable]
	public class AttachItem {

		public int index;
		public int targetId;
		public int sourceId;

		public AttachItem() { }
		public AttachItem(int sourceId, int targetId) { this.sourceId = sourceId; this.targetId = targetId; this.index = targetId; }

		public static readonly AttachItem Empty = new AttachItem();

	}

	/// <summary>Which targets (platforms) a data item runs on.</summary>
	[Serializable]
	public class TargetPreferences {

		public bool runOnAnyTarget = true;
		public RuntimePlatform[] platforms = new RuntimePlatform[0];

		public bool GetRunOnAnyTarget() { return this.runOnAnyTarget; }

		public bool IsValid() {
			if (this.runOnAnyTarget == true) return true;
			if (this.platforms == null) return false;
			var current = WindowSystem.GetCurrentRuntimePlatform();
			for (int i = 0; i < this.platforms.Length; ++i) if (this.platforms[i] == current) return true;
			return false;
		}

	}

	/// <summary>A product version: major.minor.release and a tag.</summary>
	[Serializable]
	public struct Version : IComparable<Version> {

		public int major;
		public int minor;
		public int release;
		public string type;

		public Version(int major, int minor, int release, string type = "") {
			this.major = major; this.minor = minor; this.release = release; this.type = type;
		}

		public int CompareTo(Version other) {
			if (this.major != other.major) return this.major.CompareTo(other.major);
			if (this.minor != other.minor) return this.minor.CompareTo(other.minor);
			if (this.release != other.release) return this.release.CompareTo(other.release);
			return string.CompareOrdinal(this.type ?? string.Empty, other.type ?? string.Empty);
		}

		public static bool operator >(Version a, Version b) { return a.CompareTo(b) > 0; }
		public static bool operator <(Version a, Version b) { return a.CompareTo(b) < 0; }
		public static bool operator >=(Version a, Version b) { return a.CompareTo(b) >= 0; }
		public static bool operator <=(Version a, Version b) { return a.CompareTo(b) <= 0; }
		public static bool operator ==(Version a, Version b) { return a.CompareTo(b) == 0; }
		public static bool operator !=(Version a, Version b) { return a.CompareTo(b) != 0; }
		public override bool Equals(object obj) { return obj is Version v && v == this; }
		public override int GetHashCode() { return (this.major * 397 ^ this.minor) * 397 ^ this.release; }

		public override string ToString() {
			var result = string.Format("{0}.{1}.{2}", this.major, this.minor, this.release);
			if (string.IsNullOrEmpty(this.type) == false) result += " " + this.type;
			return result;
		}

	}

	/// <summary>Stand-in for the framework's MD5 helper.</summary>
	public static class MathEncrypt {

		public static string Md5(string input) {
			using (var md5 = System.Security.Cryptography.MD5.Create()) {
				var bytes = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(input ?? string.Empty));
				var sb = new System.Text.StringBuilder(bytes.Length * 2);
				for (int i = 0; i < bytes.Length; ++i) sb.Append(bytes[i].ToString("x2"));
				return sb.ToString();
			}
		}

	}

}

namespace UnityEngine.UI.Windows.UserInfo {

	/// <summary>The current user's identity as the framework's services see it.</summary>
	public class User {

		public static readonly User instance = new User();

		public long id;
		public string id2;
		public string customParameter;

	}

}

namespace UnityEngine.UI.Windows.Modules {

	/// <summary>A component the console keys can click.</summary>
	public interface IInteractableControllerComponent {
		IInteractableControllerComponent Click();
	}

}

namespace UnityEngine.UI.Windows.Components {

	/// <summary>The parts of an element's transform that ResetTransform puts back to their defaults.</summary>
	[Flags]
	public enum TransformEntity : int {
		None = 0,
		PositionX = 1 << 0,
		PositionY = 1 << 1,
		PositionZ = 1 << 2,
		AnchoredPosition = 1 << 3,
		Rotation = 1 << 4,
		Scale = 1 << 5,
		All = PositionX | PositionY | PositionZ | AnchoredPosition | Rotation | Scale,
	}

}
