using UnityEngine;

public class AitankExp : MonoBehaviour {

	public GameObject destroytankpar;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Spawns the wreck effect where this object hits anything tagged destank.
	/// </summary>
	void OnCollisionEnter(Collision col)
	{
		if(col.collider.gameObject.tag=="destank")
		{
			Instantiate(destroytankpar,transform.position,Quaternion.identity);
		}
	}
}
