// Replacement for the studio's Ethereal library (com.ethereal.display.components): the GUI manager
// and its components, built from options strings "key:value,..." (w, h, text, img, value, max, bot
// are read; looks are ignored). Draws nothing; the host presses, slides and lists what is visible.
using System;
using System.Collections.Generic;
using System.Globalization;
using com.ethereal.display.screen;

namespace com.ethereal.display.components {

	public class EthComponentManager {
		private readonly List<object> items = new List<object>();
		public bool visible = true;

		public EthComponentManager(EthComponentManager parent) {}

		public void useGroup(float x, float y, float w, float h) {}

		private T add<T>(T c, string name, float x, float y, string options) where T : EthComponent {
			c.init(name, x, y, options, this);
			items.Add(c);
			return c;
		}
		public EthButton AddButton(string name, float x, float y, string options) { return add(new EthButton(), name, x, y, options); }
		public EthLabel AddLabel(string text, float x, float y, string options) {
			EthLabel l = add(new EthLabel(), text, x, y, options);
			l.text = text;
			return l;
		}
		public EthTexture AddTexture(string name, float x, float y, string options) { return add(new EthTexture(), name, x, y, options); }
		public EthToggleButton AddToggleButton(string name, float x, float y, string options) { return add(new EthToggleButton(), name, x, y, options); }
		public EthScroll AddScroll(string name, float x, float y, float w, float h, string options) {
			EthScroll s = add(new EthScroll(this), name, x, y, options);
			s.w = w; s.h = h;
			return s;
		}
		public EthProgressBar AddProgressBar(string name, float x, float y, string options) { return add(new EthProgressBar(), name, x, y, options); }
		public EthSlider AddSlider(string name, float x, float y, string options) { return add(new EthSlider(), name, x, y, options); }
		public EthDialog AddDialog(string name, string text, string options) {
			EthDialog d = add(new EthDialog(), name, 0, 0, options);
			d.text = text;
			return d;
		}
		public void AddWindow(EthComponentManager window) { items.Add(window); }

		public void removeComponent(EthComponent component) { items.Remove(component); }
		public void removeAllComponents() { items.Clear(); }
		public void toBack(EthComponent component) {
			if (items.Remove(component)) items.Insert(0, component);
		}

		// What is visible, in order (managers and their holders included).
		internal void walk(List<EthComponent.Entry> list) {
			if (!visible) return;
			foreach (object o in items.ToArray()) {
				EthComponentManager m = o as EthComponentManager;
				if (m != null) m.walk(list);
				else if (((EthComponent)o).visible) ((EthComponent)o).walk(list);
			}
		}

		private EthComponent.Entry topmost(string name, Predicate<EthComponent.Entry> kind) {
			List<EthComponent.Entry> list = new List<EthComponent.Entry>();
			walk(list);
			return list.FindLast(e => e.name == name && kind(e));
		}

		// Host hook: taps the topmost visible button, toggle button or dialog button of that name.
		// The tap is handled at the next GUI step (EthGUIScreen.OnGUI), inside a frame, as in Unity.
		public bool press(string name) {
			EthComponent.Entry e = topmost(name, x => x.tap != null);
			if (e == null) return false;
			EthGUIScreen.atGUI(e.tap);
			return true;
		}

		// Host hook: the topmost visible slider of that name gets the value and calls its function,
		// at the next GUI step too.
		public bool slide(string name, float value) {
			EthComponent.Entry e = topmost(name, x => x.slider != null);
			if (e == null) return false;
			EthGUIScreen.atGUI(() => {
				e.slider.value = value;
				if (e.slider.function != null) e.slider.function(name, value);
			});
			return true;
		}

		// Host hook: every visible component in order, as {kind, name, text}.
		public List<string[]> listVisible() {
			List<EthComponent.Entry> list = new List<EthComponent.Entry>();
			walk(list);
			return list.ConvertAll(e => new string[] { e.kind, e.name, e.text ?? "" });
		}
	}

	public abstract class EthComponent {
		internal class Entry {
			public string kind, name, text;
			public Action tap;
			public EthSlider slider;
		}

		public string name;
		public float x, y;
		public bool visible = true;
		public EthComponentManager gui;
		public string text = "";
		internal float w, h;
		internal Dictionary<string, string> options;

