/*
 * Fires a volley of bulletsPerShot pellets per trigger, drawing on an energy pool that acts as the
 * magazine and drives a material's luminance. Update runs Power before the fire timer. Power fades
 * the luminance and, when energy is gone, plays the reload clip and refills at 90 percent of its
 * length.
 */
using UnityEngine;

public class Shotgun : MonoBehaviour {

	public GameObject bulletPrefab;
	public bool shotFlash;
	public GameObject flash;
	public Transform shotPoint; //offset to instantiate from
	public float fireForce;
	public float fireDelay;
	public float fireSpread;
	public int bulletsPerShot;

	public AudioClip[] shotClips;
	bool readyToFire;
	float timer;
	
	public Animation anime;
	public AnimationClip fireAnim;
	public AnimationClip reloadAnim;
	public AudioClip reloadSound;
	public AudioClip emptySound;

	public float maxEnergy;
	float energy;
	float deltaEnergy;
	float lum;
	public Material material;
	float reloadTime;
	float reloadTimer;

	Transform tform;

	void Start () {
		tform = transform;
		
		energy = maxEnergy;
		
		reloadTime = (anime[reloadAnim.name].length * 0.9f);
	}

	void Update () {
		Power();
		
		timer += Time.deltaTime; //fire timer
		
		if (timer >= fireDelay) {
			readyToFire = true;
		}
	}

	void Fire () {
		if (readyToFire && energy > 0) {
			readyToFire = false;			
			timer = 0;

			// A whole volley costs one unit of energy, however many pellets it holds.
			energy--;

			if (shotClips.Length > 0) {
				AudioClip c = shotClips[Random.Range(0, shotClips.Length)];
				
				if (c) {
					SoundPlayer.PlaySound(c.name);
				}
			}

			if (shotFlash) {
				// The flash uses the same fallback position as the pellets: one unit forward,
				// right and down when shotPoint is unset.
				GameObject f = Instantiate(flash, shotPoint ? shotPoint.position : tform.position + tform.forward + tform.right - tform.up, Quaternion.identity) as GameObject;
				Destroy(f, 0.02f);
			}
			
			if (fireAnim) {
				anime.Play(fireAnim.name);
			}

			// Sound, flash and animation play once before the loop; only the pellets repeat, each
			// with its own spread.
			for (int i = 0; i < bulletsPerShot; i++) {
				float spreadX = Random.Range(-fireSpread, fireSpread);
				// Yaw spread is twice the pitch spread. With fireSpread 2, pitch falls between -2
				// and 2 degrees and yaw between -4 and 4.
				float spreadY = Random.Range(-fireSpread * 2, fireSpread * 2);
				
				Vector3 spawnPos;
				
				if (shotPoint) {
					spawnPos = shotPoint.position;
				} else {
					spawnPos = tform.position + tform.forward + tform.right - tform.up;
				}
				
				// Aim follows this object's rotation, keeping its roll, rather than the muzzle's.
				Quaternion spawnQuat = Quaternion.Euler(tform.eulerAngles.x + spreadX, tform.eulerAngles.y + spreadY, tform.eulerAngles.z);
				
				//the "o" bullet itself(as a potential GameObject)
				GameObject o = (GameObject)Instantiate(bulletPrefab, spawnPos, spawnQuat);
							
				o.rigidbody.AddForce(o.transform.forward * fireForce, ForceMode.Impulse);	
			}
		}
	}
	
	void Power () {
		deltaEnergy = (energy / maxEnergy);
		
		lum = Mathf.Lerp(lum, deltaEnergy, Time.deltaTime);
		
		material.SetFloat("_Luminance", lum);
		
		// The fire timer in Update can set readyToFire back to true right after this, so the
		// energy test in Fire is what holds fire until the refill.
		if (energy <= 0) {
			readyToFire = false;
			anime.Play(reloadAnim.name);
			
			reloadTimer = anime[reloadAnim.name].time;
			
			// The sound plays once, in the frame the reload clip starts.
			if (reloadSound && reloadTimer == 0) {
				SoundPlayer.PlaySound(reloadSound.name);
			}

			if (reloadTimer >= reloadTime) {
				energy = maxEnergy;
			}
		}
	}
}
