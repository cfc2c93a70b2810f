/*
 * Drives one enemy armored car. Once the mission has started and the player has fired, it aims its
 * turret and cannon at the player's tank when within 300 units and fires a shell every time
 * seconds; it can also drive once along its waypoints. HealthFunc lowers pd, shows smoke when it
 * is low, and at zero lowers the mission's enemy count and flags the car to break apart on the
 * next Update.
 */
using UnityEngine;

public class MoveAiArymycar : MonoBehaviour {
	/// <summary>
	/// Health; at zero Update stops aiming, firing and driving.
	/// </summary>
	public float pd = 100;
	public float time = 3;																//時間間隔开火
	GameObject mytank;
	
	public Transform carronSP;
	public Transform Carron;
	public Transform Turret;
	public Transform gyroBase;
	public Transform gyro;
	
	/// <summary>
	/// Random aim offset added to the player's position for each shell; it is re-rolled on every
	/// aiming frame.
	/// </summary>
	private Vector3 offset = Vector3.zero;
	public float speed = 1;
	
	private float shotTime;
	
	private Vector3 realAimPos;
	
	public GameObject AiTankShootFlame;
	
	public GameObject AiTankShell;
	private bool expflag = false;
	//坦克的輪子
	public GameObject[] wheel;
	public GameObject armycarbody;
	public GameObject smoke;
	private Vector3 currentWaypoint;
	public Transform[] wayPoints;
	public float rotatespeed;
	private int currentIndex = 0;
	private bool Isarmycarshell = false;
	/// <summary>
	/// Turned off after the last waypoint is reached, so the route is driven once.
	/// </summary>
	public bool Isarmycarway = false;
	
	public GameObject myHealthbar;

