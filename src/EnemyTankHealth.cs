/*
 * Draws an enemy tank's health bar: each frame it faces the player, its width follows the parent
 * tank's pd value, and it turns red below 50.
 */
using UnityEngine;

public class EnemyTankHealth : MonoBehaviour {

	AiTankBehaviour atb; 
	Transform playerPos;
	
	private float health;
	// Use this for initialization
	void Start () {
	
		GameObject player = GameObject.FindWithTag("mytank");
		playerPos = player.transform;
		atb = transform.parent.transform.GetComponent<AiTankBehaviour>();
		
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// Maps pd to a width of 0 to 10, so pd 100 gives 10 and pd 40 gives 4.
		health = 10f * atb.pd/100f;
		
		transform.LookAt(playerPos, Vector3.up);
		transform.localScale=new Vector3(health,0.7f,0.01f);
		
		if(atb.pd<50f)
			this.transform.renderer.material.color= Color.red;
		
			
	}
}
