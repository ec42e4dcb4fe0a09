/*
 * Gives the player regeneration over time and its own way of dying.
 */
using UnityEngine;

public class PlayerDestroyableObject : DestroyableObject
{
    public float regenDelay;
    public int regeneration;
    private float timer;

    /// <summary>
    /// This does not call the base Kill, so the player is neither counted as a kill nor destroyed;
    /// it plays the death clip on its own AudioSource and reports the loss instead.
    /// </summary>
    public override void Kill()
    {
        if (deathClips.Length > 0)
        {
            AudioClip random = deathClips[Random.Range(0, deathClips.Length)];
            if (random)
            {
                audio.PlayOneShot(random);
            }
        }

        NGameMenu.Instance.OnLost();
    }

    protected virtual void Update()
    {
        if (timer >= regenDelay)
        {
            timer = 0;
            currentHealth += regeneration;
        }
        else
        {
            timer += Time.deltaTime;
        }

        // Health is capped at 100 whatever health is set to. With regeneration 5 and regenDelay 2,
        // health rises by 5 about every 2 seconds until it reaches the cap.
        if (currentHealth > 100)
        {
            currentHealth = 100;
        }
    }
}
