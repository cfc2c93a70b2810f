/*
 * Turns the player's aiming parts from touch input, read through the TouchController on the
 * "Controller" object when no touch object is assigned. While the camera flag is on and the slider
 * flag is off, it either rotates the turret and main barrel directly (cameraTrans false) or turns
 * a second gun turret and barrel within angle limits. When the camera flag is off, it resets the
 * main camera's field of view to 60.
 */
using UnityEngine;
public class CameraController : MonoBehaviour
{
	private const float MAX_DISTANCE = 250f;
	private float zoomTime;
	private float camMinDistance;
	private TouchController sightcontroller;
	public GameObject touch;
	public float zoomSpeed = 300;
	public float camLen = 0.1f;
	public Transform turret;
	public Transform carron;
	public Transform gunTurret;
	public Transform gunCarron;
	private float rotationX;
	private float rotationY;
	private Quaternion originalRotation;
	
	void Start()
	{
		if (touch == null)
		{
			touch = GameObject.Find("Controller");
		}
		sightcontroller = touch.GetComponent<TouchController>();
		originalRotation = turret.localRotation;
	}    /// <summary>	/// Update is called once per frame	/// </summary>
	void Update()
	{
		float deltaX;
		float deltaY;
		float angle = 0;
		if (GlobalScripts.GlobalInfo.cameraFlag==true && !GameMangaer.instance.isslider)
		{
			if (GlobalScripts.GlobalInfo.cameraTrans == false)
			{
				if (sightcontroller.GetAxis("Mouse X") > 0f)
				{
					// Yaw turns about the turret's own up axis at 20 degrees per second per unit
					// of input.
					turret.RotateAround(turret.position, turret.up, sightcontroller.GetAxis("Mouse X")*Time.deltaTime*20);
				}
				else if (sightcontroller.GetAxis("Mouse X") < 0f)
				{
					turret.RotateAround(turret.position, turret.up, sightcontroller.GetAxis("Mouse X")*Time.deltaTime*20);	
				}
				if (sightcontroller.GetAxis("Mouse Y") > 0f)
				{
					// The pitch limits test the quaternion's x component, not degrees: raising is
					// allowed while it is at least -0.1, lowering while it is at most 0.03.
					if (carron.localRotation.x >= -0.1f)
					{
						carron.RotateAround(carron.position, -carron.right, sightcontroller.GetAxis("Mouse Y")*Time.deltaTime*20);
					}
				}
				else if (sightcontroller.GetAxis("Mouse Y") < 0f)
				{
					if (carron.localRotation.x <= 0.03f)
					{
						carron.RotateAround(carron.position, -carron.right, sightcontroller.GetAxis("Mouse Y")*Time.deltaTime*20);
					}
				}
			}
			else
			{
				deltaX = sightcontroller.GetAxis("Mouse X") * 20 * Time.deltaTime;
				deltaY = sightcontroller.GetAxis("Mouse Y") * 20 * Time.deltaTime;				angle = Vector3.Angle(transform.forward, gunTurret.forward);
				// This is the gun turret's signed yaw relative to the camera, negative when it
				// points to the right side's opposite. deltaX is trimmed so the result stays
				// within ±90; for example, angle 85 with deltaX 10 trims deltaX to 5.
				if (Vector3.Angle(transform.right, gunTurret.forward) > 90)
					angle = -angle;
				if (angle + deltaX < -90)
					deltaX += -90 - (angle + deltaX);
				if (angle + deltaX > 90)
					deltaX += 90 - (angle + deltaX);
				gunTurret.Rotate(Vector3.up, deltaX);
				// Barrel pitch relative to the gun turret is kept between -10 and 30 degrees in
				// the same way, and is then applied as -deltaY about the local right axis.
				angle = Vector3.Angle(gunTurret.forward, gunCarron.forward);
				if (Vector3.Angle(gunTurret.up, gunCarron.forward) > 90)
					angle = -angle;
				if (angle + deltaY < -10)
					deltaY += -10 - (angle + deltaY);
				if (angle + deltaY > 30)
					deltaY += 30 - (angle + deltaY);
				gunCarron.Rotate(Vector3.right, -deltaY);
			}
		}        if (GlobalScripts.GlobalInfo.cameraFlag == false)
        {
            Camera.main.fieldOfView = 60f;
        }	}
	
	/// <summary>
	/// Wraps the angle by one turn at most, then clamps it; for example, 370 with limits 0 to 90
	/// gives 10.
	/// </summary>
	public static float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360F) angle += 360F;
		if (angle > 360F) angle -= 360F;
		return Mathf.Clamp(angle, min, max);
	}
	void OnGUI()	{		if(!GlobalScripts.GlobalInfo.cameraFlag)
			return;
	}
}
