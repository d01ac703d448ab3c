/*
 * This is a trigger zone. A non-player collider marks an Allies component as boomed and damages an
 * Entity on itself or a parent whose root tag differs from the zone's. The player instead gets
 * BoomBaby(false) and mental damage, and Allies leaving the zone get StopBoom.
 */
using UnityEngine;

public class DamageOther : MonoBehaviour
{
	public float damage = 100;
	void OnTriggerEnter(Collider other)
	{
		if(!other.GetComponent<PlayerController>())
		{
			if(other.GetComponent<Allies>())
			{
				other.GetComponent<Allies>().boomed = true;
			}
		
			// Comparing root tags spares targets that share this object's root tag.
			if(other.GetComponent<Entity>() && other.transform.root.tag != transform.root.tag)
			{
				other.GetComponent<Entity>().TakeDamage(damage);
			}
			else if(other.GetComponentInParent<Entity>() && other.transform.root.tag != transform.root.tag)
			{
				other.GetComponentInParent<Entity>().TakeDamage(damage);
			}
		}
		else if(other.GetComponent<PlayerController>())
		{
			other.GetComponent<PlayerController>().BoomBaby(false);
			// This deals half the maximum, for example 50 when maxMentalHealth is 100.
			other.GetComponent<PlayerController>().TakeMentalDamage(other.GetComponent<PlayerController>().maxMentalHealth / 2);
		}
	}

	void OnTriggerExit(Collider other)
	{
		if(other.GetComponent<Allies>())
		{
			other.GetComponent<Allies>().boomed = true;
			other.GetComponent<Allies>().StopBoom();
		}
	}

	void DestroySelf()
	{
		Destroy(gameObject);
	}
}