	// Use this for initialization
	void Start () 
	{
		offset = new Vector3(Random.Range(-1f,1f),Random.Range(0.5f,1f),Random.Range(-1f,1f));
		mytank = GameObject.FindGameObjectWithTag("mytank");
		if(wayPoints.Length != 0)
		{
			currentWaypoint = wayPoints[currentIndex].position;
		}
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		float x = 0;
		float y = 0;
		
		if(!GameMangaer.instance.isstart)
		{
			return;
		}
		if(GlobalScripts.GlobalInfo.isPause)
		{
			myHealthbar.SetActive(false);
		}else
		{
			myHealthbar.SetActive(true);
		}
		
		if(pd != 0)
		{
			// Range is re-checked only while isStartlauch is set; otherwise the car keeps its last
			// decision.
			if(GlobalScripts.GlobalInfo.isStartlauch)
			{
				if(Vector3.Distance(transform.position,mytank.transform.position)<300)
				{
					Isarmycarshell = true;
				}else
				{
					Isarmycarshell = false;
				}
			}
			if(Isarmycarshell)
			{
				Debug.Log ("sdfsdfsdf");
				shotTime+=Time.deltaTime;
				
				
				// Cannon pitch: the angle from the turret's up axis to the target is clamped to
				// 80–100°, and the difference from the barrel's angle is converted to radians and
				// capped at 0.6·deltaTime per frame.
				realAimPos = mytank.transform.position;
				Vector3 forward = realAimPos - Turret.position;
				x = Vector3.Angle(Turret.up,forward);
				y = Vector3.Angle(Turret.up,carronSP.forward);
				x = Mathf.Clamp(x, 80f, 100f);
				y = (x - y)*Mathf.PI/180;
				float tx = 0.6f*Time.deltaTime;
				if(Mathf.Abs(y) > tx)
					y = Mathf.Sign(y) *tx;
				
				Carron.RotateAroundLocal(new Vector3(1,0,0),y);
				
				
				// Turret yaw: the gyro helper is placed on the turret's up axis at the height of
				// the target's projection, so its look direction lies in the turret's plane. The
				// turret turns toward it by at most 2·deltaTime, negated when the heading is more
				// than 90° from Turret.right.
				forward = realAimPos - gyroBase.position;
				x = Vector3.Angle(Turret.up,forward);
				x = forward.magnitude * Mathf.Cos(x*Mathf.PI/180);
				forward = Turret.up * x;
				gyro.position = gyroBase.position + forward;
				gyro.LookAt(realAimPos,Turret.up);
				
				x = Vector3.Angle(Turret.forward,gyro.forward);
				x = x*Mathf.PI/180;
				y = 2f*Time.deltaTime;
				if(x > y)
				{
					x = y;
				}
				y = Vector3.Angle(Turret.right,gyro.forward);
				if(y != 90)
				{
					if(y > 90)
					{
						x = -x;
					}
					Turret.RotateAroundLocal(new Vector3(0,1,0),x);
				}
				
				// With time at 3, each 3 s of aiming spawns a muzzle flame and a shell pointed at
				// the player plus the offset.
				if(shotTime > time)
				{
					shotTime = 0;
					
					
					Instantiate(AiTankShootFlame, carronSP.position,
						carronSP.rotation) ;
					GameObject _aitankshell = (GameObject) Instantiate(AiTankShell, carronSP.position,
						carronSP.rotation) ;
					_aitankshell.transform.LookAt(mytank.transform.position+offset);
					
				}
				
				
				
				offset = new Vector3(Random.Range(-1f,1f),Random.Range(0f,1f),Random.Range(-1f,1f));
				
			}
			if(Isarmycarway)
			{
				foreach(GameObject each in wheel)
				{
					each.transform.Rotate(rotatespeed * Time.deltaTime,0,0);
				}
				
				// Moves forward at speed and turns 50° per second toward the waypoint, taken at
				// the car's own height. Within 5 units it moves on to the next waypoint.
				transform.Translate(transform.forward * Time.deltaTime * speed,Space.World);
				
				Vector3 newtarget = new Vector3(currentWaypoint.x,transform.position.y,currentWaypoint.z);
				float angle = Vector3.Angle(transform.forward, (newtarget - transform.position).normalized);
				
				if(angle > Time.deltaTime*50)
				{
					if(Vector3.Angle(transform.right, (newtarget - transform.position).normalized) < 90)
					{
						transform.RotateAround(transform.position,transform.up,Time.deltaTime*50);
					}else{
						transform.RotateAround(transform.position,transform.up,-Time.deltaTime*50);
					}
				}
				
				if(Vector3.Distance(transform.position,currentWaypoint) < 5)
				{
					currentIndex++;
					if (currentIndex >= wayPoints.Length)
					{
						currentIndex = 0;
						Isarmycarway = false;
					}else{
						currentWaypoint = wayPoints[currentIndex].position;
					}
				}
				
			}
			
		}
		
		
		
		
		
		// Runs once after the kill: the wheels go to physics with a random push of 400 that is
		// mostly upward, the collider is disabled, and the body falls under physics.
		if(expflag)
		{
			for(int i=0; i<wheel.Length; i++)
			{
				wheel[i].transform.rigidbody.isKinematic = false;
				wheel[i].transform.rigidbody.AddForceAtPosition(new Vector3(Random.Range(-1f,1f), 1f, Random.Range(-1f,1f))*400,transform.position );
			}
			gameObject.GetComponent<BoxCollider>().enabled = false;
			armycarbody.transform.rigidbody.isKinematic = false;
			expflag = false;
		}
		
		
	}
	
	/// <summary>
	/// For example, from 100 a hit of 60 leaves 40 and shows smoke; a second hit of 60 clamps pd to
	/// 0, lowers childcount once and enables AutoDestruct.
	/// </summary>
	public void HealthFunc(float damage)
	{
		// A car already at zero takes no more hits, so childcount falls once.
		if(pd <= 0)
			return;
		pd -= damage;
		if(pd <= 0)
		{
			pd = 0;
			GameMangaer.childcount--;
			expflag = true;
			transform.GetComponent<AutoDestruct>().enabled = true;
		}
		if(pd > 0 && pd < 50)
		{
			smoke.SetActive(true);
		}
	}
} 
