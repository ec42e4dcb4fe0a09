/*
 * Fires a bot's machine gun on a timer paced by an animation. Update counts time until fireDelay
 * passes, then plays shootAnim on every frame while ready, and calls Fire once the clip reaches
 * shootAnimTime. Fire spends the readiness and resets the timer, so one shot follows each delay.
 * Each shot spawns bulletPrefab with a random aim offset, pushes it forward with an impulse and
 * plays a random shot clip.
 */
using UnityEngine;

public class BotMachinegun : MonoBehaviour
{
    public GameObject bulletPrefab;
    public Transform shotPoint;
    public float fireForce;
    public float fireDelay;
    public float fireSpread;
    public AudioClip[] shotClips;

    protected bool readyToFire;
    protected float timer;

    public Animation anim;
    public AnimationClip shootAnim;
    public float shootAnimTime;

    private Transform tform;
    public Transform target;

    protected virtual void Start()
    {
        tform = transform;
    }

    protected virtual void Update()
    {
        timer += Time.deltaTime;

        if (timer >= fireDelay)
        {
            readyToFire = true;
        }

        if (readyToFire)
        {
            anim.Play(shootAnim.name);
        }

        // Fire can be called on many frames here; its readyToFire check lets only the first call
        // after each delay shoot.
        if (anim[shootAnim.name].time >= shootAnimTime)
        {
            Fire();
        }
        if (shotPoint)
        {
            // shotPoint is turned toward target, but Fire uses only its position; the shot's
            // direction comes from the bot's own rotation.
            shotPoint.LookAt(target);
        }
    }

    protected virtual void Fire()
    {
        if (readyToFire)
        {
            readyToFire = false;
            timer = 0;
            // Spread is in degrees from -fireSpread to fireSpread, e.g. 2 gives -2 to 2.
            float shotSpreadX = Random.Range(-fireSpread, fireSpread);
            float shotSpreadY = Random.Range(-fireSpread, fireSpread);
            Vector3 _position;
            if (shotPoint)
            {
                _position = shotPoint.position;
            }
            else
            {
                // Without shotPoint, bullets start one unit forward, one unit right and one unit
                // down from the bot's origin, along the bot's own axes.
                _position = tform.position + tform.forward + tform.right - tform.up;
            }
            // The X spread tilts the pitch and the Y spread turns the yaw; roll is always zero.
            Quaternion _rotation = Quaternion.Euler(tform.eulerAngles.x + shotSpreadX, tform.eulerAngles.y + shotSpreadY, 0f);
            GameObject bullet = (GameObject)Instantiate(bulletPrefab, _position, _rotation);
            bullet.rigidbody.AddForce(bullet.transform.forward * fireForce, ForceMode.Impulse);

            if (shotClips.Length > 0)
            {
                AudioClip random = shotClips[Random.Range(0, shotClips.Length)];
                if (random)
                {
                    SoundPlayer.Instance.Play(random);
                }
            }
        }
    }
}
