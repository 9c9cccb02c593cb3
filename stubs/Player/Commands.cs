// The engine's part of the start: a stand-in for the Unity player, not Unity's code.
// What a player does, one command a line: clicks on the buttons of open windows, typing into input
// fields, keys, the mouse, waiting game time; and 'screen', which prints what the open windows show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Components;

namespace Player {

	public class Commands {

		public const string CONSOLE_MANAGER = "BRINOLIO.Managers.Console.ConsoleManager";

		public static bool echoDefault;
		public bool echo = echoDefault;

		readonly float step;

		public Commands(float step) { this.step = step; }

		const string HELP =
@"commands (one a line; # starts a comment):
  screen [all]              the open windows, each with its components: [index] Type ""text"" (all: hidden ones too)
  click <window> <index>    clicks a button: <window> is its number in 'screen' or its type name, <index> the component's
  click <text>              clicks the visible button whose text is <text> (else the one that contains it), topmost window first
  click awaited             clicks the button a guide awaits (marked (awaited click) in 'screen'), topmost window first
  where <window> <index>    the screen point of a component, as its window's camera shows it (a place for 'mouse')
  drag <window> <index> <to>   drags a component onto another of the window (begin drag, drag by the distance, end drag)
  focus <window> <index>    focuses an input field
  type <text>               types <text> into the focused input field (else the only visible one): its text is then
                            <text>; key Backspace deletes a character
  clear                     empties that field (the same as type "")
  submit                    presses Enter in that field (the field's edit-end, e.g. the console runs its line)
  enter <text>              type <text>, then submit
  key <KeyCode> [down|up]   presses a key for one frame (down/up: holds or releases it); 'key console' is the developer
                            console's key (ConsoleManager.KEY)
  mouse <x> <y> [left|right|middle] [click|down|up]   moves the mouse to a screen point, with a button
  map                       the campaign map's points, each with its map and its button's index (as 'screen' shows
                            them too); else the battle map as drawn: each point's type, owner, units (when its value
                            is shown) and screen point (a place for 'mouse')
  wait <seconds> [until <window>|battle]   runs that much game time (until: stops early once that window is shown,
                            or the battle has started)
  frames <n>                runs n frames
  log on|off                prints the game's plain log lines or not (warnings and errors always)
  quit                      stops the player (as Application.Quit)
  help                      this text";

		/// <summary>Runs one line; answers the frames to run before the next one (-1: stop).</summary>
		public int Execute(string line, int after) {
			var text = line.Trim();
			if (text.Length == 0 || text.StartsWith("#")) return 0;
			this.until = null;
			var words = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			var name = words[0].ToLowerInvariant();
			var rest = text.Substring(words[0].Length).Trim();
			switch (name) {
				case "help": case "?": Program.Say(HELP); return 0;
				case "screen": this.Screen(rest == "all"); return 0;
				case "click": this.Click(words, rest); return after;
				case "where": this.Where(words); return 0;
				case "drag": this.Drag(words); return after;
				case "map": this.Map(); return 0;
				case "focus": this.Focus(words); return after;
				case "type": if (rest == "\"\"") this.Type(string.Empty, false, true); else this.Type(rest, false); return after;
				case "clear": this.Type(string.Empty, false, true); return after;
				case "submit": this.Type(null, true); return after;
				case "enter": this.Type(rest, true); return after;
				case "key": return this.Key(words) ? after : 0;
				case "mouse": return this.Mouse(words) ? after : 0;
				case "wait": {
					if ((words.Length == 2 || words.Length == 4 && words[2].ToLowerInvariant() == "until") && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds) && seconds >= 0f) {
						this.until = words.Length == 4 ? words[3] : null;
						return Mathf.CeilToInt(seconds / this.step);
					}
					Program.Say("wait expects a number of seconds of game time, and optionally until a window's type name: wait 2, wait 60 until MainMenuScreen");
					return 0;
				}
				case "frames": {
					if (words.Length == 2 && int.TryParse(words[1], out var n) && n >= 0) return n;
					Program.Say("frames expects a number of frames: frames 10");
					return 0;
				}
				case "log":
					if (words.Length == 2 && (words[1] == "on" || words[1] == "off")) {
						Program.quietLog = words[1] == "off";
						Program.Say("the game's plain log lines are " + (Program.quietLog ? "not printed" : "printed"));
					} else {
						Program.Say("log expects on or off: log off");
					}
					return 0;
				case "quit": case "exit": Application.Quit(); return 1;
				default:
					Program.Say(string.Format("'{0}' is not a command: expected screen, click, where, map, focus, type, clear, submit, enter, key, mouse, wait, frames, log, quit or help", words[0]));
					return 0;
			}
		}

