/*
 * Explodes a thrown grenade after liveTime seconds. Update advances the timer until it passes
 * liveTime. Explosion then plays a sound, spawns an effect that lasts one second, damages every
 * Player-tagged collider within expRadius and flashes HitScreen. Finally it destroys the grenade,
 * so the explosion happens once.
 */
using UnityEngine;

public class Grenade : MonoBehaviour {

    public float liveTime;
    public float expRadius = 2f;
    public int damage = 10;
    public GameObject expPrefab;
    public AudioClip expSound;

    private float timer;
    private Transform tform;
    private Rigidbody rbody;

    void Awake() {
        tform = transform;
    }

    void Update() {
        Timer();
    }

    private void Timer() {
        if(timer < liveTime) {
            timer += Time.deltaTime;
        } else {
            Explosion();
        }
    }

    private void Explosion() {

        if(expSound) {
            SoundPlayer.Instance.Play(expSound.name);
        }   

        GameObject _exp = Instantiate(expPrefab, tform.position, Quaternion.identity) as GameObject;
        Destroy(_exp, 1f);

        Collider[] hitColliders = Physics.OverlapSphere(tform.position, expRadius);

        foreach (Collider hit in hitColliders) {

            Debug.Log(hit.gameObject.name);

            if(hit.gameObject.tag == "Player") {
                // If the collider lacks PlayerDestroyableObject or no HitScreen exists, the
                // exception is caught and logged, and the remaining colliders are still checked.
                try {
                    hit.gameObject.GetComponent<PlayerDestroyableObject>().TakeDamage(damage);
                    HitScreen.Instance.alpha = 1f;
                } catch {
                    Debug.Log("NO!");
                }
            }

        }

        Destroy (gameObject);
    }
}
