/*
 * Runs a bunker gun emplacement. Once the game has started and the player tank is in range (350
 * after the shared launch flag is set, 230 before), it swings each barrel level toward the player.
 * If the player has come within 45 degrees of the bunker's forward direction, it fires shells from
 * its muzzle points on separate timers. HealthFunc removes 35 per hit, and at zero it hides the
 * bunker and lowers the shared enemy count.
 */
using UnityEngine;

public class BunkerScripts : MonoBehaviour
{	private GameObject mytank;	public Transform[] carrons;	public GameObject bunkerShell;	public GameObject bunkerFlame;	public Transform[] carronSPs;	private float currentDistance;	private float distance = 230;	private bool shootflag;	private float shotTime;	private float shotTime1;	private float shotTime2;	public GameObject myHealthbar;
	public Texture hpLine;
	public float pd = 100;
	Vector3 offset;
	void Start()
	{
		offset = new Vector3(Random.Range(-2.0f, 2.0f), 0, Random.Range(-2.0f, 2.0f));
		mytank = GameObject.FindGameObjectWithTag("mytank");
	}	/// <summary>	/// Update is called once per frame	/// </summary>
	void Update()
	{
		if(!GameMangaer.instance.isstart)
			return;

		if (GlobalScripts.GlobalInfo.isPause)
		{
			myHealthbar.SetActive(false);
		}
		else
		{
			myHealthbar.SetActive(true);
		}
		if (GlobalScripts.GlobalInfo.isStartlauch)
		{
			distance = 350;
		}
		else
		{
			distance = 230;
		}
		if (this.pd != 0)
		{
			currentDistance = Vector3.Distance(transform.position, mytank.transform.position);
			if (currentDistance < distance)
			{
				// shootflag is cleared only by a shot, so once the player has entered the cone the
				// bunker stays armed until a muzzle fires.
				if (Vector3.Angle(transform.forward, (mytank.transform.position - transform.position).normalized) < 45)
				{
					shootflag = true;
				}
				for (int i = 0; i < carrons.Length; i++)
				{
					Vector3 mypos = new Vector3(mytank.transform.position.x, carrons[i].position.y, mytank.transform.position.z);
					// The look point is taken at the barrel's own height, so the barrels turn only
					// horizontally; a Slerp factor of deltaTime eases each frame toward that
					// point.
					carrons[i].rotation = Quaternion.Slerp(carrons[i].rotation, Quaternion.LookRotation(mypos - carrons[i].position), Time.deltaTime);
				}
				if (shootflag)				{					shotTime += Time.deltaTime;
					shotTime1 += Time.deltaTime;					shotTime2 += Time.deltaTime;
					// With more than one muzzle, indices 0 to 2 are used, so there must be three
					// entries. They fire at 0.3, 0.35 and 0.4 seconds of armed time, and the
					// timers count only while shootflag is set. A single muzzle fires once per 6
					// seconds of armed time.
					if (carronSPs.Length != 1)					{
						if (shotTime >= 0.4f)						{ 							Instantiate(bunkerFlame, carronSPs[0].position, carronSPs[0].rotation);
							GameObject bunkershell = Instantiate(bunkerShell, carronSPs[0].position, carronSPs[0].rotation) as GameObject;
							bunkershell.transform.LookAt(mytank.transform.position + offset);							shotTime = 0.0f;
							shootflag=false;						}

						if (shotTime1 >= 0.3f)						{								Instantiate(bunkerFlame, carronSPs[1].position, carronSPs[1].rotation);
							GameObject bunkershell1 = Instantiate(bunkerShell, carronSPs[1].position, carronSPs[1].rotation) as GameObject;							bunkershell1.transform.LookAt(mytank.transform.position + offset);							shotTime1 = 0.0f;
							shootflag=false;						}						if (shotTime2 >= 0.35f)						{								Instantiate(bunkerFlame, carronSPs[2].position, carronSPs[2].rotation);
							GameObject bunkershell2 = Instantiate(bunkerShell, carronSPs[2].position, carronSPs[2].rotation)as GameObject;							bunkershell2.transform.LookAt(mytank.transform.position + offset);							shotTime2 = 0.0f;
							shootflag=false;						}					}					else 					{						if (shotTime2 >= 6.0f)						{								Instantiate(bunkerFlame, carronSPs[0].position, carronSPs[0].rotation);
							GameObject bunkershell2 = Instantiate(bunkerShell, carronSPs[0].position, carronSPs[0].rotation) as GameObject;							bunkershell2.transform.LookAt(mytank.transform.position + offset);
							shotTime2 = 0.0f;
							shootflag=false;						}
					}
					// The float overload of Random.Range is used, giving x and z in -2 to 1 and y
					// in 0 to 2 as scatter for the next shells.
					offset=new Vector3(Random.Range(-2,1f),Random.Range(0,2f),Random.Range(-2,1f));				}			}
		}
	}
	public void HealthFunc()
	{
		// 100 → 65 → 30 → -5, which is clamped to 0, so the third hit destroys a bunker.
		pd -= 35;
		if (pd <= 0)
		{
			pd = 0;
			this.gameObject.SetActive(false);
			GameMangaer.childcount--;
		}
	}
	void OnGUI()
	{
		if (this.transform.renderer.isVisible)
		{
			Vector3 point = Camera.main.WorldToScreenPoint(transform.position);
			float length = 0;
			// Bar length is three times the screen depth, capped at 50. The colour is green above
			// 50 health and red otherwise.
			if (point.z * 3 < 50)
			{
				length = point.z * 3;
			}
			else
			{
				length = 50;
			}
			if (pd > 50)
			{
				GUI.color = Color.green;
			}
			else
			{
				GUI.color = Color.red;
			}
		}
	}
}
