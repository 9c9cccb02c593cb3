// Stand-in for the UI.Windows window framework: written from the game's calls; not the framework's code.
// Services: ServiceManager<T> (a service system with its services, initialized once), Analytics
// (events kept in memory and logged, nothing sent), ABTesting, Ads (an ad stand-in: no ad is shown,
// and the game's callbacks are told so).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.UI.Windows.Plugins.Services {

	/// <summary>One service of a service system (an analytics backend, an ads network...).</summary>
	[Serializable]
	public class ServiceBase {
		public bool isActive = true;
		public string authKey;
	}

	/// <summary>A service system: one instance, its services, initialized once (sync, async or as a coroutine).</summary>
	public class ServiceManager<T> where T : ServiceManager<T>, new() {

		private static T instance;
		private static bool initialized;
		private static bool lateInitialized;

		[NonSerialized] public List<ServiceBase> services = new List<ServiceBase>();

		public static T GetInstance() {
			if (instance == null) instance = new T();
			return instance;
		}

		protected virtual IEnumerator OnInitialize() { yield break; }
		protected virtual void OnInitializeLate() { }

		/// <summary>Initializes the system (a coroutine the caller may yield on).</summary>
		public static IEnumerator Initialize() {
			var inst = GetInstance();
			if (initialized == false) {
				var routine = inst.OnInitialize();
				while (routine != null && routine.MoveNext() == true) yield return routine.Current;
				initialized = true;
			}
		}

		/// <summary>Initializes the system at once (the stand-in has nothing to wait for) and calls back.</summary>
		public static void InitializeAsync(Action onComplete = null) {
			var routine = Initialize();
			while (routine.MoveNext() == true) { }
			if (onComplete != null) onComplete.Invoke();
		}

		public static void InitializeLateAsync(Action onComplete = null) {
			if (lateInitialized == false) {
				lateInitialized = true;
				GetInstance().OnInitializeLate();
			}
			if (onComplete != null) onComplete.Invoke();
		}

		public static void ForEachService<TService>(Action<TService> each, bool onlyActive = true) where TService : class {
			var inst = GetInstance();
			foreach (var service in inst.services.ToArray()) {
				if (service is TService s && (onlyActive == false || service.isActive == true)) each.Invoke(s);
			}
		}

	}

}

namespace UnityEngine.UI.Windows.Plugins.Analytics {

	using UnityEngine.UI.Windows.Plugins.Services;

	/// <summary>Analytics: events are kept (the last ones) and logged; nothing is sent anywhere.</summary>
	public class Analytics : ServiceManager<Analytics> {

		public struct Event {
			public string category;
			public string action;
			public string label;
			public string label2;
			public long value;
		}

		private static readonly List<Event> events = new List<Event>();

		public Analytics() {
			this.services.Add(new UnityEngine.UI.Windows.Plugins.Analytics.Services.UIWService());
		}

		public static void SendEvent(string category, string action, string label = null, string label2 = null, long value = 0) {
			events.Add(new Event() { category = category, action = action, label = label, label2 = label2, value = value });
			if (events.Count > 1000) events.RemoveAt(0);
		}

		public static void SendBugReport(string description, string version) {
			SendEvent("BugReport", version, description);
			Debug.Log(string.Format("[Analytics] Bug report ({0}): {1}", version, description));
		}

		public static void SendLoadingProgress(string data, string date, string version) {
			SendEvent("LoadingProgress", version, date, data);
		}

		public static List<Event> GetEvents() { return new List<Event>(events); }

	}

}

namespace UnityEngine.UI.Windows.Plugins.Analytics.Services {

	[Serializable]
	public class UIWService : UnityEngine.UI.Windows.Plugins.Services.ServiceBase {
		public string host;
	}

}

namespace UnityEngine.UI.Windows.Plugins.ABTesting {

	using UnityEngine.UI.Windows.Plugins.Services;

	/// <summary>A/B testing: no remote tests; every test is in its default variant.</summary>
	public class ABTesting : ServiceManager<ABTesting> {

		public ABTesting() {
			this.services.Add(new UnityEngine.UI.Windows.Plugins.ABTesting.Services.UIWService());
		}

	}

}

namespace UnityEngine.UI.Windows.Plugins.ABTesting.Services {

	[Serializable]
	public class UIWService : UnityEngine.UI.Windows.Plugins.Services.ServiceBase {
		public string host;
	}

}

namespace UnityEngine.UI.Windows.Plugins.Ads {

	using UnityEngine.UI.Windows.Plugins.Services;

	[Serializable]
	public class AdsServiceItem : ServiceBase {
		public string iosKey;
		public string androidKey;
		public bool testMode;
	}

	/// <summary>The ads settings asset: its service items.</summary>
	public class AdsSettings : ScriptableObject {

		public List<AdsServiceItem> items = new List<AdsServiceItem>();

		public List<AdsServiceItem> GetItems() {
			if (this.items == null) this.items = new List<AdsServiceItem>();
			return this.items;
		}

	}

	/// <summary>The ad stand-in: no ad is available or shown; Show tells the caller it failed.</summary>
	public class Ads : ServiceManager<Ads> {

		public AdsSettings settings;

		public static bool CanShow() { return false; }

		public static bool CanShow(string name) { return false; }

		/// <summary>Shows no ad: calls onFailed (there is no ad to show).</summary>
		public static void Show(string name, object parameters, Action onFinish, Action onFailed = null, Action onSkip = null) {
			Debug.Log(string.Format("[Ads] No ad \"{0}\" to show.", name));
			if (onFailed != null) onFailed.Invoke();
		}

	}

}