		string until;

		/// <summary>True (once) when the running 'wait ... until' sees its window shown (or its battle started): the wait ends early.</summary>
		public bool WaitIsOver() {
			if (this.until == null) return false;
			if (string.Equals(this.until, "battle", StringComparison.OrdinalIgnoreCase)) {
				var battle = BRINOLIO.Gameplay.Battle.current;
				if (battle == null || battle.status != BRINOLIO.Gameplay.Battle.Status.Started) return false;
				Program.Say(string.Format("the battle has started (time {0:0.00} s)", Time.time));
				this.until = null;
				return true;
			}
			var window = Windows().FirstOrDefault(w => string.Equals(w.GetType().Name, this.until, StringComparison.OrdinalIgnoreCase) || string.Equals(w.GetType().FullName, this.until, StringComparison.OrdinalIgnoreCase));
			if (window == null || window.GetState() != WindowObjectState.Shown) return false;
			Program.Say(string.Format("{0} is shown (time {1:0.00} s)", window.GetType().Name, Time.time));
			this.until = null;
			return true;
		}

		#region Windows
		static List<WindowBase> Windows() {
			return WindowSystem.GetActiveWindows().Where(x => x != null).ToList();
		}

		void Screen(bool all) {
			var windows = Windows();
			var sb = new StringBuilder();
			sb.AppendFormat("time {0:0.00} s, {1} open window(s)\n", Time.time, windows.Count);
			for (int i = 0; i < windows.Count; ++i) {
				string listing;
				try {
					listing = windows[i].GetListing(all == false);
				} catch (Exception e) {
					listing = windows[i].GetType().Name + " (listing failed: " + e.Message + ")\n";
				}
				sb.AppendFormat("#{0} {1}", i, RichText(listing));
				sb.Append(CampaignPoints(windows[i]));
			}
			Program.Say(sb.ToString().TrimEnd('\n'));
		}

		static WindowBase FindWindow(string arg) {
			var windows = Windows();
			if (int.TryParse(arg, out var index)) {
				if (index >= 0 && index < windows.Count) return windows[index];
				Program.Say(string.Format("there is no window #{0}: 'screen' lists {1}", index, windows.Count));
				return null;
			}
			for (int i = windows.Count - 1; i >= 0; --i) {
				if (string.Equals(windows[i].GetType().Name, arg, StringComparison.OrdinalIgnoreCase) || string.Equals(windows[i].GetType().FullName, arg, StringComparison.OrdinalIgnoreCase)) return windows[i];
			}
			Program.Say(string.Format("no open window '{0}': 'screen' lists the open windows", arg));
			return null;
		}

		static WindowObjectElement FindElement(string windowArg, string indexArg) {
			var window = FindWindow(windowArg);
			if (window == null) return null;
			var list = window.GetComponentsForListing();
			if (int.TryParse(indexArg, out var index) && index >= 0 && index < list.Count) return list[index];
			Program.Say(string.Format("{0} has no component [{1}]: its components are [0]..[{2}] ('screen')", window.GetType().Name, indexArg, list.Count - 1));
			return null;
		}

		/// <summary>The text as the player sees it: without the rich-text tags the UI renders.</summary>
		static string RichText(string text) {
			return Regex.Replace(text ?? string.Empty, "</?(color|b|i|u|s|size|material|quad|sprite|alpha|mark|sup|sub)(=[^>]*)?>", string.Empty, RegexOptions.IgnoreCase);
		}

		static string Plain(string text) {
			return RichText(text).Trim();
		}

		static string Describe(WindowObjectElement e) {
			return string.Format("{0}/{1}", e.GetWindow() != null ? e.GetWindow().GetType().Name : "?", e);
		}

