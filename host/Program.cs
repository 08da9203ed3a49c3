// The host start: builds the PotalScene as Unity would load it, then plays the player's part from
// typed commands, one a line (see README.md). Audio, ads, shares and Debug.Log print as they happen.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program {
	public static void Main() {
		Scenes.Start();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			try {
				Run(line);
			} catch (Exception e) {
				Console.WriteLine("error: " + e.Message);
			}
		}
		Application.Quit();
	}

	/// <summary>Carries out one command.</summary>
	public static void Run(string line) {
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		switch (w[0]) {
			case "frames": Engine.Frames(int.Parse(w[1])); break;
			case "click": On<Button>(w[1], w.Length > 2 ? int.Parse(w[2]) : 1).onClick.Invoke(); break;
			case "slider": On<Slider>(w[1], 1).value = Number(w[2]); break;
			case "drag":
				var scroll = On<ScrollRect>(w[1], 1);
				var drag = new PointerEventData { delta = new Vector2(Number(w[2]), 0) };
				scroll.OnBeginDrag(drag);
				scroll.content.anchoredPosition.x += drag.delta.x;
				scroll.OnEndDrag(drag);
				break;
			case "down": Input.mousePosition = new Vector3(Number(w[1]), Number(w[2])); Input.SetMouseButton(true); break;
			case "move": Input.mousePosition = new Vector3(Number(w[1]), Number(w[2])); break;
			case "up": Input.SetMouseButton(false); break;
			case "key": Input.HoldKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
			case "show": Show(); break;
			case "quit": Application.Quit(); break;
			default: Console.WriteLine("unknown command: " + w[0]); break;
		}
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>The component T on the count-th active object named name.</summary>
	static T On<T>(string name, int count) where T : Component {
		T found = Engine.ActiveObjects().Where(g => g.name == name).Select(g => g.GetComponent<T>())
			.Where(c => c != null).Skip(count - 1).FirstOrDefault();
		if (found == null) throw new ArgumentException("no active " + typeof(T).Name + " named " + name);
		return found;
	}

	/// <summary>Prints each active Text, Button, Slider and Image, and each visible sprite.</summary>
	static void Show() {
		Console.WriteLine("--- screen at frame {0}", Engine.frameCount);
		foreach (GameObject g in Engine.ActiveObjects()) {
			foreach (Component c in g.comps) {
				if (c is Text t) Console.WriteLine("text {0}: {1}", g.name, t.text.Replace("\n", " / "));
				if (c is Button) Console.WriteLine("button {0}", g.name);
				if (c is Slider s) Console.WriteLine("slider {0}: {1:0.00}", g.name, s.value);
				if (c is Image i) Console.WriteLine("image {0}: {1}{2}", g.name, i.sprite == null ? "none" : i.sprite.name, Tint(i.color));
				if (c is SpriteRenderer r && r.enabled && r.sprite != null)
					Console.WriteLine("sprite {0} at {1}{2}", r.sprite.name, (Vector2)g.transform.position, Tint(r.color));
			}
		}
	}

	static string Tint(Color c) { return c.r == 1 && c.g == 1 && c.b == 1 && c.a == 1 ? "" : " " + c; }
}
