// The start: does the engine's part for Manotas. Builds the scene that Unity would load, adds
// GameController to it, runs frames of 0.02 s and feeds the user's commands from standard input.
using System;
using System.Globalization;
using UnityEngine;
using com.ethereal.audio.ethAudio;

/// <summary>
/// Each helper turns one host command into engine input and then advances at least one frame, so
/// the scripts see the input before the next command is read.
/// </summary>
public static class Scene {

	/// <summary>
	/// Equal to the stub engine's fixed step, so each runFrame(FRAME) gives exactly one FixedUpdate
	/// and one physics step.
	/// </summary>
	public const float FRAME = 0.02f;

	// Centre of the platform: every position the scripts use lies on it
	public const float CENTER_X = -1.05f;
	public const float CENTER_Z = -5.65f;
	public const float SIZE = 12f;

	// Empties the engine and lays the scene: camera, six stages, spawn point, fall trigger and GameController
	public static void build() {
		Engine.reset();
		// Every height below is taken from this value, so the platform's top face, the spawn
		// point, the fall trigger and the camera move together if it changes.
		float top = GameController.posYUser;

		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		Camera cam = camera.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 8f;
		// Twenty units above the platform and turned 90 degrees about x, the camera looks straight
		// down; an orthographic size of 8 shows 16 units top to bottom, more than the 12-unit
		// platform.
		camera.transform.position = new Vector3(CENTER_X, top + 20f, CENTER_Z);
		camera.transform.eulerAngles = new Vector3(90f, 0f, 0f);

		// Six stage objects, Mundo1 to Mundo6, all on layer 9 and at the same spot; each box is 1
		// thick and centred 0.5 below top, so its upper face lies exactly at top.
		for (int i = 1; i <= 6; i++) {
			GameObject stage = new GameObject("Mundo" + i);
			stage.layer = 9;
			stage.transform.position = new Vector3(CENTER_X, top - 0.5f, CENTER_Z);
			stage.AddComponent<BoxCollider>().size = new Vector3(SIZE, 1f, SIZE);
		}

		new GameObject("SpawnPoint").transform.position = new Vector3(CENTER_X, top, CENTER_Z);

		// Four units under the platform and 200 units wide, this trigger catches anything that
		// drops off the 12 by 12 platform.
		GameObject fall = new GameObject("TriggerFall");
		fall.transform.position = new Vector3(CENTER_X, top - 4f, CENTER_Z);
		BoxCollider fallBox = fall.AddComponent<BoxCollider>();
		fallBox.size = new Vector3(200f, 1f, 200f);
		fallBox.isTrigger = true;

		// GameController is added last, after the objects it may look up, and the frame run next
		// gives it its Start.
		new GameObject("GameController").AddComponent<GameController>();
		Engine.runFrame(FRAME);
	}

	public static void wait(float seconds) {
		// Frames run while t is below seconds minus half a frame, which absorbs float drift: 1 s
		// gives 50 frames, 0.03 s gives one, and 0.01 s or less gives none.
		for (float t = 0; t < seconds - FRAME / 2; t += FRAME) {
			Engine.runFrame(FRAME);
		}
	}

	// A finger held at a screen point for some seconds, then lifted
	public static void touch(float x, float y, float seconds) {
		Input.setTouch(0, new Vector2(x, y));
		// At least one frame with the finger down, so the Began phase reaches the scripts even for
		// a zero duration.
		wait(Math.Max(seconds, FRAME));
		Input.releaseTouch(0);
		Engine.runFrame(FRAME);
	}

	public static void key(KeyCode key) {
		Input.setKey(key, true);
		Engine.runFrame(FRAME);
		Input.setKey(key, false);
		Engine.runFrame(FRAME);
	}

	public static bool tap(string name) {
		bool pressed = GameController.instance.gui.press(name);
		Engine.runFrame(FRAME);
		return pressed;
	}

	public static bool slide(string name, float value) {
		bool moved = GameController.instance.gui.slide(name, value);
		Engine.runFrame(FRAME);
		return moved;
	}

	public static string show() {
		System.Text.StringBuilder screen = new System.Text.StringBuilder();
		foreach (string[] c in GameController.instance.gui.listVisible()) {
			// The third field is dropped when empty or equal to the second, newlines become
			// spaces, and the colon appears only when both remain: a second field Play and a third
			// Start now give Play: Start now after the first field.
			string text = string.IsNullOrEmpty(c[2]) || c[2] == c[1] ? "" : c[2].Replace("\n", " ");
			screen.AppendLine(c[0] + " " + c[1].Replace("\n", " ") + (c[1] != "" && text != "" ? ": " : "") + text);
		}
		foreach (Character c in UnityEngine.Object.FindObjectsOfType(typeof(Character)) as Character[]) {
			Vector3 p = c.transform.position;
			screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} at ({1:0.00}, {2:0.00}, {3:0.00}) {4}",
				c.name, p.x, p.y, p.z, c.getFalling() ? "falling" : "standing"));
		}
		EthAudio audio = EthAudio.getInstance();
		screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "music {0} volume {1:0}, effects volume {2:0}",
			audio.currentMusic, audio.musicVolume, audio.effectsVolume));
		return screen.ToString();
	}
}

public static class Program {

	public static void Main() {
		Scene.build();
		string line;
		// Stops at end of input or once a script has called Application.Quit.
		while (!Application.quitCalled && (line = Console.ReadLine()) != null) {
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			// A word that is not a number, or a command short of words, prints the line back after
			// a question mark; any other exception is not caught here.
			try {
				run(words);
			} catch (FormatException) {
				Console.WriteLine("? " + line);
			} catch (IndexOutOfRangeException) {
				Console.WriteLine("? " + line);
			}
		}
	}

	private static float number(string word) {
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	private static void run(string[] words) {
		// All words after the command, joined by single spaces, so names may hold spaces; for a
		// one-word line it is empty.
		string rest = string.Join(" ", words, 1, words.Length - 1);
		switch (words[0]) {
		case "tap":
			if (!Scene.tap(rest)) Console.WriteLine("nothing to tap named " + rest);
			break;
		case "slide":
			// Needs a name and a number; with fewer words, words[2] throws
			// IndexOutOfRangeException, which Main catches.
			if (!Scene.slide(words[1], number(words[2]))) Console.WriteLine("no slider named " + words[1]);
			break;
		case "touch":
			Scene.touch(number(words[1]), number(words[2]), number(words[3]));
			break;
		case "key":
			if (rest == "escape") Scene.key(KeyCode.Escape);
			else Console.WriteLine("? key " + rest);
			break;
		case "wait":
			Scene.wait(number(words[1]));
			break;
		case "show":
			Console.Write(Scene.show());
			Console.WriteLine();
			break;
		default:
			Console.WriteLine("commands: tap NAME, slide NAME VALUE, touch X Y SECONDS, key escape, wait SECONDS, show");
			break;
		}
	}
}
