using System.Linq;
using UnityEngine;
using MadLevelManager;
using Xunit;

public class LevelTests {

	static parking Load (string level, bool android = false) {
		Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
		AdLog.shown.Clear ();
		return LevelScene.Load (level);
	}

	/// <summary>Loads the level and presses startok once the start screen shows.</summary>
	static parking Play (string level, bool android = false) {
		parking p = Load (level, android);
		LevelScene.Run (2.1f);
		p.startok ();
		return p;
	}

	static void Pickup (parking p) {
		p.Updateplayer (1);
		// One frame after the pickup lets Update act on it before the test checks the targets.
		Host.Frame (LevelScene.FrameLength);
	}

	static bool Frozen (parking p) {
		return p.Playercar.GetComponent<Rigidbody> ().constraints == RigidbodyConstraints.FreezeAll;
	}

	static string[] Sounds (GameObject g) {
		return g.GetComponent<AudioSource> ().played.Select (c => c.name).ToArray ();
	}

	static int[] Shown (parking p) {
		return Enumerable.Range (0, 5).Where (i => p.pics [i].activeSelf).ToArray ();
	}

	/// <summary>
	/// A location of -1 means the car stays unturned at the origin (L1). Otherwise it stands on
	/// locations[location], turned 180 degrees about y, and pics 0 to targets-1 show.
	/// </summary>
	[Theory]
	[InlineData ("L1", -1, 1)]
	[InlineData ("L2", 0, 2)]
	[InlineData ("L3", 1, 2)]
	[InlineData ("L4", 2, 3)]
	[InlineData ("L5", 0, 3)]
	[InlineData ("L6", 1, 4)]
	[InlineData ("L7", 2, 4)]
	[InlineData ("L8", 0, 5)]
	[InlineData ("L9", 1, 5)]
	[InlineData ("L10", 2, 5)]
	public void LevelStartPlacesTheCarAndShowsTheTargets (string level, int location, int targets) {
		// Orientation is static, so it is reset first; the LandscapeLeft check then proves that
		// the load set it.
		Screen.orientation = ScreenOrientation.AutoRotation;
		parking p = Load (level);
		Transform car = p.Playercar.transform;
		Assert.Equal (location < 0 ? new Vector3 () : p.locations [location].position, car.position);
		Assert.Equal (location < 0 ? 0f : 180f, car.rotation.eulerAngles.y);
		Assert.Equal (Enumerable.Range (0, targets), Shown (p));
		Assert.True (Frozen (p));
		GameObject[] parts = p.btn.Concat (new[] { p.cam1, p.cam2, p.pcam, p.Plyer, p.joystick, p.easy }).ToArray ();
		Assert.Equal (new[] { "btn0", "cam1" }, parts.Where (g => g.activeSelf).Select (g => g.name));
		Assert.Equal (ScreenOrientation.LandscapeLeft, Screen.orientation);
		Assert.Equal (1f, Time.timeScale);
		Assert.Equal (1f, p.fuel.size);
		Assert.Equal (1f, p.bar.size);
		Assert.Empty (AdLog.shown);
	}

	[Fact]
	public void StartScreenStopsTimeUntilStartok () {
		parking p = Load ("L1");
		LevelScene.Run (1.9f);
		Assert.False (p.start.activeSelf);
		LevelScene.Run (0.2f);
		Assert.True (p.start.activeSelf);
		Assert.Equal (0f, Time.timeScale);
		p.startok ();
		Assert.False (p.start.activeSelf);
		Assert.Equal (1f, Time.timeScale);
		Assert.False (Frozen (p));
		Assert.Equal (new[] { "Chartboost" }, AdLog.shown);
	}

	[Fact]
	public void FuelBarIsSecondsLeftOutOf200 () {
		parking p = Play ("L1");
		LevelScene.Run (48f);
		// Precision 2 rounds both sides to two decimals. Any size in [0.745, 0.755) passes, which
		// is about 149 to 151 of the 200 seconds.
		Assert.Equal (0.75f, p.fuel.size, 2);
	}

