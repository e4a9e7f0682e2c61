// The device's part of the start: turns input lines into taps, keys, the finger, opened push notifications and
// waiting, and prints the screen (the active objects with their labels' texts, sprites' names and text fields' input).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using OneSignalPush;
using UnityEngine;

public class Device
{
	readonly TextWriter output;
	Vector3 finger;

	public Device(TextWriter output) { this.output = output; }

	public void Command(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		string rest = line.Trim().Substring(words[0].Length).Trim();
		switch (words[0])
		{
		case "tap":
			GameObject go = Pick(rest);
			// A shown popup covers the screen: what lies under the topmost one cannot be touched.
			PopupBase top = PopupManager.GetInstance<PopupBase>();
			if (go == null) output.WriteLine("no active object " + rest);
			else if (top != null && !go.transform.IsChildOf(top.transform)) output.WriteLine(rest + " lies under " + top.name);
			else UICamera.Notify(go, "OnClick", null);
			EngineLoop.Frame();
			break;
		case "key":
			KeyCode key;
			if (!Enum.TryParse(rest, true, out key)) output.WriteLine("no key " + rest + " on this device: " + string.Join(", ", Enum.GetNames(typeof(KeyCode))));
			else Input.PressKey(key);
			EngineLoop.Run(2 * EngineLoop.FrameTime);
			break;
		case "touch":
		case "drag":
			finger = new Vector3(Number(words[1]), Number(words[2]), 0);
			Input.SetFinger(finger, true);
			EngineLoop.Frame();
			break;
		case "release":
			Input.SetFinger(finger, false);
			EngineLoop.Frame();
			break;
		case "push":
			var data = new Dictionary<string, object>();
			for (int i = 1; i < words.Length; ++i)
			{
				int eq = words[i].IndexOf('=');
				if (eq > 0) data[words[i].Substring(0, eq)] = words[i].Substring(eq + 1);
			}
			OneSignal.OpenNotification(data);
			EngineLoop.Frame();
			break;
		case "type":
			if (UIInput.selection == null) output.WriteLine("no text field selected: tap one first");
			else UIInput.selection.value = rest;
			EngineLoop.Frame();
			break;
		case "wait":
			EngineLoop.Run(Number(rest));
			break;
		case "screen":
			foreach (string shown in Screen())
				output.WriteLine(shown);
			break;
		case "quit":
			Application.Quit();
			break;
		default:
			output.WriteLine("commands: tap <path> [#n], key <KeyCode>, touch x y, drag x y, release, push k=v ..., type <text>, wait <seconds>, screen, quit");
			break;
		}
	}

	// "<path> #n": the n-th (from 0) of the active objects whose path ends with <path>, in screen order, where several
	// are alike (the camp's slots, the items of a list).
	static GameObject Pick(string path)
	{
		int mark = path.LastIndexOf(" #"), n;
		if (mark < 0 || !int.TryParse(path.Substring(mark + 2), out n)) return EngineLoop.Find(path);
		var found = new List<GameObject>();
		foreach (GameObject root in EngineLoop.Roots())
			Matches(root, path.Substring(0, mark), found);
		return n < found.Count ? found[n] : null;
	}

	static void Matches(GameObject go, string path, List<GameObject> found)
	{
		if (!go.activeSelf) return;
		string p = EngineLoop.PathOf(go);
		if (p == path || p.EndsWith("/" + path)) found.Add(go);
		foreach (Transform child in go.transform)
			Matches(child.gameObject, path, found);
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// What the renderer would show: each active object with a label's text, a sprite's name, a toggle's state or a tap
	// handler.
	public static List<string> Screen()
	{
		var lines = new List<string>();
		foreach (GameObject root in EngineLoop.Roots())
			Collect(root, lines);
		return lines;
	}

	static void Collect(GameObject go, List<string> lines)
	{
		if (!go.activeSelf) return;
		// A panel faded out shows nothing of what it holds.
		foreach (UIPanel panel in go.GetComponents<UIPanel>())
			if (panel.alpha <= 0f) return;
		string shown = "";
		foreach (UILabel label in go.GetComponents<UILabel>())
			if (label.enabled && !string.IsNullOrEmpty(label.text)) shown += " \"" + label.text.Replace("\n", "\\n") + "\"";
		foreach (UIInput input in go.GetComponents<UIInput>())
			shown += " (input \"" + input.value + "\")";
		foreach (UISprite sprite in go.GetComponents<UISprite>())
			if (sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName)) shown += " [" + sprite.spriteName + "]";
		foreach (UIToggle toggle in go.GetComponents<UIToggle>())
			shown += toggle.value ? " <on>" : " <off>";
		// A tap does something where a handler listens and no button of the object is disabled (UIButton.isEnabled).
		bool tap = false, enabled = true;
		foreach (UIEventListener listener in go.GetComponents<UIEventListener>())
			tap |= listener.onClick != null;
		foreach (UIButton button in go.GetComponents<UIButton>())
		{
			tap |= button.onClick.Count > 0;
			enabled &= button.isEnabled;
		}
		if (tap && enabled) shown += " (tap)";
		if (shown.Length > 0) lines.Add(EngineLoop.PathOf(go) + shown);
		foreach (Transform child in go.transform)
			Collect(child.gameObject, lines);
	}
}
