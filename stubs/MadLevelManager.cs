// Stand-in for the Mad Level Manager asset: the level the host loaded and the levels completed.
using System.Collections.Generic;

namespace MadLevelManager {

	public static class MadLevel {
		public static string arguments;
		public static string currentLevelName;
	}

	public static class MadLevelProfile {
		static HashSet<string> completed = new HashSet<string> ();

		public static void SetCompleted (string levelName, bool done) {
			if (done) completed.Add (levelName); else completed.Remove (levelName);
		}

		public static bool IsCompleted (string levelName) { return completed.Contains (levelName); }
	}
}
