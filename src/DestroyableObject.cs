/*
 * Tracks health for anything that bullets and grenades can hurt. TakeDamage subtracts the damage
 * and then plays a random damage sound, or calls Kill once health reaches zero. Kill plays a death
 * sound, reports the kill to ShooterController and removes the object after destroyTime seconds.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class DestroyableObject : MonoBehaviour
{
    public int health;
    public int currentHealth;
    public float destroyTime;
    public AudioClip[] damageClips;
    public AudioClip[] deathClips;

    protected virtual void Start()
    {
        currentHealth = health;
    }

    public virtual void TakeDamage(int damage)
    {
        // An object already killed and waiting destroyTime for removal is not killed again.
        if (currentHealth <= 0)
            return;

        // With health 10, damage 4 leaves 6 and calls Damage; a further 7 gives -1, which calls
        // Kill and stores 0.
        currentHealth -= damage;
        if (currentHealth <= 0)
        {
            Kill();
            currentHealth = 0;
        }
        else
        {
            Damage();
        }

    }


    public virtual void Damage()
    {
        if (damageClips.Length > 0)
        {
            AudioClip random = damageClips[Random.Range(0, damageClips.Length)];
            if (random)
            {
                SoundPlayer.PlaySound(random.name);
            }
        }
    }

    public virtual void Kill()
    {
        if (deathClips.Length > 0)
        {
            AudioClip random = deathClips[Random.Range(0, deathClips.Length)];
            if (random)
            {
                SoundPlayer.PlaySound(random.name);
            }
        }

        ShooterController.Instance.KillEnemy();

        Destroy(gameObject, destroyTime);
    }
}