		void Click(string[] words, string rest) {
			if (words.Length < 2) {
				Program.Say("click expects a window and a component index (click 0 3, click MainMenuScreen 3) or a button's text (click Play)");
				return;
			}
			ButtonComponent button = null;
			if (words.Length == 3 && int.TryParse(words[2], out _) && (int.TryParse(words[1], out _) || Regex.IsMatch(words[1], @"^[A-Za-z_][\w.]*Screen$") || Windows().Any(w => string.Equals(w.GetType().Name, words[1], StringComparison.OrdinalIgnoreCase)))) {
				var element = FindElement(words[1], words[2]);
				if (element == null) return;
				button = element as ButtonComponent;
				if (button == null) {
					Program.Say(string.Format("{0} is not a button", Describe(element)));
					return;
				}
			} else if (words.Length == 2 && string.Equals(words[1], "awaited", StringComparison.OrdinalIgnoreCase)) {
				button = FindAwaitedButton();
				if (button == null) return;
			} else {
				button = FindButtonByText(rest);
				if (button == null) return;
			}
			// A real click: the pointer arrives over the button (the mouse moves there and enters it), and
			// in the next frame, once the scene has seen the move, the button goes down, up, and is clicked.
			// Buttons that no layout placed share the screen's centre: a pointer already there moves by a
			// pixel, within the button, so that the arrival is a move.
			var point = ScreenPoint(button);
			if (point.HasValue == true) {
				var at = new Vector3(point.Value.x, point.Value.y, 0f);
				if ((Input.mousePosition - at).sqrMagnitude < 0.25f) at.x += 1f;
				Input.SetMousePosition(at);
			}
			button.SetHoverEnter();
			this.pending = () => {
				WindowSystemInput.RaisePointerDown(-1);
				WindowSystemInput.RaisePointerUp(-1);
				if (button.TryClick() == true) {
					Program.Say("clicked " + Describe(button));
				} else {
					Program.Say(string.Format("{0} takes no click now ({1})", Describe(button), button.IsVisible() == false ? "hidden" : button.IsInteractable() == false ? "disabled" : "clicks are held by the window system: a guide awaits the click marked (awaited click) in 'screen'"));
				}
				if (button != null) button.SetHoverExit();
			};
		}

		Action pending;

		/// <summary>Runs, once, what a command left for the next frame (a click's press after the pointer's move).</summary>
		public void RunPending() {
			var action = this.pending;
			this.pending = null;
			if (action != null) action.Invoke();
		}

		/// <summary>The screen point of a component, as its window's camera shows it (null when no camera sees it).</summary>
		static Vector3? ScreenPoint(WindowObjectElement element) {
			var window = element.GetWindow();
			var camera = window != null && window.workCamera != null ? window.workCamera : Camera.main;
			if (camera == null) return null;
			return camera.WorldToScreenPoint(element.transform.position);
		}

		void Where(string[] words) {
			if (words.Length != 3) {
				Program.Say("where expects a window and a component index: where GameplayScreen 7");
				return;
			}
			var element = FindElement(words[1], words[2]);
			if (element == null) return;
			var point = ScreenPoint(element);
			if (point.HasValue == false) {
				Program.Say(string.Format("{0} is seen by no camera", Describe(element)));
				return;
			}
			Program.Say(string.Format(CultureInfo.InvariantCulture, "{0} at ({1:0}, {2:0}) of {3}x{4}", Describe(element), point.Value.x, point.Value.y, UnityEngine.Screen.width, UnityEngine.Screen.height));
		}

