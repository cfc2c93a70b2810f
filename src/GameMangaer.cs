/*
 * Runs one mission of the tank battle scene. Start reads the chosen level from GlobalInfo, turns
 * on that level's mission object, weather and spawn point, sets the enemy count and time limit,
 * and starts the briefing coroutines. Until ActionCamera ends its 14 second wait or Skip is
 * pressed, isstart stays false, so the countdown and the enemy cars' Update stay idle. Each frame
 * Update runs the reload cooldown and sight zoom, checks in turn for a win, a loss by health or a
 * loss by time, then redraws health and the timer. The public methods are UI callbacks that set
 * the shared GlobalInfo flags, pause and resume, or reload scenes.
 */
using UnityEngine;
using System.Collections;

public class GameMangaer : MonoBehaviour {
	public GameObject Lisenter;
	public UISprite firebutton;
	public GameObject rain;
	public GameObject storm;
	public UISprite myHealth;
	/// <summary>
	/// True when the main gun is loaded: Update sets it once firebutton's fill has drained to zero,
	/// and TankShoot clears it and refills the sprite to 1, restarting the cooldown.
	/// </summary>
	private bool isshell = false;
	public GameObject mytank;
	private Transform tankpos;
	public Transform[] mytankpos;
	public GameObject[] Mission;
	public GameObject ingame;
	public GameObject missionCom;
	public GameObject complete;
	public GameObject missionFail;
	public GameObject pauseMenu;
	private GameObject Tcontroller;
	/// <summary>
	/// Delay in seconds between the last kill and the completion screen; Update counts it down only
	/// while childcount is zero.
	/// </summary>
	private float completeTime = 5.0f;
	private int levelnumber;
	public UILabel timelabel;
	public Material damageTankMat;
	public GameObject mytankdestroy;
	public GameObject mytankdestroypar;
	/// <summary>
	/// Lets the loss branch spawn the wreck prefabs once, not on every frame of the slow-down.
	/// </summary>
	private bool istankdes = true;
	/// <summary>
	/// Mission time left in seconds. Start sets the level's limit, and Update counts it down once
	/// isstart is true and clamps it at zero, which is the time-out loss condition.
	/// </summary>
	private float secTime = 0;

	public static int shellCount;

	/// <summary>
	/// Enemies left alive; each enemy's HealthFunc decrements it on the kill and reaching zero
	/// ends the mission as won.
	/// </summary>
	public static int childcount = 0;
	public static int gunCount;

	public GameObject[] briefingLabel;
	public GameObject slight;
	public Camera NGUIcamera;
	public bool isslider = false;
	public UISlider slider;
	public GameObject mainNGUIcamera;

	/// <summary>
	/// Enemy count for each level, indexed by level minus one; Start copies the entry into
	/// childcount.
	/// </summary>
	public int[] MissionNumber;

	public GoogleAnalyticsV3 gav3;
	public GameObject zoominslightimg;
	public GameObject zoomoutslightimg;
	/// <summary>
	/// Set when a win has already advanced GlobalInfo.levelnumber, so Replay knows to step it back.
	/// </summary>
	bool isnextlevel = false;

	public GameObject briefingcamera;
	public bool isstart = false;
	/// <summary>
	/// Limits the end-of-mission work (the interstitial, and on a win the level advance and save)
	/// to one run, although Update enters those branches every frame.
	/// </summary>
	bool admobflag = true;
	bool admobflag1 = true;



	/// <summary>
	/// Assigned in Start; enemy cars read isstart through it.
	/// </summary>
	public static GameMangaer instance;

