/*
 * Fires one bullet per call from an energy pool that acts as the magazine and is shown through a
 * material's luminance. Each Update runs Power first, which fades the luminance and, at zero
 * energy, plays the reload clip and refills near its end. The fire timer then reopens shooting
 * after fireDelay.
 */
using UnityEngine;

public class Machinegun : MonoBehaviour {

	public GameObject bulletPrefab;
	public bool shotFlash;
	public GameObject flash;
	public Transform shotPoint; //offset to instantiate from
	public float fireForce;
	public float fireDelay;
	public float fireSpread;

	public AudioClip[] shotClips;
	protected bool readyToFire;
	protected float timer;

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

	protected virtual void Start () {
		tform = transform;
		
		energy = maxEnergy;
		
		// Needs anime and reloadAnim assigned at start. A 2 second reload clip gives a reloadTime
		// of 1.8 seconds.
		reloadTime = (anime[reloadAnim.name].length * 0.9f);
	}

	protected virtual void Update () {
		Power();
		
		timer += Time.deltaTime; //fire timer
		
		if (timer >= fireDelay) {
			readyToFire = true;
		}
	}

	protected virtual void Fire () {
		if (readyToFire && energy > 0) {
			readyToFire = false;
			timer = 0;

			energy--;

			// With fireSpread 2 the offset falls between -2 and 2 degrees.
			float spreadX = Random.Range(-fireSpread, fireSpread);
			float spreadY = Random.Range(-fireSpread, fireSpread);
			
			Vector3 spawnPos;
			
			if (shotPoint) {
				spawnPos = shotPoint.position;
			} else {
				// Without a muzzle the bullet appears one unit forward, one right and one down
				// from this object.
				spawnPos = tform.position + tform.forward + tform.right - tform.up;
			}
			
			Quaternion spawnQuat = Quaternion.Euler(tform.eulerAngles.x + spreadX, tform.eulerAngles.y + spreadY, 0.0f);
			
			//the "o" bullet itself(as a potential GameObject)
			GameObject o = (GameObject)Instantiate(bulletPrefab, spawnPos, spawnQuat);
			
			o.rigidbody.AddForce(o.transform.forward * fireForce, ForceMode.Impulse);
			
			if (shotFlash) {
				GameObject f = Instantiate(flash, spawnPos, Quaternion.identity) as GameObject;
				Destroy(f, 0.02f);
			}
			
			if (fireAnim) {
				anime.Play(fireAnim.name);
			}
			
			if (shotClips.Length > 0) {
				AudioClip c = shotClips[Random.Range(0, shotClips.Length)];
				
				if (c) {
					SoundPlayer.Instance.Play(c.name);
				}
			}
		}
	}
	
	void Power () {
		deltaEnergy = (energy / maxEnergy);
		
		// Each frame lum closes a Time.deltaTime share of the gap, 2 percent at 0.02 seconds per
		// frame. maxEnergy must be above zero for the ratio above.
		lum = Mathf.Lerp(lum, deltaEnergy, Time.deltaTime);
		
		material.SetFloat("_Luminance", lum);
		
		// Update may set readyToFire back to true right after Power returns, so the energy check
		// in Fire is what blocks shots during reload.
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
