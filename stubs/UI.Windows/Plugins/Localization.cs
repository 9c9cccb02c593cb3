// Stand-in for the UI.Windows window framework: written from the game's calls; not the framework's code.
// Localization: LocalizationKey, LocalizationSystem (texts by key and language from the local data
// in Resources, or the key itself where there is none), LocalizationSettings.
//
// Data: LocalizationSettings.resourcesPath (default "BRINOLIO.Modules/Localization/Localization")
// names a text asset (a .txt under src/Resources) of lines "Key|Name=Text"; a line "[English]"
// starts a language's section (lines before any section are English); "\n" in a text is a line
// break; lines starting with # or // are comments. The settings' remote url is not fetched (no
// fixed host is called): the local data is used.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI.Windows.Plugins.Services;

namespace UnityEngine.UI.Windows.Plugins.Localization {

	/// <summary>A key of a localized text ("Category|Name") and how many parameters its text takes.</summary>
	[Serializable]
	public struct LocalizationKey {

		public string key;
		public int parameters;

		public LocalizationKey(string key) { this.key = key; this.parameters = 0; }
		public LocalizationKey(string key, int parameters) { this.key = key; this.parameters = parameters; }

		public bool IsNone() { return string.IsNullOrEmpty(this.key) == true; }

		public override string ToString() { return this.key ?? string.Empty; }

	}

	/// <summary>The localization settings asset the game loads from Resources.</summary>
	public class LocalizationSettings : ScriptableObject {

		public string url;
		public string resourcesPath = "BRINOLIO.Modules/Localization/Localization";
		public SystemLanguage defaultLanguage = SystemLanguage.English;
		public SystemLanguage[] supportedLanguages = new SystemLanguage[] { SystemLanguage.English };

	}

	public static class LocalizationUtilities { }

	public enum Languages : byte { English = 0, Russian, German, French, Spanish, Italian, Portuguese, Chinese, Japanese, Korean }

	public class LocalizationSystem : ServiceManager<LocalizationSystem> {

		public const string DEFAULT_SETTINGS_PATH = "BRINOLIO.Modules/Localization/LocalizationSettings";
		public const string DEFAULT_DATA_PATH = "BRINOLIO.Modules/Localization/Localization";

		private static readonly Dictionary<SystemLanguage, Dictionary<string, string>> texts = new Dictionary<SystemLanguage, Dictionary<string, string>>();
		private static readonly List<SystemLanguage> languages = new List<SystemLanguage>();
		private static SystemLanguage currentLanguage = SystemLanguage.English;
		private static bool isReady;
		private static bool loaded;

		/// <summary>Raised after the language changed (screens get OnLocalizationChanged too).</summary>
		public static event Action onLanguageChanged;

		public static bool IsReady() { return isReady; }

		protected override IEnumerator OnInitialize() {
			Load();
			isReady = true;
			yield break;
		}

		/// <summary>Reads the localization data from Resources (once; again after Reload).</summary>
		public static void Load() {
			loaded = true;
			texts.Clear();
			languages.Clear();
			var settings = UnityEngine.Resources.Load<LocalizationSettings>(DEFAULT_SETTINGS_PATH);
			var path = settings != null && string.IsNullOrEmpty(settings.resourcesPath) == false ? settings.resourcesPath : DEFAULT_DATA_PATH;
			if (settings != null && settings.supportedLanguages != null) {
				foreach (var l in settings.supportedLanguages) if (languages.Contains(l) == false) languages.Add(l);
			}
			var asset = UnityEngine.Resources.Load<TextAsset>(path);
			if (asset != null) Parse(asset.text);
			if (languages.Count == 0) languages.Add(SystemLanguage.English);
			if (languages.Contains(currentLanguage) == false) currentLanguage = settings != null && languages.Contains(settings.defaultLanguage) ? settings.defaultLanguage : languages[0];
		}


		/// <summary>Adds or replaces texts of a language (from the data format above).</summary>
		public static void Parse(string data) {
			if (string.IsNullOrEmpty(data) == true) return;
			var language = SystemLanguage.English;
			foreach (var raw in data.Split('\n')) {
				var line = raw.TrimEnd('\r');
				var trimmed = line.Trim();
				if (trimmed.Length == 0 || trimmed.StartsWith("#") == true || trimmed.StartsWith("//") == true) continue;
				if (trimmed.StartsWith("[") == true && trimmed.EndsWith("]") == true) {
					if (Enum.TryParse<SystemLanguage>(trimmed.Substring(1, trimmed.Length - 2).Trim(), true, out var l) == true) language = l;
					continue;
				}
				var eq = line.IndexOf('=');
				if (eq <= 0) continue;
				var key = line.Substring(0, eq).Trim();
				var value = line.Substring(eq + 1).Replace("\\n", "\n");
				if (texts.TryGetValue(language, out var dic) == false) {
					dic = new Dictionary<string, string>();
					texts.Add(language, dic);
				}
				dic[key] = value;
				if (languages.Contains(language) == false) languages.Add(language);
			}
		}

		private static void EnsureLoaded() { if (loaded == false) Load(); }

		public static string Get(LocalizationKey key, params object[] parameters) {
			return Get(key, currentLanguage, parameters);
		}

		public static string Get(LocalizationKey key, SystemLanguage language, params object[] parameters) {
			if (key.key == null) return string.Empty;
			return Get(key.key, language, parameters);
		}

		public static string Get(string key, params object[] parameters) {
			return Get(key, currentLanguage, parameters);
		}

		/// <summary>The text of the key in the language (else in English, else the key itself), formatted with the parameters.</summary>
		public static string Get(string key, SystemLanguage language, params object[] parameters) {
			if (string.IsNullOrEmpty(key) == true) return string.Empty;
			EnsureLoaded();
			string text = null;
			if (texts.TryGetValue(language, out var dic) == false || dic.TryGetValue(key, out text) == false) {
				if (texts.TryGetValue(SystemLanguage.English, out var en) == false || en.TryGetValue(key, out text) == false) text = key;
			}
			if (parameters != null && parameters.Length > 0) {
				try { text = string.Format(text, parameters); } catch (FormatException) { }
			}
			return text;
		}

		public static bool HasKey(string key) {
			EnsureLoaded();
			return texts.TryGetValue(currentLanguage, out var dic) == true && dic.ContainsKey(key) == true;
		}

		public static SystemLanguage GetCurrentLanguage() { return currentLanguage; }


		public static string[] GetLanguagesListString() {
			EnsureLoaded();
			var result = new string[languages.Count];
			for (int i = 0; i < result.Length; ++i) result[i] = languages[i].ToString();
			return result;
		}

		public static int GetCurrentLanguageIndex() { EnsureLoaded(); return Mathf.Max(0, languages.IndexOf(currentLanguage)); }

		public static void SetLanguageIndex(int index) {
			EnsureLoaded();
			if (index < 0 || index >= languages.Count) return;
			SetLanguage(languages[index]);
		}

		public static void SetLanguage(SystemLanguage language) {
			if (currentLanguage == language) return;
			currentLanguage = language;
			if (onLanguageChanged != null) onLanguageChanged.Invoke();
			WindowSystem.SendLocalizationChanged();
		}

	}

}
