// The typed commands of the start: frames N, click PATH, key NAME, swipe DIRECTION, show PATH,
// send PATH METHOD TEXT. Each answers with one line; the game's own log lines come as they happen.
using System;
using UnityEngine;

public static class Commands
{
	/// <summary>The command's word, then its argument: the rest of the line.</summary>
	public static string Run(string line)
	{
		int space = line.IndexOf(' ');
		string command = space < 0 ? line : line.Substring(0, space);
		string arg = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
		switch (command)
		{
			case "frames":
				int count;
				if (!int.TryParse(arg, out count)) return "frames takes a number";
				for (int i = 0; i < count && !Engine.quit; i++) Engine.Frame();
				return Status();
			case "click":
				string clicked = null;
				Engine.Frame(() => clicked = Click(arg));
				return clicked ?? Status();
			case "key":
				KeyCode key;
				if (!Enum.TryParse(arg, out key)) return "unknown key: " + arg;
				Engine.Press(key);
				Engine.Frame();
				return Status();
			case "swipe":
				FingerGestures.SwipeDirection direction;
				if (!Enum.TryParse(arg, out direction)) return "unknown swipe: " + arg;
				Engine.Frame(() => FingerGestures.Swipe(direction));
				return Status();
			case "show":
				GameObject shown = Find(arg);
				return shown == null ? "no object at " + arg : Describe(shown);
			case "send":
				string sent = null;
				Engine.Frame(() => sent = Send(arg.Split(' ')));
				return sent ?? Status();
			default:
				return "unknown command: " + command;
		}
	}

	/// <summary>Taps the active button at that path; null when it was tapped.</summary>
	public static string Click(string path)
	{
		GameObject button = GameObject.Find(path);
		if (button == null) return "no active object at " + path;
		UIEventListener listener = button.GetComponent<UIEventListener>();
		if (listener == null || listener.onClick == null) return path + " is not a button";
		listener.onClick(button);
		return null;
	}

	/// <summary>PATH METHOD TEXT: the path is the shortest run of words that names an object.</summary>
	static string Send(string[] words)
	{
		for (int i = 1; i < words.Length; i++)
		{
			GameObject target = Find(string.Join(" ", words, 0, i));
			if (target == null) continue;
			target.SendMessage(words[i], i + 1 < words.Length ? string.Join(" ", words, i + 1, words.Length - i - 1) : null);
			return null;
		}
		return "send takes PATH METHOD TEXT, PATH naming an object";
	}

	/// <summary>The object at that path, active or not, below the nearest active object on it.</summary>
	public static GameObject Find(string path)
	{
		string[] parts = path.Trim('/').Split('/');
		for (int i = parts.Length; i > 0; i--)
		{
			GameObject found = GameObject.Find(string.Join("/", parts, 0, i));
			if (found == null) continue;
			if (i == parts.Length) return found;
			Transform child = found.transform.FindChild(string.Join("/", parts, i, parts.Length - i));
			return child == null ? null : child.gameObject;
		}
		return null;
	}

	public static string Describe(GameObject go)
	{
		string text = go.name + ": " + (go.activeInHierarchy ? "active" : "inactive") + ", position " + go.transform.position;
		UILabel label = go.GetComponent<UILabel>();
		if (label != null) text += ", text \"" + label.text + "\"";
		UISlider slider = go.GetComponent<UISlider>();
		if (slider != null) text += ", value " + slider.value;
		UISprite sprite = go.GetComponent<UISprite>();
		if (sprite != null) text += ", sprite " + sprite.spriteName;
		return text;
	}

	static string Status() { return "[scene " + Engine.loadedLevelName + ", frame " + Engine.frameCount + "]"; }
}
