/*
 * Runs the scene from text commands. The constructor registers and loads "Main" and runs its first
 * second; each Do call then splits a line and hands it to tap, type, stick, wait or look. Tap,
 * Type and Look all find widgets through onScreen, which walks the Canvas tree parents first and
 * keeps only active, unscaled-to-zero objects with slash-joined name paths. Stick only stores the
 * axes, and Wait applies them each 1/30 s frame before stepping the host, so a stick with no later
 * wait moves nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The engine's part: loads the scene, steps frames of stand-in time, delivers taps, typing and
/// the stick, and prints what is on screen.
/// </summary>
public class Game {

	public const float FRAME = 1f / 30f;
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;
	float stickX, stickY;

	/// <summary>
	/// Loads "Main" and lets its first second run.
	/// </summary>
	public Game() {
		Host.RegisterScene("Main", MainScene.build);
		Host.LoadScene("Main");
		Wait(1f);
	}

	/// <summary>
	/// Runs one command line; false on quit.
	/// </summary>
	public bool Do(string line) {
		// Splits off only the command word, so "type" gets its text with inner spaces intact while
		// the other commands split the rest on spaces.
		string[] w = line.Trim().Split(' ', 2);
		string arg = w.Length > 1 ? w[1] : "";
		string[] args = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w[0]) {
		case "tap": Tap(args[0], args.Length > 1 ? int.Parse(args[1]) : 1); break;
		case "type": Type(arg); break;
		case "stick": Stick(float.Parse(args[0], inv), float.Parse(args[1], inv)); break;
		case "wait": Wait(float.Parse(args[0], inv)); break;
		case "look": Look(); break;
		case "quit": return false;
		case "": break;
		default: Console.WriteLine("unknown command: " + w[0]); break;
		}
		return true;
	}

	public void Tap(string name, int n = 1) {
		Button b = onScreen().Where(s => matches(s.Item2, name)).Select(s => s.Item1.GetComponent<Button>())
			.Where(x => x != null && x.enabled).Skip(n - 1).FirstOrDefault();
		if (b == null) {
			Console.WriteLine("not on screen: " + name);
			return;
		}
		b.onClick.Invoke();
	}

	public void Type(string text) {
		// Fills the first InputField in on-screen order, whichever view it belongs to.
		InputField field = onScreen().Select(t => t.Item1.GetComponent<InputField>()).FirstOrDefault(f => f != null);
		if (field == null) {
			Console.WriteLine("not on screen: InputField");
			return;
		}
		field.text = text;
	}

	public void Stick(float x, float y) {
		stickX = x;
		stickY = y;
	}

	/// <summary>
	/// The stick counts only while the joystick is shown.
	/// </summary>
	public void Wait(float seconds) {
		// Runs about seconds / FRAME steps, with the half-frame margin absorbing float drift:
		// Wait(1f) loops while t < 0.9833, so t = 0 … 29/30 gives 30 steps; Wait(0.01f) gives
		// none.
		for (float t = 0f; t < seconds - FRAME / 2; t += FRAME) {
			// The first Image under the rig decides; MainScene creates it disabled, so the stick
			// reads as zero until something enables it.
			bool shown = GameObject.Find("MobileSingleStickControlRig").transform.GetComponentInChildren<Image>().enabled;
			CrossPlatformInputManager.SetAxis("Horizontal", shown ? stickX : 0f);
			CrossPlatformInputManager.SetAxis("Vertical", shown ? stickY : 0f);
			Host.Step(FRAME);
		}
	}

	public void Look() {
		foreach ((Transform t, string path) in onScreen()) {
			Text text = t.GetComponent<Text>();
			if (text != null && text.enabled) {
				Console.WriteLine(path + ": " + text.text);
			}
			Button b = t.GetComponent<Button>();
			if (b != null) {
				Sprite sprite = t.GetComponent<Image>()?.sprite;
				Console.WriteLine("[button" + (b.enabled ? "] " : " off] ") + t.gameObject.name + (sprite != null ? " " + sprite.name : ""));
			}
		}
		Transform elephant = GameObject.FindWithTag("Player").transform;
		Console.WriteLine("elephant at " + elephant.position + " scale " + elephant.localScale.x.ToString("F4", inv));
		Console.WriteLine("camera at " + Camera.main.transform.position);
		// Lists root objects that carry a Rigidbody; MainScene gives one only to its food prefabs,
		// which are out of the scene, so these are their spawned copies.
		foreach (GameObject food in Host.Roots.Where(o => o.GetComponent<Rigidbody>() != null)) {
			Console.WriteLine(food.name + " at " + food.transform.position);
		}
	}

	static bool matches(string path, string name) {
		// Matches the full path or its last segments: "YesButton" matches
		// "NameInputView/YesButton" but not "NameInputView/XYesButton".
		return path == name || path.EndsWith("/" + name);
	}

	/// <summary>
	/// What under the Canvas is shown: active and not scaled to zero, with its path.
	/// </summary>
	static List<(Transform, string)> onScreen() {
		List<(Transform, string)> list = new List<(Transform, string)>();
		foreach (Transform t in GameObject.Find("Canvas").transform) {
			collect(t, t.gameObject.name, list);
		}
		return list;
	}

	static void collect(Transform t, string path, List<(Transform, string)> list) {
		// Returning here prunes the whole subtree, so a hidden parent hides all its children; the
		// dialog's Container, built at scale 0, keeps its buttons untappable until it is scaled
		// up.
		if (!t.gameObject.activeSelf || t.localScale.x == 0f || t.localScale.y == 0f) {
			return;
		}
		list.Add((t, path));
		foreach (Transform child in t) {
			collect(child, path + "/" + child.gameObject.name, list);
		}
	}

}
