/*
 * Holds static state that scripts share and that keeps its value across scene loads: the current
 * level, aim and fire requests, camera zoom, pause and sound settings. GameMangaer.Start resets
 * several of these flags for each mission.
 */
using UnityEngine;
namespace GlobalScripts
{
	public static class GlobalInfo
	{
		public static bool cameraFlag;
		public static bool cameraTrans;
		public static int levelnumber;
		public static bool istankshell = false;
		public static bool isgunshell = false;
		public static bool aaaa = false;
		public static bool bbbb = false;

		public static bool isStartlauch;
		public static bool targetposdefault = true;
		public static bool istankaim = true;
		public static bool isSound = true;
		public static bool isMusic = true;

		public static bool isLeadBolt = true;

		public static bool isPause = false;
		
	}
	
}