	// Use this for initialization
	void Start () 
	{
		instance = this;
		// Time scale is global and outlives scene loads, and a loss or pause can leave it at zero,
		// so it is restored here.
		Time.timeScale = 1.0f;

		if(GlobalScripts.GlobalInfo.isSound)
		{
			Lisenter.transform.position = mainNGUIcamera.transform.position;
		}
		ChartboostSDK.Chartboost.showInterstitial (ChartboostSDK.CBLocation.Default);
		// The static flags keep their values across scene reloads, so they are reset for the new
		// mission.
		GlobalScripts.GlobalInfo.bbbb  = false;
		GlobalScripts.GlobalInfo.isStartlauch = false;
		GlobalScripts.GlobalInfo.targetposdefault = true;
		GlobalScripts.GlobalInfo.istankaim = true;
		GlobalScripts.GlobalInfo.cameraTrans = false;
		GlobalScripts.GlobalInfo.cameraFlag = false;
		GlobalScripts.GlobalInfo.isPause = false;
		levelnumber = GlobalScripts.GlobalInfo.levelnumber;
		gav3.LogScreen("Level_"+GlobalScripts.GlobalInfo.levelnumber);
		// Found before it is hidden, because GameObject.Find skips inactive objects. The reference
		// is kept so the briefing end, Resume and Pause can toggle it.
		Tcontroller = GameObject.Find("Controller");
		Tcontroller.SetActive (false);
		// Each level uses index level minus one. The time limits are 120, 180, 180, 240 and 300 s,
		// levels 3 to 5 add rain, and level 5 adds the storm.
		if(levelnumber == 1)
		{
			StartCoroutine( ActionCamera());
			StartCoroutine(ActionLabel());
			Mission[0].SetActive(true);
			tankpos = mytankpos[0];
			childcount = MissionNumber[0];
			secTime = 120;
		}
		else if(levelnumber == 2)
		{
			StartCoroutine( ActionCamera());
			StartCoroutine(ActionLabel());
			Mission[1].SetActive(true);
			tankpos = mytankpos[1];
			childcount = MissionNumber[1];
			secTime = 180;
		}
		else if(levelnumber == 3)
		{
			StartCoroutine( ActionCamera());
			StartCoroutine(ActionLabel());
			Mission[2].SetActive(true);
			rain.SetActive(true);
			tankpos = mytankpos[2];
			childcount = MissionNumber[2];
			secTime = 180;
		}
		else if(levelnumber == 4)
		{
			StartCoroutine( ActionCamera());
			StartCoroutine(ActionLabel());
			rain.SetActive(true);
			Mission[3].SetActive(true);
			tankpos = mytankpos[3];
			childcount = MissionNumber[3];
			secTime = 240;
		}

		else if(levelnumber == 5)
		{
			StartCoroutine( ActionCamera());
			StartCoroutine(ActionLabel());
			rain.SetActive(true);
			storm.SetActive(true);
			Mission[4].SetActive(true);
			tankpos = mytankpos[4];
			childcount = MissionNumber[4];
			secTime = 300;
		}


		// Moves the tank to the level's spawn point and turns the main camera to match its
		// heading.
		mytank.transform.position = tankpos.position;
		mytank.transform.rotation = tankpos.rotation;
		Camera.main.transform.rotation = mytank.transform.rotation;
	}