	[Fact]
	public void LastTargetWinsOnce () {
		parking p = Play ("L2");
		// Set to 7 first, so reading 0 after the win shows the score was reset and not just left
		// at the default.
		PlayerPrefs.SetInt ("TotalScore", 7);
		Pickup (p);
		Assert.Equal (new[] { 1 }, Shown (p));
		Pickup (p);
		Assert.Empty (Shown (p));
		Assert.True (p.cam2.activeSelf);
		Assert.False (p.cam1.activeSelf);
		Assert.True (Frozen (p));
		// The success screen appears between 2.9 and 3.1 seconds after the last pickup.
		LevelScene.Run (2.9f);
		Assert.False (p.success.activeSelf);
		LevelScene.Run (0.2f);
		Assert.True (p.success.activeSelf);
		Assert.Equal (0f, Time.timeScale);
		Assert.True (MadLevelProfile.IsCompleted ("Level 2"));
		Assert.Equal (0, PlayerPrefs.GetInt ("TotalScore"));
		Assert.Equal (new[] { "Suces" }, Sounds (p.gameObject));
	}

	/// <summary>
	/// Each number is the pic that must be showing before that pickup. After the last pickup, cam2
	/// shows and b is back to 0.
	/// </summary>
	[Theory]
	[InlineData ("L4", new[] { 0, 1, 2 })]
	[InlineData ("L6", new[] { 1, 0, 2, 3 })]
	[InlineData ("L8", new[] { 1, 2, 0, 3, 4 })]
	public void TargetsAreHiddenInTheLevelsOrderAndTheLastWins (string level, int[] order) {
		parking p = Play (level);
		foreach (int target in order) {
			Assert.False (p.cam2.activeSelf);
			Assert.True (p.pics [target].activeSelf);
			Pickup (p);
			Assert.False (p.pics [target].activeSelf);
		}
		Assert.True (p.cam2.activeSelf);
		Assert.Equal (0, p.b);
	}

	[Theory]
	[InlineData ("L1", "Unity Ads")]
	[InlineData ("L2", "Audience Network")]
	[InlineData ("L3", "Unity Ads")]
	[InlineData ("L4", "Unity Ads")]
	[InlineData ("L5", "Audience Network")]
	public void WinShowsTheLevelsAdOnAndroid (string level, string ad) {
		parking p = Play (level, true);
		// Starting play on Android logs these three entries in this order. The list is then
		// cleared so that only the win's ad is checked.
		Assert.Equal (new[] { "AdMob banner removed", "AdMob banner", "Chartboost" }, AdLog.shown);
		AdLog.shown.Clear ();
		while (!p.cam2.activeSelf) {
			Pickup (p);
		}
		// The ad comes between 1.4 and 1.6 seconds after the winning pickup.
		LevelScene.Run (1.4f);
		Assert.Empty (AdLog.shown);
		LevelScene.Run (0.2f);
		Assert.Equal (new[] { ad }, AdLog.shown);
	}

	[Fact]
	public void BuildingHitCostsThreeHealth () {
		parking p = Play ("L1");
		Host.Collide (p.Playercar, new GameObject ("wall") { tag = "building" });
		Assert.Equal (new[] { "ohno" }, Sounds (p.Playercar));
		Assert.Equal (97f, p.PlayerHealth);
		// The bar is health over 100, so 97 gives 0.97, checked to three decimals.
		Assert.Equal (0.97f, p.bar.size, 3);
		// A tag other than building costs no health and plays no sound.
		Host.Collide (p.Playercar, new GameObject ("tree") { tag = "tree" });
		Assert.Equal (97f, p.PlayerHealth);
		Assert.Single (Sounds (p.Playercar));
	}

