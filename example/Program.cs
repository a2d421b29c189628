/*
 * Plays one parking level from command-line actions and prints a state line after each one. Main
 * loads the level through LevelScene. Each action is either a built-in step (a wait, a pickup, a
 * collision or an Escape press) or a public no-argument method of parking or playerparking, called
 * by reflection. An empty Host.objects after an action means a scene load happened: the same level
 * is rebuilt, and any other scene ends the run. Show reads and clears the stub recorders, so each
 * line reports only what happened since the line before.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using MadLevelManager;

/// <summary>
/// Plays one parking level from the command line: the engine's part on the stand-in, one line of
/// what the player sees after each action.
/// </summary>
public static class Program {

	const string Usage = "usage: dotnet run --project example -- [android] L1..L10 ACTION...\n" +
		"ACTION: wait:SECONDS, pickup, hit, hit:TAG, escape, or a button of parking or playerparking (startok, paused, resume, ...)";

	/// <summary>
	/// Seconds of play since the level was loaded, counted only by wait and escape; pickups, hits
	/// and buttons add nothing.
	/// </summary>
	static float played;

	public static int Main (string[] args) {
		List<string> rest = args.ToList ();
		if (rest.Count > 0 && rest [0] == "android") {
			Application.platform = RuntimePlatform.Android;
			rest.RemoveAt (0);
		}
		int n;
		// Accepts only L1 to L10; "L0", "L11" or "X3" print the usage and return 1.
		if (rest.Count == 0 || !rest [0].StartsWith ("L") || !int.TryParse (rest [0].Substring (1), out n) || n < 1 || n > 10) {
			Console.Error.WriteLine (Usage);
			return 1;
		}
		string level = rest [0];
		parking p = LevelScene.Load (level);
		Show ("load " + level, p);
		foreach (string action in rest.Skip (1)) {
			float seconds;
			// DeclaredOnly keeps inherited members out. The built-in actions below are tested
			// before this lookup is used, so they win over a method with the same name.
			MethodInfo button = typeof(parking).GetMethod (action, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
			object target = p;
			if (button == null) {
				button = typeof(playerparking).GetMethod (action, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
				target = p.Playercar.GetComponent<playerparking> ();
			}
			// A wait whose number does not parse falls through to the button lookup, so the run
			// ends as an unknown action.
			if (action.StartsWith ("wait:") && float.TryParse (action.Substring (5), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds)) {
				LevelScene.Run (seconds);
				played += seconds;
			} else if (action == "pickup") {
				p.Updateplayer (1);
			} else if (action == "hit" || action.StartsWith ("hit:")) {
				string tag = action == "hit" ? "building" : action.Substring (4);
				Host.Collide (p.Playercar, new GameObject (tag) { tag = tag });
			} else if (action == "escape") {
				// The key is held for one frame so GetKeyDown fires once, then released for one
				// frame so a later escape counts again.
				Host.keys.Add (KeyCode.Escape);
				Host.Frame (LevelScene.FrameLength);
				Host.keys.Remove (KeyCode.Escape);
				Host.Frame (LevelScene.FrameLength);
				played += 2 * LevelScene.FrameLength;
			} else if (button != null) {
				try {
					button.Invoke (target, null);
				} catch (TargetInvocationException e) {
					Console.WriteLine ("exception in " + action + ": " + e.InnerException.Message);
				}
			} else {
				Console.Error.WriteLine ("unknown action: " + action + "\n" + Usage);
				return 1;
			}
			if (Host.objects.Count == 0) {
				if (Application.loadedLevel != LevelScene.Index) {
					Show (action, p);
					Console.WriteLine ("scene loaded: " + (Application.loadedLevelName ?? Application.loadedLevel.ToString ()) + ", which is not part of this code; the run ends");
					return 0;
				}
				p = LevelScene.Load (level);
				played = 0f;
			}
			Show (action, p);
		}
		return 0;
	}

	static void Show (string action, parking p) {
		AudioSource[] sources = { p.GetComponent<AudioSource> (), p.Playercar.GetComponent<AudioSource> () };
		// Collects the clips played on both sources since the last line; repeats are printed as,
		// for example, "ohno x2".
		List<string> sounds = sources.SelectMany (s => s.played).Select (c => c.name).ToList ();
		foreach (AudioSource s in sources) {
			s.played.Clear ();
		}
		GameObject[] screens = { p.start, p.pause, p.success, p.failed, p.rateus };
		// Fuel seconds are the bar size times 200, so a bar of 0.75 prints 150.0s.
		Console.WriteLine (string.Format (System.Globalization.CultureInfo.InvariantCulture,
			"{0} | t {1:0.00}s, time scale {2} | fuel {3:0.0}s, bar {4:0.00} | health {5}, bar {6:0.00} | b {7} | pics [{8}] | screens [{9}] | {10}{11} | attack {12} | sounds [{13}] | ads [{14}]{15} | {16}, TotalScore {17}",
			action, played, Time.timeScale, p.fuel.size * 200f, p.fuel.size, p.PlayerHealth, p.bar.size, p.b,
			string.Join (" ", Enumerable.Range (0, p.pics.Length).Where (i => p.pics [i].activeSelf)),
			string.Join (" ", screens.Where (g => g.activeSelf).Select (g => g.name)),
			p.Playercar.activeSelf ? "car" : "walking",
			p.Playercar.GetComponent<Rigidbody> ().constraints == RigidbodyConstraints.FreezeAll ? " (frozen)" : "",
			p.joystick.GetComponent<JoystickEvent> ().anim.GetBool ("attack") ? "on" : "off",
			string.Join (", ", sounds.GroupBy (s => s).Select (g => g.Count () > 1 ? g.Key + " x" + g.Count () : g.Key)),
			string.Join (", ", AdLog.shown),
			Application.openedURL == null ? "" : " | opened " + Application.openedURL,
			MadLevelProfile.IsCompleted (MadLevel.currentLevelName) ? "completed" : "not completed",
			PlayerPrefs.GetInt ("TotalScore")));
		AdLog.shown.Clear ();
		Application.openedURL = null;
	}
}
