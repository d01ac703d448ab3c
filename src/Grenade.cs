/*
 * Spawns the explosion prefab at the grenade's pose after destroyTime seconds, then removes the
 * grenade.
 */
using UnityEngine;

public class Grenade : MonoBehaviour
{
	public GameObject explosion;
	public float destroyTime = 3;

	void Start()
	{
		Invoke("Explode", destroyTime);
	}

	void Explode()
	{
		Instantiate(explosion, transform.position, transform.rotation);
		Destroy(gameObject);
	}
}
