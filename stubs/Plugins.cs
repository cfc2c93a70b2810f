// Stand-ins for the ad and analytics plug-ins (Chartboost, Google Analytics, AdMob) and the
// touch-control, radar and camera-follow assets. The plug-ins print what they were asked and decide
// nothing; the touch controller reads the engine stand-in's axes.
using System;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation();
		public override string ToString() { return "Default"; }
	}

	public static class Chartboost
	{
		public static void showInterstitial(CBLocation location) { Console.WriteLine("[Chartboost] interstitial at " + location); }
	}
}

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void LogScreen(string title) { Console.WriteLine("[Analytics] screen " + title); }
}

public class AdmobAdTest : MonoBehaviour
{
	public void ShowMyBanner() { Console.WriteLine("[AdMob] banner shown"); }
	public void HideMyBanner() { Console.WriteLine("[AdMob] banner hidden"); }
}

public class TouchController : MonoBehaviour
{
	public float GetAxis(string axisName) { return Input.GetAxis(axisName); }
}

public class RadarSystem : MonoBehaviour { }

public class SmoothFollow : MonoBehaviour { }
