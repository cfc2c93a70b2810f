using UnityEngine;

/// <summary>
/// The player's tank: its health, and the main gun and machine gun that fire on the flags
/// GameMangaer's buttons set.
/// </summary>
public class MyTankController : MonoBehaviour {
	/// <summary>
	/// 1 is full health; GameMangaer copies it into the health sprite and each missile takes 0.1.
	/// </summary>
	public float mytankHealth = 1f;
	public Transform carronSP;
	public Transform gunSP;
	public GameObject tankShootFlame;
	public GameObject tankShell;
	public GameObject gunShell;
	// Seconds between machine-gun bullets.
	public float gunTime = 0.1f;
	private float shotTime;

	// Update is called once per frame
	void Update () {
		// One shell a press; TankShoot only raises the flag when the gun is reloaded.
		if(GlobalScripts.GlobalInfo.istankshell)
		{
			GlobalScripts.GlobalInfo.istankshell = false;
			Instantiate(tankShootFlame, carronSP.position, carronSP.rotation);
			Instantiate(tankShell, carronSP.position, carronSP.rotation);
		}
		// The first bullet leaves on the press, then one every gunTime while it is held.
		shotTime -= Time.deltaTime;
		if(GlobalScripts.GlobalInfo.isgunshell && shotTime <= 0)
		{
			shotTime = gunTime;
			Instantiate(gunShell, gunSP.position, gunSP.rotation);
		}
	}
}
