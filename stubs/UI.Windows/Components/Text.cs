// Stand-in for the UI.Windows window framework: written from the game's calls; not the framework's code.
// TextComponent: the text a window shows (plain, localized by key, or a formatted number).
using System;
using System.Globalization;
using UnityEngine.UI.Windows.Plugins.Localization;

namespace UnityEngine.UI.Windows.Components {

	public enum TextValueFormat : byte {
		None = 0,
		WithSpace,
		WithComma,
		WithCommas,
		OneUnit,
		Time,
		DYNAMIC_TIME,
		MinutesSecondsHard,
		MMSS,
		MMSSTT,
		HHMMSS,
		Date,
		DateTime,
	}

	public enum FullTextFormat : byte { None = 0, LowerAll, UpperAll, UpperFirst, Percent }

	public interface ITextComponent : IComponent {
		void SetText(string text);
		string GetText();
	}

	/// <summary>A text as a component holds it: the shown string and where it came from (a key and its parameters).</summary>
	public class TextValue {

		public string text = string.Empty;
		public LocalizationKey key;
		public object[] parameters;
		public Color color = Color.white;
		public FullTextFormat fullTextFormat = FullTextFormat.None;

		public void Set(string text) {
			this.key = default(LocalizationKey);
			this.parameters = null;
			this.text = ApplyFormat(text ?? string.Empty, this.fullTextFormat);
		}

		public void Set(string format, object[] parameters) {
			if (parameters == null || parameters.Length == 0) {
				this.Set(format);
				return;
			}
			string result;
			try { result = string.Format(format ?? string.Empty, parameters); } catch (FormatException) { result = format; }
			this.Set(result);
		}

		public void Set(LocalizationKey key, object[] parameters) {
			this.key = key;
			this.parameters = parameters;
			this.text = ApplyFormat(LocalizationSystem.Get(key, parameters), this.fullTextFormat);
		}

		public void SetValue(double value, TextValueFormat format) {
			this.key = default(LocalizationKey);
			this.parameters = null;
			this.text = ApplyFormat(TextComponent.FormatValue(value, format), this.fullTextFormat);
		}

		/// <summary>Takes the text again from the current language (after a language change).</summary>
		public void Refresh() {
			if (this.key.IsNone() == false) this.text = ApplyFormat(LocalizationSystem.Get(this.key, this.parameters), this.fullTextFormat);
		}

		public static string ApplyFormat(string text, FullTextFormat format) {
			if (string.IsNullOrEmpty(text) == true) return text ?? string.Empty;
			switch (format) {
				case FullTextFormat.LowerAll: return text.ToLowerInvariant();
				case FullTextFormat.UpperAll: return text.ToUpperInvariant();
				case FullTextFormat.UpperFirst: return char.ToUpperInvariant(text[0]) + text.Substring(1);
				case FullTextFormat.Percent: return text + "%";
			}
			return text;
		}

	}

	/// <summary>A text: SetText (string or localization key), SetValue (a number in a format), GetText.</summary>
	public class TextComponent : WindowComponent, ITextComponent {

		[Header("Text Component")]
		public Text text;
		public TextValueFormat valueFormat = TextValueFormat.None;
		public FullTextFormat fullTextFormat = FullTextFormat.None;

		[NonSerialized] internal readonly TextValue textValue = new TextValue();
		[NonSerialized] private bool valueAnimate;
		[NonSerialized] private double lastValue;

		private void Apply() {
			if (this.text != null) {
				this.text.text = this.textValue.text;
				this.text.color = this.textValue.color;
			}
		}

		public virtual void SetText(string text) { this.textValue.fullTextFormat = this.fullTextFormat; this.textValue.Set(text); this.Apply(); }
		public virtual void SetText(string format, params object[] parameters) { this.textValue.fullTextFormat = this.fullTextFormat; this.textValue.Set(format, parameters); this.Apply(); }
		public virtual void SetText(LocalizationKey key, params object[] parameters) { this.textValue.fullTextFormat = this.fullTextFormat; this.textValue.Set(key, parameters); this.Apply(); }

		public virtual string GetText() { return this.textValue.text; }

		public virtual void SetValue(long value, TextValueFormat format = TextValueFormat.None) { this.SetValueInternal(value, format); }
		public virtual void SetValue(int value, TextValueFormat format = TextValueFormat.None) { this.SetValueInternal(value, format); }
		public virtual void SetValue(float value, TextValueFormat format = TextValueFormat.None) { this.SetValueInternal(value, format); }
		public virtual void SetValue(double value, TextValueFormat format = TextValueFormat.None) { this.SetValueInternal(value, format); }

		private void SetValueInternal(double value, TextValueFormat format) {
			if (format == TextValueFormat.None) format = this.valueFormat;
			this.lastValue = value;
			this.textValue.fullTextFormat = this.fullTextFormat;
			this.textValue.SetValue(value, format);
			this.Apply();
		}

