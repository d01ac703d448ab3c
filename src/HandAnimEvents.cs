/*
 * Works on the hand Animator and the parent PlayerController through methods reached by name or
 * from other scripts. It swaps animator controllers, forwards shooting and reloading, sets
 * animator flags, moves or removes props and toggles the ragdoll's physics. ReactivatePlayer
 * replaces the whole player with a new instance of the "Player" resource loaded in Start. It
 * copies aim, guns, health, text and scene references across before destroying the old one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AQUAS_Parameters;

public class HandAnimEvents : MonoBehaviour {
	public AudioClip[] reloadSound;
    public RuntimeAnimatorController[] animControllers;
    public Transform ammoBox;
    public GameObject otherAmmoBox;
    public Transform body;
    public GameObject sniper;
    public GameObject thompson;
    public GameObject[] compassAndCam;
    public Gun[] guns;
    public Camera cam;
    public GameObject playerPrefab;

    void Start(){
        // Resources.Load gives null when no "Player" resource exists, and ReactivatePlayer
        // instantiates this prefab.
        playerPrefab = Resources.Load("Player") as GameObject;

    }

    void DestroyThompson(){
        Destroy(thompson);
    }

    void PlayReloadSound(int i){
		GetComponent<AudioSource> ().PlayOneShot (reloadSound[i]);
	}

    void DeactivateSniper(){
        sniper.SetActive(false);
    }

    /// <summary>
    /// Order matters: InWater is set true for a controller named "DefaultController", then forced
    /// false when the player stands at y 2.3 or higher. So y 3.0 ends false and y 1.0 stays true.
    /// Index 1 also resets the gun to possibleGuns[0], and the player is rebuilt half a second
    /// later.
    /// </summary>
    void ChangeAnimator(int i){
        GetComponent<Animator>().runtimeAnimatorController = animControllers[i];
        if(GetComponent<Animator>().runtimeAnimatorController.name == "DefaultController"){
            GetComponent<Animator>().SetBool("InWater", true);
        }
        if(i == 1){
            GetComponentInParent<PlayerController>().currentGun = GetComponentInParent<PlayerController>().possibleGuns[0];
        }
        if(GetComponentInParent<PlayerController>().transform.position.y >= 2.3f){
            GetComponent<Animator>().SetBool("InWater", false);
        }
        
        Invoke("ReactivatePlayer", 0.5f);
    }

    public void SortIt(){
        // Rebuilds the player without changing the animator.
        Invoke("ReactivatePlayer", 0.5f);
    }

	void Shoot (){
		GetComponentInParent<PlayerController>().Shoot ();
	}
    void Reload(){
		GetComponentInParent<PlayerController>().Reload ();
	}

	void StopThrow(){
		GetComponent<Animator>().SetBool ("Throw", false);
    }
    void StartReload(){
		GetComponent<Animator>().SetBool ("Reloading", true);
    }
    void StopReload(){
		GetComponent<Animator>().SetBool ("Reloading", false);
		GetComponent<Animator>().SetBool ("Reload", false);
	}

	void SetGun(int i){
		GetComponentInParent<PlayerController> ().currentGun = guns [i];
		// Animation 10 is also the value the rebuilt player's hand animator starts with.
		GetComponent<Animator> ().SetInteger ("Animation", 10);
	}

    IEnumerator MoveBox(){
        float elapsedTime = 0f;
        Vector3 startPos = ammoBox.position;
        // The collider is off during the slide, which lerps over 0.2 s to 0.1 below this object
        // before the box is destroyed.
        ammoBox.GetComponent<BoxCollider>().enabled = false;
        Vector3 endPos = transform.position + new Vector3(0, -0.1f, 0);

        while (elapsedTime < 0.2f) {
            ammoBox.position = Vector3.Lerp(startPos, endPos, elapsedTime / 0.2f);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        ammoBox.position = endPos;

        Destroy(ammoBox.gameObject);
    }

    void DestroyOtherAmmo(){
        Destroy(otherAmmoBox);
    }

    void MoveBody(){
        // The ragdoll falls under physics for three seconds, then DeactivateBody makes its bodies
        // kinematic again, freezing it where it lies.
        foreach(Rigidbody rb in body.GetComponentsInChildren<Rigidbody>()){
            rb.isKinematic = false;
        }
        Invoke("DeactivateBody", 3);
    }

    void DeactivateBody(){
        foreach(Rigidbody rb in body.GetComponentsInChildren<Rigidbody>()){
            rb.isKinematic = true;
        }
    }

    public void ReactivatePlayer(){
        // Everything is read from the old player before instantiating because it is destroyed at
        // the end. The search runs to gunsThatCanBeUsed.Length but indexes possibleGuns, so
        // possibleGuns must be at least that long. With no name match, gunIndex stays 0.
        bool[] usableGuns = GetComponentInParent<PlayerController>().gunsThatCanBeUsed;
        int gunIndex = 0;
        for(int i = 0; i < GetComponentInParent<PlayerController>().gunsThatCanBeUsed.Length; i++){
            if(GetComponentInParent<PlayerController>().possibleGuns[i].name == GetComponentInParent<PlayerController>().currentGun.name){
                gunIndex = i;
                break;
            }
        }
        float xAngle = GetComponentInParent<PlayerController>().xAngle;
        float yAngle = GetComponentInParent<PlayerController>().yAngle;
        RuntimeAnimatorController rac = GetComponent<Animator>().runtimeAnimatorController;

        GameObject newPlayer = Instantiate(playerPrefab, transform.position, transform.rotation);
        newPlayer.GetComponent<PlayerController>().enabled = true;
        // The spawned flag sends the new FadeGUI down its respawn branch, which reads writing[0]
        // and writing[1] from the array copied below.
        newPlayer.GetComponent<PlayerController>().spawned = true;
        newPlayer.GetComponent<PlayerController>().GetComponentInChildren<FadeGUI>().spawned = true;
        newPlayer.GetComponent<PlayerController>().GetComponent<CharacterController>().enabled = true;
        newPlayer.GetComponent<PlayerController>().handAnim.runtimeAnimatorController = rac;
        newPlayer.GetComponent<PlayerController>().xAngle = xAngle;
        newPlayer.GetComponent<PlayerController>().yAngle = yAngle;
        newPlayer.GetComponent<PlayerController>().gunsThatCanBeUsed = usableGuns;
        newPlayer.GetComponent<PlayerController>().currentGun = newPlayer.GetComponentInParent<PlayerController>().possibleGuns[gunIndex];
        newPlayer.GetComponent<PlayerController>().moveSpeed = 5;
        newPlayer.GetComponent<PlayerController>().health = GetComponentInParent<PlayerController>().health;
        newPlayer.GetComponent<PlayerController>().handAnim.SetInteger("Animation", 10);
        // Arrays are references, so both FadeGUIs share one writing array until the new one's
        // Start replaces it.
        newPlayer.GetComponent<PlayerController>().GetComponentInChildren<FadeGUI>().writing = GetComponentInParent<PlayerController>().GetComponentInChildren<FadeGUI>().writing;
        newPlayer.GetComponentInChildren<HandAnimEvents>().ammoBox = ammoBox;
        newPlayer.GetComponentInChildren<HandAnimEvents>().otherAmmoBox = otherAmmoBox;
        newPlayer.GetComponentInChildren<HandAnimEvents>().body = body;
        newPlayer.GetComponentInChildren<HandAnimEvents>().sniper = sniper;
        newPlayer.GetComponentInChildren<HandAnimEvents>().thompson = thompson;
        newPlayer.GetComponentInChildren<HandAnimEvents>().ActivateCompass();
        // The lens effect gets a list holding the one object named "AQUAS Waterplane", and the new
        // player's camera.
        GameObjects lensGO = newPlayer.GetComponentInChildren<AQUAS_LensEffects>().gameObjects;
        List<GameObject> planes = new List<GameObject>();
        planes.Add(GameObject.Find("AQUAS Waterplane"));
        lensGO.waterPlanes = planes;
        newPlayer.GetComponentInChildren<AQUAS_LensEffects>().gameObjects.mainCamera = newPlayer.GetComponent<PlayerController>().cam.gameObject;
        newPlayer.GetComponentInChildren<Compass>().target = GetComponentInParent<PlayerController>().GetComponentInChildren<Compass>().target;
        // Zero alpha keeps the new FadeGUI's black overlay clear, since its respawn branch never
        // raises it.
        Fade.alphaVal = 0;
        Destroy(GetComponentInParent<PlayerController>().gameObject);
    }

   void ActivateZoom(int i){
        // Zero turns aiming down sights on with static sensitivity 20; any other value turns it
        // off with 240, shared by all PlayerControllers.
        if(i==0){
        GetComponentInParent<PlayerController>().aimingDownSight = true;
        PlayerController.aimSensitivity = 20;
        }else{
        GetComponentInParent<PlayerController>().aimingDownSight = false;
        PlayerController.aimSensitivity = 240;
        }
   }

   IEnumerator MoveCameraDown(){
        float elapsedTime = 0f;
        Vector3 startPos = GetComponentInParent<PlayerController>().cam.localPosition;
        // Slides the camera's local position to (0, 0.5, 0.1) over 0.2 s, then snaps it there.
        Vector3 endPos = new Vector3(0, 0.5f, 0.1f);

        while (elapsedTime < 0.2f) {
            GetComponentInParent<PlayerController>().cam.localPosition = Vector3.Lerp(startPos, endPos, elapsedTime / 0.2f);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        GetComponentInParent<PlayerController>().cam.localPosition = endPos;
   }

   public void ActivateCompass(){
       foreach(var obj in compassAndCam){
           obj.SetActive(true);
       }
   }


   void DeactivateCam(){
       cam.enabled= false;
   }

   void ActivateCam(){
       cam.enabled= true;
   }

   void GetRidOfBomb(){
        Destroy(FindClosestTarget("Bomb"));
   }

   /// <summary>
   /// Compares squared distances, which keep the same order without a square root. Ties keep the
   /// first found, and null comes back when nothing has the tag.
   /// </summary>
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
