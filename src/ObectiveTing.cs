/*
 * When a collider carrying a PlayerController enters this trigger, it destroys every object in one
 * list and activates every object in the other. The length checks only skip empty lists.
 */
using UnityEngine;

public class ObectiveTing : MonoBehaviour {
    public GameObject[] objectsToDestroy;
    public GameObject[] objectsToMakeActive;

	void OnTriggerEnter(Collider other) {
		if(other.GetComponent<PlayerController>()){
            DestroyAndActivate();
		}
	}

    void DestroyAndActivate(){
        if(objectsToDestroy.Length > 0){
        foreach(var go in objectsToDestroy){
            Destroy(go);
        }
        }
        if(objectsToMakeActive.Length > 0){
        foreach(var go in objectsToMakeActive){
            go.SetActive(true);
        }
        }
    }
}
