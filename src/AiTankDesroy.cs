/*
 * When the wreck spawns, gives its head object a 5000-mass rigidbody, hits it with an explosion
 * force, and removes the whole wreck after 7 seconds; with no head, nothing happens and the wreck
 * stays.
 */
using UnityEngine;

public class AiTankDesroy : MonoBehaviour {

	public GameObject head;

	public Transform explosionPos;



	public float explosionForce = 900000.0f;
	public float explosionRadius = 5.0f;

	void Start () {
		if(head != null)
		{
			Rigidbody rb = head.AddComponent(typeof(Rigidbody)) as Rigidbody;
			rb.mass = 5000.0f;
			rb.drag = 0.0f;
			rb.angularDrag = 0.0f;
			// Apply explosion force to self.
			rb.AddExplosionForce(this.explosionForce, this.explosionPos.position, this.explosionRadius);
			
			Destroy(this.gameObject, 7f);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
