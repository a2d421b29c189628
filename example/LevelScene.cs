/*
 * Builds a parking level the way the engine and level select would. The scene is cleared and
 * reloaded, and every field parking reads is filled with a fresh object named after that field.
 * One zero-length frame then runs Start. Run moves play forward in fixed 0.02-second frames
 * through Host, so callers give time in seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using MadLevelManager;

/// <summary>
/// The level scene as the engine loads it: parking's fields filled from the scene's objects, the
/// level picked as the level select does, and the first frame run.
/// </summary>
public static class LevelScene {

	public const int Index = 1;
	public const float FrameLength = 0.02f;

	public static parking Load (string level) {
		// This must come first: loading clears Host.objects, so any object made before it would
		// drop out of the scene.
		Application.LoadLevel (Index);
		MadLevel.arguments = level;
		// "L7" gives "Level 7", the name the tests look up in MadLevelProfile.
		MadLevel.currentLevelName = "Level " + level.Substring (1);
		GameObject controller = new GameObject ("controller");
		controller.AddComponent<AudioSource> ();
		parking p = controller.AddComponent<parking> ();
		p.Playercar = new GameObject ("Playercar");
		p.Playercar.AddComponent<Rigidbody> ();
		p.Playercar.AddComponent<AudioSource> ();
		p.Playercar.AddComponent<playerparking> ();
		p.Plyer = new GameObject ("Plyer");
		p.cam1 = new GameObject ("cam1");
		p.cam2 = new GameObject ("cam2");
		p.pcam = new GameObject ("pcam");
		p.success = new GameObject ("success");
		p.failed = new GameObject ("failed");
		p.pause = new GameObject ("pause");
		p.start = new GameObject ("start");
		p.rateus = new GameObject ("rateus");
		p.cfpp = new GameObject ("cfpp");
		p.joystick = new GameObject ("joystick");
		p.joystick.AddComponent<JoystickEvent> ().anim = p.joystick.AddComponent<Animator> ();
		p.easy = new GameObject ("easy");
		p.particles = new GameObject ("particles");
		p.parking_objects = new GameObject[0];
		p.pics = new GameObject[5];
		p.locations = new Transform[3];
		p.btn = new GameObject[3];
		for (int i = 0; i < 5; i++) {
			p.pics [i] = new GameObject ("pic" + i);
		}
		for (int i = 0; i < 3; i++) {
			p.locations [i] = new GameObject ("location" + i).transform;
			// Places the three start spots at (20,0,0), (40,0,-10) and (60,0,-20).
			p.locations [i].position = new Vector3 (20f * (i + 1), 0f, -10f * i);
			p.btn [i] = new GameObject ("btn" + i);
		}
		p.ohno = new AudioClip { name = "ohno" };
		p.Suces = new AudioClip { name = "Suces" };
		p.failsnd = new AudioClip { name = "failsnd" };
		p.fuel = new GameObject ("fuel").AddComponent<Scrollbar> ();
		p.bar = new GameObject ("bar").AddComponent<Scrollbar> ();
		p.PlayerHealth = 100f;
		new GameObject ("fbads").AddComponent<InterstitialAdTest> ();
		new GameObject ("lookAt").AddComponent<lookAt> ();
		// With zero seconds, deltaTime is 0, so Start runs on each active behaviour but no
		// WaitForSeconds wait gets shorter.
		Host.Frame (0f);
		return p;
	}

	/// <summary>Runs frames of FrameLength for the given seconds.</summary>
	public static void Run (float seconds) {
		// Rounds to whole frames, so 2.1 seconds gives 105 frames, and zero or negative seconds
		// run none.
		for (int i = (int)System.Math.Round (seconds / FrameLength); i > 0; i--) {
			Host.Frame (FrameLength);
		}
	}
}
