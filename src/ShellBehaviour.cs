using UnityEngine;

/// <summary>
/// The player's shell or bullet: flies straight on from the muzzle and damages the enemy it hits.
/// </summary>
public class ShellBehaviour : MonoBehaviour
{
	public GameObject explosion;
	public float speed = 150f;
	/// <summary>
	/// Taken from an enemy tank's or car's pd; a bunker's own HealthFunc always takes 35.
	/// </summary>
	public float damage = 35f;
	void Update()
	{
		transform.Translate(Vector3.forward * Time.deltaTime * speed, Space.Self);
	}
	void OnCollisionEnter(Collision col)
	{
		if (col.contacts.Length != 0)
		{
			Instantiate(explosion, col.contacts[0].point, transform.rotation);
		}
		Destroy(this.gameObject);

		if (col.gameObject.GetComponent<AiTankBehaviour>() != null)
			col.gameObject.GetComponent<AiTankBehaviour>().HealthFunc(damage);
		else if (col.gameObject.GetComponent<MoveAiArymycar>() != null)
			col.gameObject.GetComponent<MoveAiArymycar>().HealthFunc(damage);
		else if (col.gameObject.GetComponent<BunkerScripts>() != null)
			col.gameObject.GetComponent<BunkerScripts>().HealthFunc();
	}
}
