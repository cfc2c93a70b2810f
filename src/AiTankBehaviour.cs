/*
 * Drives an enemy tank each frame once the game has started. It decides from its distance to the
 * object tagged "mytank" whether to engage, then turns the barrel and turret toward that object at
 * capped rates and fires a flame effect and a shell at random intervals. Health is kept in pd:
 * HealthFunc lowers it from outside, and when Update finds pd at zero it hides the tank and spawns
 * the destroyed-tank object in its place. Start must run first, because it finds the player and
 * locks the wheels.
 */
using UnityEngine;

public class AiTankBehaviour : MonoBehaviour
{
	public WheelCollider[] Wheel;
	private GameObject mytank;
	public Transform carronSP;
	public Transform Carron;
	public Transform Turret;
	public Transform gyroBase;
	public Transform gyro;	private float shotTime;	private bool Isaitankshell;	public float pd = 100;
	private Vector3 realAimPos;
	public GameObject AiTankShootFlame;
	public GameObject AiTankShell;
	public GameObject destroyTank;	public GameObject[] smoke;
	public GameObject myHealthbar;
	void Start()
	{
		// Initial aim offset for the first shell; each engaged frame replaces it with a wider
		// random one.
		offset=new Vector3(Random.Range(-1.0f,1.0f),Random.Range(0.5f,1.0f),Random.Range(-1.0f,1.0f));
		mytank = GameObject.FindGameObjectWithTag("mytank");
		foreach (WheelCollider wheel in this.Wheel)
		{
			// Infinite brake torque keeps the wheel colliders from rolling, so the tank holds its
			// position.
			wheel.brakeTorque = Mathf.Infinity;
		}
	}
	Vector3 offset=Vector3.zero;
	/// <summary>	/// Update is called once per frame	/// </summary>
	void Update()
	{
		if(!GameMangaer.instance.isstart)
			return;

		float angle = 0;
		float angle1 = 0;
		if (GlobalScripts.GlobalInfo.isPause)
		{
			myHealthbar.SetActive(false);
		}
		else
		{
			myHealthbar.SetActive(true);
		}
        if (this.pd != 0)
        {
            // Engagement range is 350 once the shared launch flag is set. Before that, a tank at
            // exactly pd 100 uses 180, while a damaged tank sets the shared flag and uses 220, so
            // one hit widens the range for every reader of the flag, bunkers included.
            if (GlobalScripts.GlobalInfo.isStartlauch)
            {
                if (Vector3.Distance(this.transform.position, mytank.transform.position) < 350)
                    this.Isaitankshell = true;
                else
                    this.Isaitankshell = false;
            }
            else
            {
                if (this.pd == 100f)
                {
                    if (Vector3.Distance(this.transform.position, mytank.transform.position) < 180)
                        this.Isaitankshell = true;
                    else
                        this.Isaitankshell = false;
                }
                else
                {
                    GlobalScripts.GlobalInfo.isStartlauch = true;
                    if (Vector3.Distance(this.transform.position, mytank.transform.position) < 220)
                        this.Isaitankshell = true;
                    else
                        this.Isaitankshell = false;
                }
            }
            if (this.Isaitankshell == true)
            {
                shotTime += Time.deltaTime;
                this.realAimPos = mytank.transform.position;
                Vector3 vec = this.realAimPos - this.Turret.position; angle = Vector3.Angle(this.Turret.up, vec);
                angle1 = Vector3.Angle(this.Turret.up, this.carronSP.forward);
                // The angle to the target is clamped to 80–100 degrees from the turret's up axis,
                // which is within 10 degrees of level. The gap to the barrel's current angle is
                // turned into radians and capped at 0.5 rad per second. For example, a target at
                // 95° and a barrel at 90° give about 0.087 rad, but at 60 fps the barrel steps
                // only about 0.0083 rad.
                angle = Mathf.Clamp(angle, 80, 100);
                angle1 = (angle - angle1) * Mathf.PI / 180;
                float range = 0.5f * Time.deltaTime;
                if (Mathf.Abs(angle1) > range)
                {
                    angle1 = Mathf.Sign(angle1) * range;
                }
                this.Carron.RotateAroundLocal(new Vector3(1, 0, 0), angle1);
                // The gyro is placed above gyroBase at the target's height along the turret's up
                // axis, so after LookAt its forward is the level heading to the target. The yaw
                // error, in radians, is capped at 0.3 rad per second.
                vec = this.realAimPos - this.gyroBase.position; angle = Vector3.Angle(this.Turret.up, vec); angle = vec.magnitude * Mathf.Cos(angle * Mathf.PI / 180); vec = this.Turret.up * angle; this.gyro.position = this.gyroBase.position + vec; this.gyro.LookAt(this.realAimPos, this.Turret.up); angle = Vector3.Angle(this.Turret.forward, this.gyro.forward); angle = angle * Mathf.PI / 180; angle1 = 0.3f * Time.deltaTime;
                if (angle > angle1)
                {
                    angle = angle1;
                }
                angle1 = Vector3.Angle(this.Turret.right, this.gyro.forward);
                // Over 90 degrees from the turret's right means the target is to the left, so the
                // step is negated. At exactly 90 the target is straight ahead or behind and no
                // turn is made.
                if (angle1 != 90)
                {
                    if (angle1 > 90)
                    {
                        angle = -angle;
                    }
                    this.Turret.RotateAroundLocal(new Vector3(0, 1, 0), angle);
                }
                // The threshold is drawn again each frame, so a shot fires once the accumulated
                // time passes that frame's draw between 3 and 6 seconds.
                if (shotTime > Random.Range(3.0f, 6.0f))
                {
                    this.shotTime = 0;
                    Instantiate(AiTankShootFlame, carronSP.position, carronSP.rotation);
                    GameObject shell = Instantiate(this.AiTankShell, carronSP.position, carronSP.rotation) as GameObject;
                    shell.transform.LookAt(mytank.transform.position + offset);
                }
                // A new random offset each engaged frame scatters the next shell around the player
                // instead of hitting dead centre.
                offset=new Vector3(Random.Range(-5.0f,5.0f),Random.Range(0,4f),Random.Range(-4.0f,6.0f));
            }
        }
        else
        {
            // An inactive object gets no more Update calls, so the wreck is spawned only once.
            gameObject.SetActive(false);
            Instantiate(destroyTank, this.transform.position, this.transform.rotation);
        }
	}
	/// <summary>
	/// Subtracts damage; decrements the remaining-enemy count once, on the hit that reaches 0;
	/// a destroyed tank takes no more hits.
	/// </summary>
	public void HealthFunc(float damage)
	{
		if (pd <= 0)
			return;
		pd -= damage;
		if (pd <= 0)
		{
			pd = 0;
			GameMangaer.childcount--;
		}
		// Smoke shows only while health is between 0 and 50, and it needs at least two entries in
		// smoke.
		if (pd > 0 && pd < 50)
		{
			smoke[0].SetActive(true);
			smoke[1].SetActive(true);
		}
	}
}
