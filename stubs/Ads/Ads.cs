// Stand-in for the ad plug-ins (banner spot, video reward, interstitial and its exit dialog, and
// the banner views): no ad network is reached; each call prints what it does.
using System;
using UnityEngine;

public static class AdBunner {
	public static int _androidSpotId = -1;
	public static void reset() { _androidSpotId = -1; }
}

/// <summary>A video is always loaded, and showing it plays it to the end.</summary>
public static class AdVideo {
	static bool completed;
	public static int loadState() { return 1; }
	public static bool isComp() { return completed; }
	public static void reset() { completed = false; }
	public static void showVideo() {
		Console.WriteLine("[ad] video played to the end");
		completed = true;
	}
}

/// <summary>pressState is the exit dialog's answer: answer (1, quit) once one was loaded since reset, else 0.</summary>
public static class AdInterstitial {
	static bool loaded;
	/// <summary>Set by tests to -1 for the dialog's cancel.</summary>
	public static int answer = 1;
	public static void reset() { loaded = false; }
	public static void loadInterstitial(int spot) {
		Console.WriteLine("[ad] interstitial " + spot);
		loaded = true;
	}
	public static int pressState() { return loaded ? answer : 0; }
}

namespace NendUnityPlugin.AD {
	public class NendAdBanner : MonoBehaviour {
		public bool shown = true;
		public void Pause() { Say("pause"); }
		public void Resume() { Say("resume"); }
		public void Show() { shown = true; Say("show"); }
		public void Hide() { shown = false; Say("hide"); }
		void Say(string what) { Console.WriteLine("[ad] {0} {1} (shown: {2})", name, what, shown); }
	}
}
