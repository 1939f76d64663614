using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds the scene and plays it on typed input, one action a line, standing in for the
/// keyboard and mouse. After each wait it prints the HUD and any text that has become visible.
/// </summary>
public class Program {

	static readonly string[] buttons = { "Fire1", "Fire2", "space" };
	bool aiming;
	Vector3 aim;
	readonly HashSet<string> shown = new HashSet<string>();

	public static void Main() {
		Scene.Build();
		Program play = new Program();
		string line;
		while ((line = Console.ReadLine()) != null)
			foreach (string output in play.Do(line))
				Console.WriteLine(output);
	}

	public List<string> Do(string line) {
		var output = new List<string>();
		// Spaces and tabs both split words and empty ones are dropped, so a blank line gives no
		// words and no output at all.
		string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		float a = 0f, b = 0f;
		// a and b are set only when there are exactly three words and both parse; only the aim
		// branch reads both.
		bool numbers = w.Length == 3 && Number(w[1], out a) && Number(w[2], out b);
		if (w.Length == 2 && w[0] == "click" && w[1] == "start") {
			Button start = viewController.S.start;
			if (start.gameObject.activeInHierarchy)
				start.onClick.Invoke();
			else
				output.Add("the Start button is not shown");
		} else if (w.Length == 3 && w[0] == "axis" && (w[1] == "Horizontal" || w[1] == "Vertical") && Number(w[2], out a)) {
			Input.SetAxis(w[1], a);
		} else if (w.Length == 2 && w[0] == "hold" && Array.IndexOf(buttons, w[1]) >= 0) {
			Input.Press(w[1]);
		} else if (w.Length == 2 && w[0] == "release" && Array.IndexOf(buttons, w[1]) >= 0) {
			Input.Release(w[1]);
		} else if (w.Length == 3 && w[0] == "aim" && numbers) {
			aiming = true;
			aim = new Vector3(a, 0f, b);
		} else if (w.Length == 2 && w[0] == "wait" && Number(w[1], out a) && a >= 0f) {
			// A negative wait falls through to the unknown-input message. The HUD prints only
			// after a wait, so the other actions show nothing until time passes.
			Engine.Run(a, Aim);
			Screen(output);
		} else if (w.Length > 0) {
			output.Add("unknown input, skipped: " + line.Trim());
		}
		return output;
	}

	static bool Number(string s, out float f) {
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
	}

	// Keeps the mouse over the aimed ground point as the camera moves.
	void Aim() {
		if (aiming)
			Input.mousePosition = Camera.main.WorldToScreenPoint(aim);
	}

	void Screen(List<string> output) {
		viewController view = viewController.S;
		PlayerController player = PlayerController.S;
		string hud = "title screen";
		if (view.healthBar.gameObject.activeInHierarchy)
			hud = string.Format(CultureInfo.InvariantCulture, "health {0:0} | nuke {1:0.0}/{2:0} | fuel {3:0} | kills {4} | deaths {5}",
				view.healthBar.value, view.nukeBar.value, view.nukeBar.maxValue, view.fuelBar.value, view.killsText.text, view.deathsText.text);
		else if (view.endCanvas.gameObject.activeInHierarchy)
			hud = "end screen";
		string tank = view.gameStatus == gameMode.play ? player.transform.position.ToString() : "-";
		output.Add(string.Format(CultureInfo.InvariantCulture, "[{0:0.00} s] {1} | level {2} | tank {3} | enemies {4} | spawners {5}",
			Time.time, hud, UnityEngine.Object.FindObjectsOfType<_LevelManager>()[0].level, tank,
			UnityEngine.Object.FindObjectsOfType<enemy>().Length, UnityEngine.Object.FindObjectsOfType<spawnerController>().Length));

		// Texts of the credits and the end screen, once each time they show.
		var visible = new HashSet<string>();
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>()) {
			// && binds before ||: a text beside the health bar is skipped unless it fades, and
			// empty texts or those below half alpha are always skipped.
			if (t.color.a < 0.5f || t.text == "" || t.transform.parent == view.healthBar.transform.parent && t.GetComponent<GameCompleteColorLerper>() == null)
				continue;
			string mark = "";
			if (t.gameObject.name.StartsWith("Achievement "))
				mark = t.color == new Color(148f / 255f, 1f, 148f / 255f) ? " (earned)" : " (missed)";
			string entry = "  " + t.gameObject.name + ": " + t.text + mark;
			visible.Add(entry);
			if (!shown.Contains(entry))
				output.Add(entry);
		}
		// Replacing rather than adding means a text that hides and then shows again is printed
		// again.
		shown.Clear();
		shown.UnionWith(visible);
	}
}
