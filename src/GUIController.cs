/*
 * Runs the main menu by switching panels on and off, keeping the sound and music flags in
 * GlobalScripts.GlobalInfo and their toggle icons in step, and unlocking levels from the saved
 * "NightTankLevel" progress.
 */
using UnityEngine;

public class GUIController : MonoBehaviour {
	public GameObject MainMenu;
	public GameObject ExitMenu;
	public GameObject LevelSelect;
	public GameObject briefingMenu;
	public GameObject[] lockImage;
	public GameObject soundf;
	public GameObject soundt;
	public GameObject musicf;
	public GameObject musict;
	public GameObject gameBriefing;
	public TypewriterEffect twe;
	// Use this for initialization
	void Start () {
		// Sets time back to normal speed when the menu starts, whatever an earlier scene left it
		// at.
		Time.timeScale = 1;
		// Shows the icon that matches the stored sound flag and mutes or unmutes all audio through
		// the listener volume.
		if(GlobalScripts.GlobalInfo.isSound)
		{
			soundt.SetActive(true);
			soundf.SetActive(false);
			AudioListener.volume = 1;
		}
		else 
		{
			soundt.SetActive(false);
			soundf.SetActive(true);
			AudioListener.volume = 0;	
		}
		
		// The music flag only changes which icon shows here; no audio is touched.
		if(GlobalScripts.GlobalInfo.isMusic)
		{
			musict.SetActive(true);
			musicf.SetActive(false);
		}
		else
		{
			musict.SetActive(false);
			musicf.SetActive(true);	
		}
		GameObject admob = GameObject.Find("Admob");
		admob.transform.GetComponent<AdmobAdTest>().ShowMyBanner();
	}
	
	// Update is called once per frame
	void Update () {
			// Runs every frame and unlocks the saved level count plus one, so a saved value of 2
			// hides lock images 0, 1 and 2.
			for(int i=0; i< (PlayerPrefs.GetInt("NightTankLevel")+1);i++)
			{
				lockImage[i].SetActive(false);	
			}
			
			// Escape from any panel goes to the exit confirmation.
			if(Input.GetKeyUp(KeyCode.Escape))
			{
				MainMenu.SetActive(false);
				ExitMenu.SetActive(true);
				LevelSelect.SetActive(false);
				briefingMenu.SetActive(false);
			}
			
	}
	public void ClickPlay()
	{
		MainMenu.SetActive(false);
		gameBriefing.SetActive(true);
		// Restarts the typewriter text and enables its audio so the briefing always plays from the
		// start.
		gameBriefing.transform.GetComponent<TypewriterEffect>().ResetToBeginning();
		gameBriefing.transform.GetComponent<AudioSource>().enabled=true;
		briefingMenu.SetActive(true);
	}
	public void DisableSound()
	{
		gameBriefing.transform.GetComponent<AudioSource>().enabled=false;
	}
	public void ClickNext()
	{
		briefingMenu.SetActive(false);
		LevelSelect.SetActive(true);
		// Completes the typewriter before the briefing object is hidden.
		gameBriefing.transform.GetComponent<TypewriterEffect>().Finish();
		gameBriefing.transform.GetComponent<AudioSource>().enabled=false;
		gameBriefing.SetActive(false);
		ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
	}
	public void ClickExit()
	{
		MainMenu.SetActive(false);
		ExitMenu.SetActive(true);
		ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
	}
	public void ClickBack()
	{
		LevelSelect.SetActive(false);
		MainMenu.SetActive(true);
	}
	public void ClickYes()
	{
		Application.Quit();
	}
	public void ClickNo()
	{
		ExitMenu.SetActive(false);
		MainMenu.SetActive(true);
	}
	public void ClickSound()
	{
		GlobalScripts.GlobalInfo.isSound=!GlobalScripts.GlobalInfo.isSound;
		if(GlobalScripts.GlobalInfo.isSound)
		{
			AudioListener.volume = 1;
			soundt.SetActive(true);
			soundf.SetActive(false);
		}
		else
		{
			AudioListener.volume = 0;
			soundt.SetActive(false);
			soundf.SetActive(true);
		}
	}
	public void ClickLevel(UIButton uibutton)
	{
		// The button's name must be a plain integer, since Convert.ToInt32 throws a
		// FormatException otherwise.
		GlobalScripts.GlobalInfo.levelnumber = System.Convert.ToInt32(uibutton.name);
		
		// Loads only unlocked levels; with a saved value of 2, levels 1 to 3 load and level 4 does
		// nothing.
		if((PlayerPrefs.GetInt("NightTankLevel")+1)>=GlobalScripts.GlobalInfo.levelnumber){
		Application.LoadLevel("Loading");
		GameObject admob = GameObject.Find("Admob");
		admob.transform.GetComponent<AdmobAdTest>().HideMyBanner();
		}
	}
	
	public void ClickMusic()
	{
		GlobalScripts.GlobalInfo.isMusic = !GlobalScripts.GlobalInfo.isMusic;
		
		if(GlobalScripts.GlobalInfo.isMusic)
		{
		musict.SetActive(true);
		musicf.SetActive(false);}
		else
		{
			musict.SetActive(false);
			musicf.SetActive(true);	
		}
	}
	public void ClickMore()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");   
	}
	public void ClickRate()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.samplestudio.tank.night.desert.assault");	
	}
}
