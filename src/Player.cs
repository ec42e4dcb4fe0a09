/*
 * Adds the player's HUD and fire button to the health and regeneration logic. It shows current
 * health each frame and fires the first GunWeapon found at start when the button is pressed. All
 * of it pauses, regeneration included, unless the game is STARTED.
 */
using UnityEngine;

public class Player : PlayerDestroyableObject
{
    private GunWeapon curWeapon;
    public UILabel healthLabel;

    protected override void Start()
    {
        base.Start();
        curWeapon = FindObjectOfType<GunWeapon>();
    }

    protected override void Update()
    {
        if (NGameMenu.Instance.State != NGameMenu.GameState.STARTED)
            return;

        base.Update();

        this.healthLabel.text = Localizator.GetString("Health") + ": " + currentHealth.ToString();
    }

    public void FireButton_OnClick()
    {
    }

    public void FireButton_OnPress()
    {
        curWeapon.Fire();
    }
}
