/*
 * Flies a homing missile forward at 150 units per second, turning toward the object tagged
 * "mytank" at a rate set by jerky. On any collision it spawns an explosion at the first contact
 * point, destroys itself, and takes 0.1 from the player's health if it hit the player.
 */
using UnityEngine;
public class MissileBehaviour : MonoBehaviour
{	private GameObject mainPlayer;	public GameObject explosion;
	public float jerky=0.5f;
	void Start()
	{
		mainPlayer = GameObject.FindGameObjectWithTag("mytank");
	}
	Vector3 offsetpos;
	Vector3 offset=Vector3.zero;
	void Update()
	{
		if (mainPlayer)
		{
			transform.Translate(Vector3.forward * Time.deltaTime * 150f, Space.Self);
			offsetpos = mainPlayer.transform.position + offset;
			// The Slerp factor deltaTime times jerky is about 0.008 at 0.5 and 60 fps, so each
			// frame covers under one percent of the remaining turn.
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(offsetpos - transform.position), Time.deltaTime*jerky);							}	}
	void OnCollisionEnter(Collision col)
	{
		if (col.contacts.Length != 0)
		{
			Instantiate(explosion, col.contacts[0].point, transform.rotation);
		}
		Destroy(this.gameObject);

		if (col.gameObject.tag =="mytank")
		{
			col.gameObject.transform.GetComponent<MyTankController>().mytankHealth -= 0.1f;
		}
		Resources.UnloadUnusedAssets();
	}
}