		internal virtual void init(string name, float x, float y, string options, EthComponentManager gui) {
			this.name = name; this.x = x; this.y = y; this.gui = gui;
			this.options = new Dictionary<string, string>();
			foreach (string pair in (options ?? "").Split(',')) {
				int i = pair.IndexOf(':');
				if (i > 0) this.options[pair.Substring(0, i).Trim()] = pair.Substring(i + 1);
			}
			w = number("w", 0); h = number("h", 0);
			text = option("text", "");
		}
		internal string option(string key, string def) {
			string v;
			return options.TryGetValue(key, out v) ? v : def;
		}
		internal float number(string key, float def) {
			float v;
			return float.TryParse(option(key, ""), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : def;
		}
		internal static string show(float v) { return v.ToString(CultureInfo.InvariantCulture); }

		public void setY(float y) { this.y = y; }

		internal abstract string kind { get; }
		internal virtual string shown { get { return text; } }
		internal virtual Action tap { get { return null; } }
		internal virtual void walk(List<Entry> list) {
			list.Add(new Entry { kind = kind, name = name, text = shown, tap = tap, slider = this as EthSlider });
		}
	}

	public class EthButton : EthComponent {
		private Action<string> function;
		public EthButton setFunction(Action<string> function) { this.function = function; return this; }
		internal override string kind { get { return "Button"; } }
		internal override Action tap { get { return () => { if (function != null) function(name); }; } }
	}

	public class EthLabel : EthComponent {
		public EthLabel setText(string text) { this.text = text; return this; }
		internal override string kind { get { return "Label"; } }
	}

	public class EthTexture : EthComponent {
		private string img;
		internal override void init(string name, float x, float y, string options, EthComponentManager gui) {
			base.init(name, x, y, options, gui);
			img = option("img", "");
		}
		public void setTexture(string img, bool keepSize) { this.img = img; }
		internal override string kind { get { return "Texture"; } }
		internal override string shown { get { return img; } }
	}

	public class EthToggleButton : EthComponent {
		internal bool selected;
		internal EthToggleButtonGroup group;
		private Action<string> function;
		public EthToggleButton setFunction(Action<string> function) { this.function = function; return this; }
		internal override string kind { get { return "Toggle"; } }
		internal override string shown { get { return selected ? "selected" : ""; } }
		internal override Action tap {
			get {
				return () => {
					if (group != null) group.pressed(this);
					else selected = !selected;
					if (selected && function != null) function(name); // a press that only unselects calls nothing
				};
			}
		}
	}

	// A group that cannot unselect holds a selection: its first toggle whenever none is selected.
	public class EthToggleButtonGroup {
		private readonly List<EthToggleButton> toggles = new List<EthToggleButton>();
		private bool canUnselect = true;

		public EthToggleButtonGroup(bool multiple) {}

		public void addToggleButton(EthToggleButton toggle) {
			toggles.Add(toggle);
			toggle.group = this;
			hold();
		}
		public void setCanUnselect(bool canUnselect) {
			this.canUnselect = canUnselect;
			hold();
		}
		public void selectToggle(int index) {
			for (int i = 0; i < toggles.Count; i++) toggles[i].selected = i == index;
			hold();
		}
		private void hold() {
			if (!canUnselect && toggles.Count > 0 && getSelectedIndex() < 0) toggles[0].selected = true;
		}
		public int getSelectedIndex() { return toggles.FindIndex(t => t.selected); }

		internal void pressed(EthToggleButton toggle) {
			if (toggle.selected) { if (canUnselect) toggle.selected = false; }
			else selectToggle(toggles.IndexOf(toggle));
		}
	}

	public class EthScroll : EthComponent {
		public new EthComponentManager gui;
		public bool hideVerticalScrollbar;
		internal EthScroll(EthComponentManager holder) { gui = new EthComponentManager(holder); }
		internal override string kind { get { return "Scroll"; } }
		internal override void walk(List<Entry> list) {
			base.walk(list);
			gui.walk(list);
		}
	}

	public class EthProgressBar : EthComponent {
		private float value;
		internal override void init(string name, float x, float y, string options, EthComponentManager gui) {
			base.init(name, x, y, options, gui);
			value = number("value", 0);
		}
		public void setValue(float value) { this.value = value; }
		internal override string kind { get { return "ProgressBar"; } }
		internal override string shown { get { return show(value); } }
	}

	public class EthSlider : EthComponent {
		internal float value;
		internal Action<string, float> function;
		internal override void init(string name, float x, float y, string options, EthComponentManager gui) {
			base.init(name, x, y, options, gui);
			value = number("value", 0);
		}
		public EthSlider setFunction(Action<string, float> function) { this.function = function; return this; }
		public void setValue(float value) { this.value = value; }
		public float getValue() { return value; }
		internal override string kind { get { return "Slider"; } }
		internal override string shown { get { return show(value); } }
	}

	public class EthDialog : EthComponent {
		private Action<string> function;
		public void setFunction(Action<string> function) { this.function = function; }
		internal override string kind { get { return "Dialog"; } }
		internal override void walk(List<Entry> list) {
			base.walk(list);
			foreach (string bot in option("bot", "").Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries)) {
				string b = bot;
				list.Add(new Entry { kind = "DialogButton", name = b, text = "", tap = () => {
					gui.removeComponent(this);
					if (function != null) function(b);
				} });
			}
		}
	}
}