	[Theory]
	[InlineData (true)]
	[InlineData (false)]
	public void TimeOutOrNoHealthFails (bool timeOut) {
		parking p = Play ("L1");
		if (timeOut) {
			LevelScene.Run (198f);
		} else {
			p.Updatehealth (100);
			Host.Frame (LevelScene.FrameLength);
		}
		Host.Frame (LevelScene.FrameLength);
		Assert.False (p.cfpp.activeSelf);
		Assert.Contains ("failsnd", Sounds (p.gameObject));
		Assert.False (p.failed.activeSelf);
		// The failed screen shows about two seconds after the fail sound, and the extra second
		// after that proves the sound is not repeated.
		LevelScene.Run (2f);
		Assert.True (p.failed.activeSelf);
		Assert.Equal (0f, Time.timeScale);
		LevelScene.Run (1f);
		Assert.Single (Sounds (p.gameObject), "failsnd".Equals);
		p.skip ();
		Assert.False (p.failed.activeSelf);
		Assert.Equal (0f, Time.timeScale);
		p.skipno ();
		Assert.True (p.failed.activeSelf);
	}

	[Fact]
	public void PauseAndEscapeStopTime () {
		parking p = Play ("L1");
		p.paused ();
		Assert.True (p.pause.activeSelf);
		Assert.Equal (0f, Time.timeScale);
		p.resume ();
		Assert.False (p.pause.activeSelf);
		Assert.Equal (1f, Time.timeScale);
		Host.keys.Add (KeyCode.Escape);
		Host.Frame (LevelScene.FrameLength);
		Host.keys.Clear ();
		Assert.True (p.pause.activeSelf);
		Assert.Equal (0f, Time.timeScale);
	}

	[Fact]
	public void PauseOnAndroidShowsTheFirstReadyAd () {
		parking p = Play ("L1", true);
		AdLog.shown.Clear ();
		p.paused ();
		// Three pauses log only two ads, so the third pause finds none of the ads it checks ready.
		p.paused ();
		p.paused ();
		Assert.Equal (new[] { "Heyzap", "AdMob" }, AdLog.shown);
	}

	[Fact]
	public void RestartReloadsTheLevel () {
		parking p = Play ("L2");
		Pickup (p);
		p.paused ();
		p.Resrat ();
		// Resrat loaded the level's index, which in the stub only empties the scene, so the test
		// rebuilds it. The fresh load must clear the pause and show both L2 targets again.
		Assert.Empty (Host.objects);
		Assert.Equal (LevelScene.Index, Application.loadedLevel);
		p = LevelScene.Load ("L2");
		Assert.Equal (1f, Time.timeScale);
		Assert.Equal (new[] { 0, 1 }, Shown (p));
	}

	[Fact]
	public void NextLevelAndMainMenuLoadTheirScenes () {
		parking p = Play ("L1", true);
		p.nextLevel ();
		Assert.Equal ("MadLevel", Application.loadedLevelName);
		p = Play ("L1", true);
		AdLog.shown.Clear ();
		p.MainMenu ();
		Assert.Equal (new[] { "Audience Network", "AdMob banner removed" }, AdLog.shown);
		Assert.Equal (0, Application.loadedLevel);
	}

	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void RateUsAfterFourSecondsOfPlay (bool toStore) {
		Application.openedURL = null;
		parking p = Load ("L4");
		// Seven seconds on the start screen bring no prompt. It appears between 1.9 and 2.1
		// seconds after startok, with the car frozen and time stopped.
		LevelScene.Run (7f);
		Assert.False (p.rateus.activeSelf);
		p.startok ();
		LevelScene.Run (1.9f);
		Assert.False (p.rateus.activeSelf);
		LevelScene.Run (0.2f);
		Assert.True (p.rateus.activeSelf);
		Assert.True (Frozen (p));
		Assert.Equal (0f, Time.timeScale);
		if (toStore) p.cargame (); else p.later ();
		Assert.False (p.rateus.activeSelf);
		Assert.False (Frozen (p));
		Assert.Equal (1f, Time.timeScale);
		// Only cargame opens a store address; later just closes the prompt.
		Assert.Equal (toStore, Application.openedURL != null);
	}

