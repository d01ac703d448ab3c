using System.Collections;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// A soldier on the player's side. boomed is set while an explosion has shaken him.
/// </summary>
public class Allies : MonoBehaviour
{
	public static bool stopped;
	public bool boomed;
	public Transform attackTarget;
	public NavMeshAgent agent;

	/// <summary>
	/// The shock wears off two seconds after he leaves the blast.
	/// </summary>
	public void StopBoom()
	{
		StartCoroutine(Recover());
	}

	IEnumerator Recover()
	{
		yield return new WaitForSeconds(2f);
		boomed = false;
	}
}
