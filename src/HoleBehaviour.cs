using UnityEngine;

public class HoleBehaviour : MonoBehaviour {
	GameObject mainplayer;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Keeps the hole turned to the camera, billboard style.
		transform.LookAt(Camera.main.transform, Vector3.up);

	}
}
