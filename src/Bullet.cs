/*
 * Carries damage from a projectile to whatever it strikes. The bullet removes itself after
 * liveTime seconds. Collision and trigger contacts are handled the same way: the bullet may spawn
 * sparks that last one second, damages a DestroyableObject found on the root of the struck object,
 * is destroyed unless it hit another bullet, and plays its hit sound.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

    public float liveTime;
    public int damage;
    private float timer;
    public bool showDamage;
    public float timeToDestroy;
    public GameObject damageTxt;
    public GameObject sparks;
    public bool showSparks;
    private Transform tform;
    public bool damageMult;
    public int spreadDamage;
    public AudioClip expSound;

    void Start() {
        tform = transform;
        // The tag lets other bullets recognise this one, so bullets that touch each other are not
        // destroyed by that contact.
        gameObject.tag = "Bullet";
    }

    protected virtual void Update() {
        timer += Time.deltaTime;
        if(timer > liveTime) {
            Destroy (gameObject);
        }
    }

    protected virtual void OnCollisionEnter(Collision col) {
        if(showSparks) {
            GameObject _sparks = Instantiate(sparks, tform.position, Quaternion.identity) as GameObject;
            Destroy (_sparks, 1);
        }

        // The lookup goes to the root, so hitting any child collider of a bot damages the
        // component on the bot's top object.
        DestroyableObject obj = col.transform.root.GetComponent<DestroyableObject>();
        if(obj) {
            obj.TakeDamage(damage);
        }

        if(col.gameObject.tag != "Bullet") {
            Destroy (gameObject);
        }

        if(expSound) {
            SoundPlayer.Instance.Play(expSound.name);
        }
    }

    protected virtual void OnTriggerEnter(Collider col) {
        if(showSparks) {
            GameObject _sparks = Instantiate(sparks, tform.position, Quaternion.identity) as GameObject;
            Destroy (_sparks, 1);
        }

        DestroyableObject obj = col.transform.root.GetComponent<DestroyableObject>();
        if(obj) {
            obj.TakeDamage(damage);
        }

        if(col.gameObject.tag != "Bullet") {
            Destroy (gameObject);
        }

        if(expSound) {
            SoundPlayer.Instance.Play(expSound.name);
        }
    }
}
