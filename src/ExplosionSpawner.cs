/*
 * Spawns explosion prefabs at random points in a rectangle centred on this object and sized by its
 * local X and Z scale, at its height. Between spawns it waits a random time from minWaitTime to
 * maxWaitTime, and each coroutine starts its successor.
 */
using System.Collections;
using UnityEngine;

public class ExplosionSpawner : MonoBehaviour
{
	private void Start()
	{
		StartCoroutine(Spawn());
	}

	public GameObject explosion;
	public float minWaitTime = 5f;
	public float maxWaitTime = 10f;

	private IEnumerator Spawn()
	{
		var position = transform.position + new Vector3(Random.Range(-(transform.localScale.x / 2), transform.localScale.x / 2), 0, Random.Range(-(transform.localScale.z / 2), transform.localScale.z / 2));
		Instantiate(explosion, position, Quaternion.identity);
		yield return new WaitForSeconds(Random.Range(minWaitTime, maxWaitTime));
		StartCoroutine(Spawn());
	}
}