	[Theory]
	[InlineData (false)]
	[InlineData (true)]
	public void OutOfTheCarAndBack (bool fromCar) {
		parking p = Play ("L1");
		playerparking car = p.Playercar.GetComponent<playerparking> ();
		p.Playercar.transform.position = new Vector3 (5f, 0f, 7f);
		// Both ways out of the car put the walker one unit above the car and make one particles
		// clone.
		if (fromCar) car.switchrobo (); else p.plarland ();
		Assert.Equal (new Vector3 (5f, 1f, 7f), p.Plyer.transform.position);
		Assert.False (p.cfpp.activeSelf);
		Assert.Single (Host.objects, g => g.name == "particles(Clone)");
		// The walking parts show only after about two seconds. The switch back is immediate, but
		// the car stays frozen for about two seconds more.
		LevelScene.Run (2.1f);
		GameObject[] walking = { p.Plyer, p.pcam, p.joystick, p.easy, p.btn [1], p.btn [2] };
		GameObject[] driving = { p.Playercar, p.cam1, p.btn [0] };
		Assert.All (walking, g => Assert.True (g.activeSelf));
		Assert.All (driving, g => Assert.False (g.activeSelf));
		if (fromCar) car.switchcar (); else p.plarfly ();
		Assert.All (walking, g => Assert.False (g.activeSelf));
		Assert.All (driving, g => Assert.True (g.activeSelf));
		Assert.True (Frozen (p));
		LevelScene.Run (2.1f);
		Assert.False (Frozen (p));
		Assert.Equal (2, Host.objects.Count (g => g.name == "particles(Clone)"));
		Assert.Equal (p.Playercar.transform.position, p.Plyer.transform.position);
		Assert.True (p.cfpp.activeSelf);
	}

	[Fact]
	public void AttackHoldsTheFlagForTwoAndAHalfSeconds () {
		parking p = Play ("L1");
		p.plarland ();
		LevelScene.Run (2.1f);
		Animator anim = p.joystick.GetComponent<JoystickEvent> ().anim;
		p.attkplr ();
		// The flag is still set at 2.4 seconds and cleared by 2.6.
		LevelScene.Run (2.4f);
		Assert.True (anim.GetBool ("attack"));
		LevelScene.Run (0.2f);
		Assert.False (anim.GetBool ("attack"));
	}

	[Fact]
	public void OkdoneRestoresPlayAndNobuyFreesTheCar () {
		parking p = Load ("L1", true);
		p.nobuy ();
		Assert.False (Frozen (p));
		LevelScene.Run (2.1f);
		p.plarland ();
		AdLog.shown.Clear ();
		p.okdone ();
		Assert.Equal (1f, Time.timeScale);
		Assert.True (p.cfpp.activeSelf);
		Assert.False (Frozen (p));
		Assert.Equal (new[] { "ohno" }, Sounds (p.gameObject));
		// okdone plays ohno on the controller's own source and shows a Heyzap ad on Android.
		Assert.Equal (new[] { "Heyzap" }, AdLog.shown);
	}

	[Fact]
	public void SetHealthAndSetTimerTextReadTheValues () {
		parking p = Play ("L1");
		LevelScene.Run (48f);
		p.PlayerHealth = 50f;
		p.SetHealth ();
		Assert.Equal (0.5f, p.bar.size);
		p.PlayerHealth = 80f;
		p.fuel.size = 1f;
		// SetTimerText sets the health bar from PlayerHealth. The fuel size drops back near 0.75
		// after being set to 1, so it is worked out again from the time played.
		p.SetTimerText ();
		Assert.Equal (0.8f, p.bar.size);
		Assert.Equal (0.75f, p.fuel.size, 2);
	}
}
