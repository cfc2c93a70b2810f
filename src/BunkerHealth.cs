/*
 * Keeps a bunker health bar facing the player and scales its width with the parent bunker's pd:
 * 0.06 at 100 and 0.03 at 50. Once pd drops below 50 the bar turns red and stays red.
 */
using UnityEngine;
public class BunkerHealth : MonoBehaviour
{	private BunkerScripts bs;
	private Transform playerPos;	private float health;
	void Start ()
	{
		GameObject player = GameObject.FindWithTag("mytank");
		playerPos = player.transform;		bs = transform.parent.transform.GetComponent<BunkerScripts>();
	}
	void Update ()
	{	health = 0.06f * bs.pd / 100;
		transform.LookAt(playerPos, Vector3.up);
		transform.localScale = new Vector3(health, 0.004f, 0.000375f);
		if (bs.pd < 50)
		{
			transform.renderer.material.color = Color.red;
		}
	}
}
