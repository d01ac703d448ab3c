/*
 * Points this object at the nearest "Objective"-tagged object. Once a second, unless a mission is
 * playing, it rescans the tag and keeps the closest match as target. Each frame it turns its own
 * yaw toward the direction from player to target.
 */
using UnityEngine;

public class Compass : MonoBehaviour {

    public Transform target;
    public Transform player;
	public float lookSpeed = 80f;
	private Quaternion targetRotation;

    void Start()
    {
		InvokeRepeating("FindClosestObjective", 0, 1);
    }


	void Update () {
		if(target == null){return;}
		var lookPos = target.position;
		targetRotation = Quaternion.LookRotation(lookPos - player.position);
		// Only the y angle is kept. MoveTowardsAngle wraps at 360, so going from 350 to 10 turns
		// forward 20 degrees. Each frame turns at most lookSpeed × deltaTime (80 × 1/60 ≈ 1.33).
		transform.eulerAngles = Vector3.up * Mathf.MoveTowardsAngle(transform.eulerAngles.y, targetRotation.eulerAngles.y, lookSpeed * Time.deltaTime);
	}

    void FindClosestObjective()
    {
        if(PlayerController.playingMission){return;}
		if(FindClosestTarget("Objective")!=null)
        target = FindClosestTarget("Objective").transform;
	}

    GameObject FindClosestTarget(string find)
    {
        GameObject[] gos;
        gos = GameObject.FindGameObjectsWithTag(find);
        GameObject closest = null;
        float distance = Mathf.Infinity;
        Vector3 position = transform.position;
        foreach (GameObject go in gos)
        {
            Vector3 diff = go.transform.position - position;
            float curDistance = diff.sqrMagnitude;
            if (curDistance < distance)
            {
                closest = go;
                distance = curDistance;
            }
        }
        return closest;
    }

    
}
