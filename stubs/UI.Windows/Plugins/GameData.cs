// Stand-in for the UI.Windows window framework: written from the game's calls; not the framework's code.
// GameData: remote game values by key (with the defaults the data items carry), the game version.
//
// Data: the values come from the text asset "BRINOLIO.Modules/GameData/GameData" (a .txt under
// src/Resources) when present: lines "Key|Name=value" (numbers, true/false); lines starting with #
// are comments. Nothing is fetched from a remote host. A key without a value gives its default
// (GD* items) or 0.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.UI.Windows.Plugins.Services;

namespace UnityEngine.UI.Windows.Plugins.GameData {

	/// <summary>A game value by key with the default the data item carries.</summary>
	[Serializable]
	public class GDValueBase {
		public string key;
		[NonSerialized] protected bool forced;
	}

	[Serializable]
	public class GDFloat : GDValueBase {
		public float value;
		[NonSerialized] private float forcedValue;
		public GDFloat() { }
		public GDFloat(string key) { this.key = key; }
		public GDFloat(string key, float value) { this.key = key; this.value = value; }
		public virtual float Get() {
			if (this.forced == true) return this.forcedValue;
			return GameDataSystem.TryGet(this.key, out var v) == true ? v : this.value;
		}
		public virtual void ForceSet(float value) { this.forced = true; this.forcedValue = value; }
	}

	[Serializable]
	public class GDInt : GDValueBase {
		public int value;
		[NonSerialized] private int forcedValue;
		public GDInt() { }
		public GDInt(string key) { this.key = key; }
		public GDInt(string key, int value) { this.key = key; this.value = value; }
		public virtual int Get() {
			if (this.forced == true) return this.forcedValue;
			return GameDataSystem.TryGet(this.key, out var v) == true ? (int)Math.Round(v) : this.value;
		}
		public virtual void ForceSet(int value) { this.forced = true; this.forcedValue = value; }
	}

	[Serializable]
	public class GDBool : GDValueBase {
		public bool value;
		[NonSerialized] private bool forcedValue;
		public GDBool() { }
		public GDBool(string key) { this.key = key; }
		public GDBool(string key, bool value) { this.key = key; this.value = value; }
		public virtual bool Get() {
			if (this.forced == true) return this.forcedValue;
			return GameDataSystem.TryGet(this.key, out var v) == true ? v != 0f : this.value;
		}
		public virtual void ForceSet(bool value) { this.forced = true; this.forcedValue = value; }
	}

	[Serializable]
	public class GDEnum : GDValueBase {
		public int value;
		public GDEnum() { }
		public GDEnum(string key) { this.key = key; }
		public virtual T Get<T>() where T : struct {
			var v = GameDataSystem.TryGet(this.key, out var f) == true ? (int)Math.Round(f) : this.value;
			return (T)Enum.ToObject(typeof(T), v);
		}
	}

	public class GameDataSystem : ServiceManager<GameDataSystem> {

		public const string DEFAULT_DATA_PATH = "BRINOLIO.Modules/GameData/GameData";

		private static readonly Dictionary<string, float> values = new Dictionary<string, float>();
		private static Version version;
		private static bool isReady;
		private static bool loaded;

		public static void SetVersion(Version value) { version = value; }

		/// <summary>The version as one number (major*10000 + minor*100 + release).</summary>
		public static int GetCurrentVersionId() { return version.major * 10000 + version.minor * 100 + version.release; }

		public static bool IsReady() { return isReady; }

		protected override IEnumerator OnInitialize() {
			Load();
			isReady = true;
			yield break;
		}

		public static void Load() {
			loaded = true;
			var asset = UnityEngine.Resources.Load<TextAsset>(DEFAULT_DATA_PATH);
			if (asset == null) return;
			foreach (var raw in asset.text.Split('\n')) {
				var line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#") == true) continue;
				var eq = line.IndexOf('=');
				if (eq <= 0) continue;
				var k = line.Substring(0, eq).Trim();
				var v = line.Substring(eq + 1).Trim();
				if (bool.TryParse(v, out var b) == true) values[k] = b == true ? 1f : 0f;
				else if (float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) == true) values[k] = f;
			}
		}

		internal static bool TryGet(string key, out float value) {
			if (loaded == false) Load();
			if (key != null && values.TryGetValue(key, out value) == true) return true;
			value = 0f;
			return false;
		}

		public static bool HasKey(string key) { return TryGet(key, out var v); }

		public static float Get(string key) { TryGet(key, out var v); return v; }
		public static float Get(GDFloat item) { return item != null ? item.Get() : 0f; }
		public static int Get(GDInt item) { return item != null ? item.Get() : 0; }
		public static bool Get(GDBool item) { return item != null && item.Get(); }

		/// <summary>Sets a value (as a remote update would).</summary>
		public static void Set(string key, float value) { if (loaded == false) Load(); values[key] = value; }

	}

}