		public double GetValue() { return this.lastValue; }

		public virtual void SetValueAnimate(bool state) { this.valueAnimate = state; }
		public virtual void SetFullTextFormat(FullTextFormat format) { this.fullTextFormat = format; }

		public virtual void SetHyphenSymbol() { this.SetText(GetHyphenSymbol()); }
		public static string GetHyphenSymbol() { return "-"; }

		public virtual void SetTextColor(Color color) { this.textValue.color = color; this.Apply(); }
		public virtual void SetColor(Color color) { this.SetTextColor(color); }
		public virtual Color GetTextColor() { return this.textValue.color; }
		public virtual void SetTextAlpha(float alpha) { var c = this.textValue.color; c.a = alpha; this.SetTextColor(c); }

		public virtual float GetContentHeight(string text, Vector2 size) { return EstimateHeight(text, size); }
		public virtual float GetContentHeight(string text) { return EstimateHeight(text, new Vector2(400f, 0f)); }

		/// <summary>A rough height of a text in a box (no font here): lines of 20 units, about 10 units a character.</summary>
		public static float EstimateHeight(string text, Vector2 size) {
			if (string.IsNullOrEmpty(text) == true) return 0f;
			var perLine = Mathf.Max(1, (int)(size.x / 10f));
			var lines = 0;
			foreach (var line in text.Split('\n')) lines += Mathf.Max(1, (line.Length + perLine - 1) / perLine);
			return lines * 20f;
		}

		public override void OnLocalizationChanged() {
			base.OnLocalizationChanged();
			this.textValue.Refresh();
			this.Apply();
		}

		public static string FormatValue(float value) { return FormatValue((double)value, TextValueFormat.None); }
		public static string FormatValue(double value) { return FormatValue(value, TextValueFormat.None); }
		public static string FormatValue(long value, TextValueFormat format) { return FormatValue((double)value, format); }
		public static string FormatValue(int value, TextValueFormat format) { return FormatValue((double)value, format); }
		public static string FormatValue(float value, TextValueFormat format) { return FormatValue((double)value, format); }

		/// <summary>A number in a format: plain, grouped, a time span in seconds (MMSSTT: in milliseconds, as ReplayComponent
		/// passes it), or a date from unix milliseconds (the battle stamps ReplaysCellComponent passes).</summary>
		public static string FormatValue(double value, TextValueFormat format) {
			var ci = CultureInfo.InvariantCulture;
			switch (format) {
				case TextValueFormat.WithSpace:
					return ((long)Math.Round(value)).ToString("#,0", ci).Replace(",", " ");
				case TextValueFormat.WithComma:
				case TextValueFormat.WithCommas:
					return ((long)Math.Round(value)).ToString("#,0", ci);
				case TextValueFormat.OneUnit: {
					var s = (long)Math.Max(0, Math.Ceiling(value));
					if (s >= 86400) return (s / 86400) + "d";
					if (s >= 3600) return (s / 3600) + "h";
					if (s >= 60) return (s / 60) + "m";
					return s + "s";
				}
				case TextValueFormat.Time:
				case TextValueFormat.DYNAMIC_TIME:
				case TextValueFormat.HHMMSS: {
					var t = TimeSpan.FromSeconds(Math.Max(0, Math.Ceiling(value)));
					if (t.TotalHours >= 1 || format == TextValueFormat.HHMMSS) return string.Format(ci, "{0}:{1:00}:{2:00}", (int)t.TotalHours, t.Minutes, t.Seconds);
					return string.Format(ci, "{0:00}:{1:00}", t.Minutes, t.Seconds);
				}
				case TextValueFormat.MinutesSecondsHard:
				case TextValueFormat.MMSS: {
					var t = TimeSpan.FromSeconds(Math.Max(0, Math.Ceiling(value)));
					return string.Format(ci, "{0:00}:{1:00}", (int)t.TotalMinutes, t.Seconds);
				}
				case TextValueFormat.MMSSTT: {
					var t = TimeSpan.FromMilliseconds(Math.Max(0, value));
					return string.Format(ci, "{0:00}:{1:00}.{2:00}", (int)t.TotalMinutes, t.Seconds, t.Milliseconds / 10);
				}
				case TextValueFormat.Date:
					return DateTimeOffset.FromUnixTimeMilliseconds((long)value).ToLocalTime().ToString("dd.MM.yyyy", ci);
				case TextValueFormat.DateTime:
					return DateTimeOffset.FromUnixTimeMilliseconds((long)value).ToLocalTime().ToString("dd.MM.yyyy HH:mm", ci);
			}
			if (Math.Abs(value - Math.Round(value)) < 1e-9) return ((long)Math.Round(value)).ToString(ci);
			return value.ToString("0.##", ci);
		}

		public override string ToString() {
			return string.Format("{0} \"{1}\"", this.GetType().Name, this.GetText());
		}

	}

}
