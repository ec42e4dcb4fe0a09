/*
 * Spawns physics bullets from a muzzle transform and draws a crosshair texture. Update counts time
 * since the last shot and reopens firing once fireDelay has passed. Fire is called from outside
 * and uses up that readiness. It spawns maxBulletsPerShot bullets with random angular spread, then
 * plays the optional flash, fire animation and a random shot sound.
 */
using UnityEngine;

public class GunWeapon : MonoBehaviour {

	Transform tform;
	public Transform shotPoint;
	public GameObject bulletPrefab;
	public GameObject flash;
	public bool shotFlash;
	bool readyToFire;
	public int maxBulletsInClip;
	public int maxBulletsPerShot = 1;
	public float fireForce;
	public float fireDelay;
	public float fireSpread;
	public bool showCrosshair = true;
	float timer;

	public Animation anime;
	public AnimationClip fireAnim;
	public AnimationClip reloadAnim;

	public AudioClip[] shotClips;
	public AudioClip reloadSound;
	public AudioClip emptySound;
	public Texture2D crosshair;
	Rect crossRect;
	
	void Start () {
		tform = transform;
		// The rectangle is set from the screen size only at Start, so a later resize keeps the old
		// spot. At 1920x1080 it starts at (912, 486) and is 108 pixels square.
		crossRect = new Rect(Screen.width * 0.475f, Screen.height * 0.45f, Screen.height * 0.1f, Screen.height * 0.1f);
	}
	
	void Update () {
		timer += Time.deltaTime;
		if (timer >= fireDelay) {
			readyToFire = true;
		}
	}

	public void Fire () {
		if (readyToFire) {
			readyToFire = false;
			timer = 0;
			
			// Each bullet draws its own spread, so with maxBulletsPerShot 1 this is a single shot.
			for (int i = 0; i < maxBulletsPerShot; i++) {
				float spreadX = Random.Range(-fireSpread, fireSpread);
				float spreadY = Random.Range(-fireSpread, fireSpread);
				
				Vector3 spawnPos = shotPoint.position;
				// The spread is added to the muzzle's pitch and yaw, and the muzzle's roll is
				// kept.
				Quaternion spawnQuat = Quaternion.Euler(shotPoint.eulerAngles.x + spreadX, shotPoint.eulerAngles.y + spreadY, shotPoint.eulerAngles.z);
				
				GameObject o = (GameObject)Instantiate(bulletPrefab, spawnPos, spawnQuat);
				
				o.rigidbody.AddForce(o.transform.forward * fireForce, ForceMode.Impulse);
			}
			
			if (shotFlash) {
				GameObject f = Instantiate(flash, shotPoint.position, Quaternion.identity) as GameObject;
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

	void OnGUI () {
		if (showCrosshair) {
			GUI.DrawTexture(crossRect, crosshair);
		}
	}

}