		/// <summary>A touch drag of a component onto another: the event system's begin-drag, drag and end-drag on its drag handler, moved by the distance between the two.</summary>
		void Drag(string[] words) {
			if (words.Length != 4) {
				Program.Say("drag expects a window and two component indexes: drag CustomPopupScreen 32 13");
				return;
			}
			var from = FindElement(words[1], words[2]);
			var to = from == null ? null : FindElement(words[1], words[3]);
			if (to == null) return;
			var handler = UnityEngine.EventSystems.ExecuteEvents.GetEventHandler<UnityEngine.EventSystems.IDragHandler>(from.gameObject);
			if (handler == null) {
				Program.Say(string.Format("{0} takes no drag", Describe(from)));
				return;
			}
			var canvas = from.GetComponentInParent<Canvas>();
			var scale = canvas != null && canvas.scaleFactor > 0f ? canvas.scaleFactor : 1f;
			var data = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) {
				button = UnityEngine.EventSystems.PointerEventData.InputButton.Left,
				delta = (Vector2)(to.transform.position - from.transform.position) * scale,
				dragging = true,
				pointerDrag = handler,
			};
			UnityEngine.EventSystems.ExecuteEvents.Execute(handler, data, UnityEngine.EventSystems.ExecuteEvents.beginDragHandler);
			UnityEngine.EventSystems.ExecuteEvents.Execute(handler, data, UnityEngine.EventSystems.ExecuteEvents.dragHandler);
			UnityEngine.EventSystems.ExecuteEvents.Execute(handler, data, UnityEngine.EventSystems.ExecuteEvents.endDragHandler);
			Program.Say(string.Format("dragged {0} onto {1}", Describe(from), Describe(to)));
		}

		/// <summary>
		/// The points of the campaign map views the window shows (the engine stand-in draws no map): each
		/// point's button, as 'screen' numbers it, with the point's map.
		/// </summary>
		static string CampaignPoints(WindowBase window) {
			var list = window.GetComponentsForListing();
			var sb = new StringBuilder();
			foreach (var view in list.OfType<BRINOLIO.Menu.CampaignTab.Components.Map.MapComponent>()) {
				if (view.IsVisible() == false || view.points == null) continue;
				var points = view.points.Where(p => p != null && p.map != null).Select(p => string.Format("[{0}] {1} ({2})",
					list.IndexOf(p.button), UnityEngine.UI.Windows.Plugins.Localization.LocalizationSystem.Get(p.map.title), p.map.mapId));
				sb.Append("  map points: ").Append(string.Join(", ", points)).Append('\n');
			}
			return sb.ToString();
		}

		/// <summary>The campaign map's points when a campaign map view is shown; else what the battle map draws (the engine stand-in draws nothing): its points, their owners' colours and values.</summary>
		void Map() {
			var campaign = string.Concat(Windows().Select(CampaignPoints));
			if (campaign.Length > 0) {
				Program.Say(campaign.TrimEnd('\n'));
				return;
			}
			var battle = BRINOLIO.Gameplay.Battle.current;
			if (battle == null || battle.gameplay == null || battle.gameplay.points == null || battle.GetRoot() == null) {
				Program.Say("no battle map is shown");
				return;
			}
			var camera = battle.GetRoot().GetWindow().workCamera;
			var sb = new StringBuilder();
			sb.AppendFormat("time {0:0.00} s, battle {1}, {2} points\n", Time.time, battle.status, battle.gameplay.points.Count);
			for (int i = 0; i < battle.gameplay.points.Count; ++i) {
				var p = battle.gameplay.points[i];
				var owner = p.GetOwner();
				var at = camera.WorldToScreenPoint(p.viewController.transform.position);
				sb.AppendFormat(CultureInfo.InvariantCulture, "  point {0} {1}: {2}{3}, units {4} at ({5:0}, {6:0})\n", i, p.baseModule.type,
					owner == null || owner.info.isNeutral ? "neutral" : owner.info.color + " " + owner.name, owner == battle.players.me ? " (you)" : string.Empty,
					p.viewController.isValueShown ? Mathf.FloorToInt(p.GetValue()).ToString() : "?", at.x, at.y);
			}
			Program.Say(sb.ToString().TrimEnd('\n'));
		}

		/// <summary>The visible button 'screen' marks (awaited click), topmost window first: its index shifts with what the window lists.</summary>
		static ButtonComponent FindAwaitedButton() {
			var windows = Windows();
			for (int i = windows.Count - 1; i >= 0; --i) {
				var m = Regex.Match(windows[i].GetListing(true), @"\[(\d+)\][^\n]*\(awaited click\)");
				if (m.Success == false) continue;
				var b = windows[i].GetComponentsForListing()[int.Parse(m.Groups[1].Value)] as ButtonComponent;
				if (b != null) return b;
			}
			Program.Say("no visible button is awaited by a guide");
			return null;
		}

		static ButtonComponent FindButtonByText(string text) {
			var wanted = Plain(text);
			var windows = Windows();
			ButtonComponent contains = null;
			for (int i = windows.Count - 1; i >= 0; --i) {
				foreach (var e in windows[i].GetComponentsForListing()) {
					var b = e as ButtonComponent;
					if (b == null || b is InputFieldComponent || b.IsVisible() == false) continue;
					var caption = Plain(b.GetText());
					if (string.Equals(caption, wanted, StringComparison.OrdinalIgnoreCase)) return b;
					if (contains == null && caption.Length > 0 && caption.IndexOf(wanted, StringComparison.OrdinalIgnoreCase) >= 0) contains = b;
				}
			}
			if (contains == null) Program.Say(string.Format("no visible button with the text '{0}': 'screen' lists the buttons", wanted));
			return contains;
		}
		#endregion

		#region Input fields
		InputFieldComponent focused;

		void Focus(string[] words) {
			if (words.Length != 3) {
				Program.Say("focus expects a window and the index of an input field: focus 0 4");
				return;
			}
			var element = FindElement(words[1], words[2]);
			if (element == null) return;
			var field = element as InputFieldComponent;
			if (field == null) {
				Program.Say(string.Format("{0} is not an input field", Describe(element)));
				return;
			}
			if (this.focused != null && this.focused != field) this.focused.SetFocus(false);
			field.SetFocus(true);
			this.focused = field;
			Program.Say("focused " + Describe(field));
		}

		InputFieldComponent FindField() {
			var visible = new List<InputFieldComponent>();
			var windows = Windows();
			for (int i = windows.Count - 1; i >= 0; --i) {
				foreach (var e in windows[i].GetComponentsForListing()) {
					if (e is InputFieldComponent f && f.IsVisible() == true) {
						if (f.HasFocus() == true) return f;
						visible.Add(f);
					}
				}
			}
			if (this.focused != null && visible.Contains(this.focused)) return this.focused;
			if (visible.Count == 1) return visible[0];
			Program.Say(visible.Count == 0
				? "no visible input field: open one first (e.g. 'key console' opens the developer console)"
				: "several input fields and none focused: 'focus <window> <index>' first (" + string.Join(", ", visible.Select(Describe)) + ")");
			return null;
		}

		void Type(string text, bool submit, bool emptyAllowed = false) {
			if (text != null && text.Length == 0 && emptyAllowed == false) {
				Program.Say(submit ? "enter expects the text to type: enter help" : "type expects the text to type (type \"\" empties the field): type help");
				return;
			}
			var field = this.FindField();
			if (field == null) return;
			if (text != null) {
				if (field.Type(text) == false) {
					Program.Say(string.Format("{0} takes no typing now (disabled)", Describe(field)));
					return;
				}
				Program.Say(string.Format("typed into {0}", Describe(field)));
			}
			if (submit == true) {
				if (field.Submit() == true) Program.Say(string.Format("submitted {0}", Describe(field)));
				else Program.Say(string.Format("{0} takes no Enter now (disabled)", Describe(field)));
			}
		}
		#endregion

		#region Keys and mouse
		static bool ParseKey(string name, out KeyCode key) {
			key = KeyCode.None;
			if (string.Equals(name, "console", StringComparison.OrdinalIgnoreCase)) {
				var type = Program.FindGameType(CONSOLE_MANAGER);
				var field = type != null ? type.GetField("KEY") : null;
				if (field == null) {
					Program.Say(CONSOLE_MANAGER + " is not in Game.dll (it doesn't build yet): name the key itself, e.g. key BackQuote");
					return false;
				}
				key = (KeyCode)field.GetValue(null);
				return true;
			}
			if (Enum.TryParse(name, true, out key) && Enum.IsDefined(typeof(KeyCode), key) && int.TryParse(name, out _) == false) return true;
			Program.Say(string.Format("'{0}' is not a KeyCode name (e.g. BackQuote, Return, Escape, A, Alpha1, F1, UpArrow) nor 'console'", name));
			return false;
		}

		bool Key(string[] words) {
			if (words.Length < 2 || words.Length > 3) {
				Program.Say("key expects a KeyCode name and optionally down or up: key BackQuote, key LeftShift down");
				return false;
			}
			if (ParseKey(words[1], out var key) == false) return false;
			var how = words.Length == 3 ? words[2].ToLowerInvariant() : "tap";
			switch (how) {
				case "tap": Input.TapKey(key); break;
				case "down": Input.SetKey(key, true); break;
				case "up": Input.SetKey(key, false); break;
				default: Program.Say("key takes down or up after the key's name: key LeftShift down"); return false;
			}
			Program.Say(string.Format("key {0} {1}", key, how == "tap" ? "pressed for a frame" : how));
			return true;
		}

		bool Mouse(string[] words) {
			if (words.Length < 3 || words.Length > 5
				|| float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var x) == false
				|| float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var y) == false) {
				Program.Say("mouse expects a screen point (pixels from the bottom left) and optionally a button and click/down/up: mouse 640 360 left click");
				return false;
			}
			int button = 0;
			string how = null;
			for (int i = 3; i < words.Length; ++i) {
				switch (words[i].ToLowerInvariant()) {
					case "left": case "0": button = 0; break;
					case "right": case "1": button = 1; break;
					case "middle": case "2": button = 2; break;
					case "click": case "down": case "up": how = words[i].ToLowerInvariant(); break;
					default: Program.Say("mouse takes left, right or middle and click, down or up after the point: mouse 640 360 left click"); return false;
				}
			}
			if (how == null && words.Length > 3) how = "click";
			Input.SetMousePosition(new Vector3(x, y, 0f));
			switch (how) {
				case "click": Input.TapMouseButton(button); break;
				case "down": Input.SetMouseButton(button, true); break;
				case "up": Input.SetMouseButton(button, false); break;
			}
			Program.Say(string.Format("mouse at ({0}, {1}) of {2}x{3}{4}", x, y, UnityEngine.Screen.width, UnityEngine.Screen.height, how == null ? string.Empty : string.Format(", button {0} {1}", button, how)));
			return true;
		}
		#endregion

	}

}
