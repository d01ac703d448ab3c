/*
 * Gun fires Rigidbody bullets for whichever owner sits above it: an ally, the player or an enemy.
 * Shoot first aims aimPoint for that owner type, then spawns one spread-jittered bullet per fire
 * point, plus optional flash, sound and shell. It also decrements the magazine. CanShoot gates
 * firing on the cooldown, ammo and the reloading flag. An empty magazine starts owner-specific
 * reloading, and only ReloadAmmo refills the magazine and clears reloading.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Gun : MonoBehaviour
{
	public enum GunType
	{
		Semi,
		Auto
	}

	public GunType gunType;
	public Transform aimPoint;

	public Transform[] firePoints;
	public Rigidbody bullet;
	
	/// <summary>
	/// This is applied through AddForce in the default force mode, so the launch speed also depends
	/// on the bullet's mass.
	/// </summary>
	float bulletSpeed = 7000; 
	public float bulletDamage = 2;

	public float shotsPerMinute = 60; 
	
	public int currentAmmoInMag;
	[HideInInspector] 
	public float secondsBetweenShots; 
	float nextPossibleShootTime;
	public int ammoPerMag = 30;
	public int totalBullets = 180;
	public bool reloading;

	public Transform shellEjectionPoint;
	public GameObject shell;
	public List<GameObject> shellsSpawned;
	public int shellsAllowed = 20;

	public GameObject muzzleFlash; 
	public LayerMask mask;
	public float bulletSpread = 1;

	void Awake()
	{
		currentAmmoInMag = ammoPerMag;
	}

	void Start()
	{
		// For example, 600 shots per minute gives 0.1 seconds. A value of 0 gives infinity in
		// float division, so the gun could never fire a second shot.
		secondsBetweenShots = 60 / shotsPerMinute; 
	}

	public void Shoot()
	{
		if(CanShoot())
		{
			if(GetComponentInParent<Allies>())
			{
				if(GetComponentInParent<Allies>().attackTarget != null)
				{
					aimPoint.LookAt(GetComponentInParent<Allies>().attackTarget.position);
				}
				else
				{
					// With no target, an ally aims at a point 200 units along aimPoint's current
					// forward.
					aimPoint.LookAt(aimPoint.position + (aimPoint.forward * 200));
				}
			}
			else if(GetComponentInParent<PlayerController>())
			{
				RaycastHit hit;
				// The player aims along a ray through the screen centre, filtered by mask. Hits
				// within 4 units of the root reset aimPoint to its local zero rotation.
				if (Physics.Raycast(Camera.main.ViewportPointToRay(new Vector3(0.5f,0.5f,0)), out hit, Mathf.Infinity, mask))
				{
					if(hit.collider != null && Vector3.Distance(hit.point, transform.root.position) > 4)
					{
						aimPoint.LookAt(hit.point);
						if(hit.collider.GetComponent<Entity>())
						{
							hit.collider.GetComponent<Entity>().playersKill = true;
						}
					}
					else
					{
						aimPoint.localEulerAngles = Vector3.zero;
					}
				}
			}
			else if(GetComponentInParent<Enemies>())
			{
				aimPoint.LookAt(GetComponentInParent<Enemies>().attackTarget.position);
			}
			foreach (Transform firePoint in firePoints)
			{
				firePoint.eulerAngles = aimPoint.eulerAngles;

				// Pitch and yaw are each drawn within ±bulletSpread degrees, so the default of 1
				// gives a 2-degree band.
				Rigidbody newBullet = Instantiate(bullet, firePoint.position, Quaternion.Euler(UnityEngine.Random.Range(firePoint.eulerAngles.x - bulletSpread, firePoint.eulerAngles.x + bulletSpread), UnityEngine.Random.Range(firePoint.eulerAngles.y - bulletSpread, firePoint.eulerAngles.y + bulletSpread), firePoint.rotation.z));
				newBullet.GetComponent<Bullet>().damage = bulletDamage;
				newBullet.AddForce(newBullet.transform.forward * bulletSpeed);

				// Every fire point writes the same value, so one cooldown covers the whole volley.
				nextPossibleShootTime = Time.time + secondsBetweenShots;
			}

			if(muzzleFlash)
			{
				GameObject newMuzzleFlash = Instantiate(muzzleFlash, firePoints[0].position, firePoints[0].rotation);
				newMuzzleFlash.transform.parent = firePoints[0].transform;
				newMuzzleFlash.transform.Rotate(0,90,0);
			}

			if(GetComponent<AudioSource>() && GetComponent<AudioSource>().enabled && !GetComponent<Turret>())
			{
				GetComponent<AudioSource>().pitch = UnityEngine.Random.Range(0.8f, 1.2f);
				GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
			}

			if(shell != null)
			{
				GameObject newShell = Instantiate(shell, shellEjectionPoint.position, shellEjectionPoint.rotation);
				newShell.transform.parent = transform;
			}
			
			currentAmmoInMag--;

			// Turrets refill after 3 seconds and enemies after 2. For the player, this branch only
			// sets the hand animator's Reload trigger and does not call ReloadAmmo.
			if(currentAmmoInMag <= 0)
			{
				if(GetComponent<Turret>())
				{
					Invoke("ReloadAmmo", 3);
				}

				if(GetComponentInParent<Enemies>())
				{
					Invoke("ReloadAmmo", 2);
				}

				if(!GetComponentInParent<PlayerController>())
				{
					StartCoroutine(Reload());
				}
				else if(GetComponentInParent<PlayerController>())
				{
					GetComponentInParent<PlayerController>().handAnim.SetTrigger("Reload");
				}
			}
		}
		else if(!CanShoot() && ShouldReload() && !reloading)
		{
			if(!GetComponentInParent<PlayerController>())
			{
				StartCoroutine(Reload());
			}
			else if(GetComponentInParent<PlayerController>())
			{
				GetComponentInParent<PlayerController>().handAnim.SetTrigger("Reload");
			}
		}
	}

	public bool CanShoot()
	{
		bool canShoot = true; 
		if(Time.time < nextPossibleShootTime)
		{
			canShoot = false;
		}	
		// The check is for exactly zero, so a negative count would not block firing here.
		if(currentAmmoInMag == 0 || reloading)
		{
			canShoot = false;
		}
		return canShoot;
	}

	public bool CanReload()
	{
		// This returns true whenever the magazine is below full, including when it is partly full.
		if (currentAmmoInMag < ammoPerMag)
		{
			return true;
		}
		return false;
	}

	public bool ShouldReload()
	{
		if(currentAmmoInMag == 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// This sets reloading and plays an ally's Reload animation, but never restores ammo. The gun
	/// stays blocked until ReloadAmmo runs.
	/// </summary>
	public IEnumerator Reload()
	{
		reloading = true;

		if(GetComponentInParent<Allies>() || GetComponentInParent<NewAlly>())
		{
			if(GetComponentInParent<Animator>())
			{
				GetComponentInParent<Animator>().SetTrigger("Reload");
				yield return null;
			}
		}
	}

	public void ReloadAmmo()
	{
		currentAmmoInMag = ammoPerMag;
		reloading = false;
	}

	public void AddToList(GameObject obj)
	{
		shellsSpawned.Add(obj);
	}

	public void DestroyFirstInList()
	{
		// An empty list makes the index access throw.
		Destroy(shellsSpawned[0]);
		RemoveFromList(shellsSpawned[0]);
	}

	public void RemoveFromList(GameObject obj)
	{
		shellsSpawned.Remove(obj);
	}
}