	void Update () 
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			// Escape goes to the main menu once the mission has ended by any of the three
			// conditions, pauses during play, and skips the briefing before play starts.
			if(childcount == 0 || secTime == 0 || myHealth.fillAmount == 0  )
			{
				Application.LoadLevel("MainMenu");
			}
			else if(isstart)
			{
				Pause();
			}
			else{
				Skip();
			}

		}
		// While the gun reloads, the button's fill drains a fixed amount per frame. Going from 1
		// to 0 takes about 31 frames at 0.033 (levels 1–2), 28 frames at 0.036 (levels 3–4) and 25
		// frames at 0.04.
		if(!isshell)
		{
			if(GlobalScripts.GlobalInfo.levelnumber == 1 || GlobalScripts.GlobalInfo.levelnumber == 2)
			{
				firebutton.fillAmount -= 0.033f;
			}else if(GlobalScripts.GlobalInfo.levelnumber == 3 || GlobalScripts.GlobalInfo.levelnumber == 4)
			{
				firebutton.fillAmount -= 0.036f;
			}else{
				firebutton.fillAmount -= 0.04f;
			}

			
			if(firebutton.fillAmount <= 0)
			{
				firebutton.fillAmount = 0;
				isshell = true;
			}
		}
		// With the sight on, the slider sets the field of view as 60 − 50·(1 − value), so value 1
		// gives 60 and value 0 gives 10. Turning the sight off resets the slider to 1 for the next
		// use.
		if(GlobalScripts.GlobalInfo.cameraFlag)
		{
			slight.SetActive(true);
			Camera.main.fieldOfView = 60 - 50*(1-slider.value);
		}else{
			slight.SetActive(false);
			slider.value = 1;
		}
		// isslider records whether the pointer is over any collider seen from the NGUI camera.
		// When nothing is hit, Hit keeps its default and its collider is null.
		RaycastHit Hit;
		Ray ray = NGUIcamera.ScreenPointToRay(Input.mousePosition);
		Physics.Raycast( ray, out Hit, Mathf.Infinity);
		if(Hit.collider == null)
		{
			isslider = false;
		}else
		{
			isslider = true;
		}

		//关卡完成
		if(childcount == 0)
		{
			// Controls, radar and all aim and fire flags are turned off on every frame of the 5 s
			// delay, and the completion screens follow once it runs out.
			ingame.SetActive(false);
			Tcontroller.SetActive(false);
			mytank.transform.GetComponent<RadarSystem>().enabled = false;
			GlobalScripts.GlobalInfo.cameraFlag = false;
			GlobalScripts.GlobalInfo.istankaim = false;
			GlobalScripts.GlobalInfo.istankshell = false;
			GlobalScripts.GlobalInfo.isgunshell = false;
			if(completeTime < 0)
			{
				if(admobflag)
				{
					
					if(GlobalScripts.GlobalInfo.isSound)
					{
						Lisenter.transform.position = mainNGUIcamera.transform.position;
					}
					// The level is advanced before saving, so for missions 1–4 the saved value is
					// the mission just cleared. For example, clearing 3 makes levelnumber 4 and
					// stores 3 when the stored value is below 4. Past mission 5 the level is
					// clamped back to 5 and the full-completion screen shows.
					GlobalScripts.GlobalInfo.levelnumber++;
					if(GlobalScripts.GlobalInfo.levelnumber <= 5)
					{
						missionCom.SetActive(true);
					}else
					{
						GlobalScripts.GlobalInfo.levelnumber = 5;
						complete.SetActive(true);
					}
					if(GlobalScripts.GlobalInfo.levelnumber > PlayerPrefs.GetInt("NightTankLevel"))
					{
						PlayerPrefs.SetInt("NightTankLevel",GlobalScripts.GlobalInfo.levelnumber-1);
					}
					gav3.LogScreen("Level_"+GlobalScripts.GlobalInfo.levelnumber);
					isnextlevel = true;
					ChartboostSDK.Chartboost.showInterstitial (ChartboostSDK.CBLocation.Default);
					admobflag=false;
				}
				// Returning here skips the health and timer redraw below while the completion
				// screens are up.
				return;
			}
			completeTime -= Time.deltaTime;
		}
		else if(myHealth.fillAmount == 0)
		{
			
			// On a health loss, play is disabled, the tank is hidden, the camera is unparented,
			// and SmoothFollow takes over the view.
			ingame.SetActive(false);
			Tcontroller.SetActive(false);
			GlobalScripts.GlobalInfo.istankaim = false;
			GlobalScripts.GlobalInfo.istankshell = false;
			GlobalScripts.GlobalInfo.isgunshell = false;
			GlobalScripts.GlobalInfo.cameraFlag = false;
			GlobalScripts.GlobalInfo.isPause = true;
			mytank.transform.GetComponent<RadarSystem>().enabled = false;
			Camera.main.transform.parent = null;
			Camera.main.transform.GetComponent<SmoothFollow>().enabled = true;
			mytank.SetActive(false);

			if(istankdes)
			{

				Instantiate(mytankdestroypar,mytank.transform.position,mytank.transform.rotation);
				Instantiate(mytankdestroy,mytank.transform.position,mytank.transform.rotation);
				istankdes = false;
			}
			// Time.deltaTime is itself scaled, so the time scale decays by a share of itself each
			// frame. At 60 fps it goes from 1 to below 0.1 in about 138 frames, roughly 2.3 s, and
			// then the game freezes and the fail screen shows.
			if(Time.timeScale<0.1f)
			{
				if(admobflag)
				{
					ChartboostSDK.Chartboost.showInterstitial (ChartboostSDK.CBLocation.Default);
					admobflag = false;
				}	
				Time.timeScale = 0.0f;
				missionFail.SetActive(true);
				if(GlobalScripts.GlobalInfo.isSound)
				{
					Lisenter.transform.position = mainNGUIcamera.transform.position;
				}
			}
			else
			{
				Time.timeScale -= Time.deltaTime;
			}

		}
		else if(secTime == 0)
		{

			// A time-out uses the same slow-down and fail screen as a health loss, but the tank
			// stays active and no wreck is spawned.
			ingame.SetActive(false);
			Tcontroller.SetActive(false);
			GlobalScripts.GlobalInfo.istankaim = false;
			GlobalScripts.GlobalInfo.istankshell = false;
			GlobalScripts.GlobalInfo.isgunshell = false;
			GlobalScripts.GlobalInfo.isPause = true;
			mytank.transform.GetComponent<RadarSystem>().enabled = false;
			Camera.main.transform.parent = null;
			Camera.main.transform.GetComponent<SmoothFollow>().enabled = true;
			if(Time.timeScale<0.1f)
			{
				if(admobflag)
				{
					ChartboostSDK.Chartboost.showInterstitial (ChartboostSDK.CBLocation.Default);
					admobflag = false;
				}
				Time.timeScale = 0.0f;
				missionFail.SetActive(true);

				if(GlobalScripts.GlobalInfo.isSound)
				{
					Lisenter.transform.position = mainNGUIcamera.transform.position;
				}
			}
			else
			{

				Time.timeScale -= Time.deltaTime;
			}


		}
		// The bar is filled from the tank controller after the checks above, so a zero reached on
		// this frame starts the loss on the next frame.
		myHealth.fillAmount = mytank.transform.GetComponent<MyTankController>().mytankHealth;
		
		
		// Below half health, the body, turret and cannon, found by path under the tank's name, are
		// given the damaged material on every frame.
		if(myHealth.fillAmount != 0 && myHealth.fillAmount < 0.5f)
		{
			GameObject Tbody = GameObject.Find(mytank.name+"/Body");
			GameObject Tturret = GameObject.Find(mytank.name+"/Head/Turret");
			GameObject Tcarron = GameObject.Find(mytank.name+"/Head/Carron");

			Tbody.renderer.material = damageTankMat;
			Tturret.renderer.material = damageTankMat;
			Tcarron.renderer.material = damageTankMat;
		}
		if(isstart)
		{
			secTime -=Time.deltaTime; 
		}
		// Under 10 seconds the timer's gradient top turns red, and nothing here sets it back.
		if(secTime < 10f)
		{
			timelabel.gradientTop = new Color(1f, 0f, 0f);

		}
		if(secTime <= 0)
		{
			secTime = 0;
		}
		// Formats the time as mm:ss with leading zeros. For example, 125.7 s floors to 125, m = 2
		// and seconds 5, which shows "02:05".
		int iTime = Mathf.FloorToInt(secTime);
		int m = iTime / 60;
		iTime = iTime % 60;
		if( m < 10)
		{
			if(iTime >= 10)
			{
				timelabel.text =  "0" +m.ToString ()+":"+iTime.ToString();
			}else{
				timelabel.text =  "0" +m.ToString ()+":0"+iTime.ToString();
			}
		
		}else{
			if(iTime >= 10)
			{
				timelabel.text = m.ToString()+":"+iTime.ToString();
			}else{
				timelabel.text = m.ToString()+":0"+iTime.ToString();
			}
		}
	}
	/// <summary>
	/// Fires only when loaded. It sets the global launch and shell flags for other scripts to act
	/// on; isStartlauch also makes enemy cars start their range check. Refilling the button
	/// restarts the reload.
	/// </summary>
	public void TankShoot()
	{
		if(isshell)
		{
			GlobalScripts.GlobalInfo.isStartlauch = true;
			GlobalScripts.GlobalInfo.istankshell = true;
			isshell = false;
			firebutton.fillAmount = 1f;
		}

	}
	public void BulletShootPress()
	{
		// Held while the machine-gun button is down; the release callback clears it.
		GlobalScripts.GlobalInfo.isgunshell = true;
	}
	public void BulletShootRelease()
	{
		GlobalScripts.GlobalInfo.isgunshell = false;
	}
	/// <summary>
	/// Reloads the battle scene, which reads GlobalInfo.levelnumber and so starts the level already
	/// advanced by the win.
	/// </summary>
	public void NextLevel()
	{
		GlobalScripts.GlobalInfo.istankaim = false;
		GlobalScripts.GlobalInfo.istankshell = false;
		GlobalScripts.GlobalInfo.isgunshell = false;
		Time.timeScale = 1;
		Application.LoadLevel("SnowBattleField");

	}
	public void Replay()
	{
		// After a win levelnumber was already advanced, so it is stepped back to replay the same
		// mission; after the last mission it was clamped instead, the full-completion screen
		// shows, and it is left as is.
		if(isnextlevel && !complete.activeSelf)
		{
			GlobalScripts.GlobalInfo.levelnumber--;
		}
		GlobalScripts.GlobalInfo.istankaim  = false;
		GlobalScripts.GlobalInfo.istankshell = false;
		GlobalScripts.GlobalInfo.isgunshell = false;
		// A loss or pause leaves time frozen, so the time scale is restored before the scene
		// loads.
		Time.timeScale = 1;
		Application.LoadLevel("SnowBattleField");

	}
	public void Resume()
	{
		GlobalScripts.GlobalInfo.isPause = false;
		if(GlobalScripts.GlobalInfo.isSound)
		{
			// Moves the audio listener back to the gameplay camera and re-enables the controls
			// that Pause turned off.
			Lisenter.transform.position = Camera.main.transform.position;
		}

		Time.timeScale = 1;
		GlobalScripts.GlobalInfo.istankaim = true;
		mytank.transform.GetComponent<RadarSystem>().enabled = true;
		pauseMenu.SetActive(false);
		ingame.SetActive(true);
		Tcontroller.SetActive(true);
	}
	public void Pause()
	{
		GlobalScripts.GlobalInfo.isPause = true;
		if(GlobalScripts.GlobalInfo.isSound)
		{
			Lisenter.transform.position = mainNGUIcamera.transform.position;
		}
		// admobflag1 is set just before it is tested, so an interstitial is requested on every
		// pause.
		admobflag1 = true;
		if(admobflag1)
		{
			
			ChartboostSDK.Chartboost.showInterstitial (ChartboostSDK.CBLocation.Default);
			admobflag1 = false;
		}
		Time.timeScale = 0;
		GlobalScripts.GlobalInfo.istankaim = false;
		GlobalScripts.GlobalInfo.istankshell = false;
		GlobalScripts.GlobalInfo.isgunshell = false;
		mytank.transform.GetComponent<RadarSystem>().enabled = false;
		ingame.SetActive(false);
		Tcontroller.SetActive(false);
		pauseMenu.SetActive(true);
	}
	public void returnHome()
	{
		// The time scale is restored because the menu scene would otherwise inherit a frozen scale
		// from a pause or loss.
		Time.timeScale = 1;
		Application.LoadLevel("MainMenu");
	}
	public void sight()
	{
		// Toggles the zoom flag that Update reads each frame and swaps the zoom icons to match.
		GlobalScripts.GlobalInfo.cameraFlag = !GlobalScripts.GlobalInfo.cameraFlag;
		if(GlobalScripts.GlobalInfo.cameraFlag)
		{
			zoominslightimg.SetActive(false);
			zoomoutslightimg.SetActive(true);
		}else
		{
			zoominslightimg.SetActive(true);
			zoomoutslightimg.SetActive(false);
		}
	}
	public void resetFunc()
	{
		// Lifts the tank by 1 unit and zeroes the x and z parts of its rotation quaternion,
		// keeping y and w, so a tipped tank is stood upright with about the same heading.
		mytank.transform.position = mytank.transform.position+new Vector3(0,1f,0);
		mytank.transform.rotation = new Quaternion(0, mytank.transform.rotation.y, 0, mytank.transform.rotation.w);
	}

	public void disableSound()
	{

		// Mutes the current level's briefing audio; the index is level minus one, as in
		// ActionLabel.
		briefingLabel[levelnumber-1].transform.GetComponent<AudioSource>().enabled = false;	

	}

	public void Skip()
	{
		// Runs the same steps as the end of ActionCamera, starting play at once. Parenting the
		// listener to the main camera makes audio follow the view.
		isstart = true;
		briefingcamera.SetActive(false);
		mainNGUIcamera.SetActive(true);
		Tcontroller.SetActive(true);
		mytank.transform.GetComponent<RadarSystem>().enabled = true;
		mytank.transform.GetComponent<AudioSource>().enabled = true ;
		if(GlobalScripts.GlobalInfo.isSound)
		{
			Lisenter.transform.position = Camera.main.transform.position;
			Lisenter.transform.parent =Camera.main.transform;
		}

	}

	IEnumerator  ActionCamera()
	{
		
		// Starts play after 14 seconds, whether or not Skip has already done so.
		yield return new WaitForSeconds(14);
		isstart = true;
		briefingcamera.SetActive(false);
		mainNGUIcamera.SetActive(true);
		Tcontroller.SetActive(true);
		mytank.transform.GetComponent<RadarSystem>().enabled = true;
		mytank.transform.GetComponent<AudioSource>().enabled = true ;
		if(GlobalScripts.GlobalInfo.isSound)
		{
			Lisenter.transform.position = Camera.main.transform.position;
			Lisenter.transform.parent =Camera.main.transform;
		}
	}


	IEnumerator ActionLabel()
	{
		// Shows the level's briefing label 0.2 s after Start.
		yield return new WaitForSeconds(0.2f);
		briefingLabel[levelnumber-1].SetActive(true);
	}
}
