/*
 * Bullet damages an Entity on the collider it hits or on one of that collider's parents, or else
 * spawns an impact effect chosen by the surface's tag, and then destroys itself. Entity hits use
 * effect slot 0. Sand, Water and Metal use slots 1, 2 and 3.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BoxCollider))]
public class Bullet : MonoBehaviour
{
	public float damage;
	public GameObject[] bloodSandWaterMetal;

	void Start()
	{
		// Bullets that never collide are still removed 8 seconds after spawning.
		Destroy(gameObject, 8);
	}

	void OnCollisionEnter(Collision other)
	{ 
		if(other.collider.GetComponent<Entity>() && other.collider.GetComponent<Entity>().enabled)
		{
			other.collider.GetComponent<Entity>().TakeDamage(damage);
			// The entity hit effect is rotated like the bullet, while the surface effects below
			// use identity rotation.
			Instantiate(bloodSandWaterMetal[0], other.contacts[0].point, transform.rotation);
		}
		else if(other.collider.GetComponentInParent<Entity>() && other.collider.GetComponentInParent<Entity>().enabled)
		{
			other.collider.GetComponentInParent<Entity>().TakeDamage(damage);
			Instantiate(bloodSandWaterMetal[0], other.contacts[0].point, transform.rotation);
		}
		else if(!other.collider.GetComponent<Entity>() && !other.collider.GetComponentInParent<Entity>())
		{
			if(other.collider.tag == "Sand")
			{
				Instantiate(bloodSandWaterMetal[1], other.contacts[0].point, Quaternion.identity);
			}
			else if(other.collider.tag == "Water")
			{
				Instantiate(bloodSandWaterMetal[2], other.contacts[0].point, Quaternion.identity);
			}
			else if(other.collider.tag == "Metal")
			{
				Instantiate(bloodSandWaterMetal[3], other.contacts[0].point, Quaternion.identity);
			}
		}
		Destroy(gameObject);
	}
}
