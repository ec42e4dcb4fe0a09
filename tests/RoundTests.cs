/*
 * Plays whole rounds with spawnTime at one second. The spawners' bots appear first, then timed
 * spawns follow within the budget and the live limit, and the round state and score are read from
 * NGameMenu and the controller.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : SceneTest
{
    ShooterController controller;

    public RoundTests()
    {
        Game.Core();
        Game.Player();
        controller = Game.Controller();
        controller.spawnTime = 1f;
    }

    [Fact]
    public void RoundSpawnsItsBudgetAndIsWonWhenTheLastBotIsGone()
    {
        // This sets a budget of two timed spawns and a live limit too high to block them.
        controller.maxCountOfEnemy = 2;
        controller.maxExistngEnemy = 100;
        Run(5f);
        // Two spawners of two bots at the start, then two timed spawns of two.
        Assert.Equal(2, controller.spawnedEnemy);
        Assert.Equal(8, controller.existingEnemy);
        FlyingBot[] bots = All<FlyingBot>();
        Assert.Equal(8, bots.Length);

        // Every bot dies but the first, and with one alive the round stays STARTED.
        foreach (FlyingBot bot in bots.Skip(1))
        {
            bot.TakeDamage(100);
        }
        Run(0.5f);
        Assert.Equal(NGameMenu.GameState.STARTED, NGameMenu.Instance.State);

        bots[0].TakeDamage(100);
        Run(0.02f);
        Assert.Equal(NGameMenu.GameState.WON, NGameMenu.Instance.State);
        // Eight kills give a score of 8.
        Assert.Equal("Scores: 8", controller.ScoresLabel.text);
    }

    [Fact]
    public void SpawningWaitsBelowTheLiveLimitAndTheRoundWaitsForTheBudget()
    {
        // A limit of four equals the spawners' bots, so no timed spawn happens while they live.
        controller.maxExistngEnemy = 4;
        Run(3f);
        // The spawners' own four bots fill the limit.
        Assert.Equal(0, controller.spawnedEnemy);

        foreach (FlyingBot bot in All<FlyingBot>())
        {
            bot.TakeDamage(100);
        }
        // With every bot dead and the budget unspent, the round is not won, and a timed spawn
        // follows within the next second.
        Run(0.5f);
        Assert.Equal(NGameMenu.GameState.STARTED, NGameMenu.Instance.State);
        Run(1f);
        Assert.Equal(1, controller.spawnedEnemy);
    }

    [Fact]
    public void SpawnedBotFliesToItsWaypointThenThrowsAtThePlayerAndFliesBack()
    {
        // A 100 s spawn time and an empty second spawner leave exactly one bot.
        controller.spawnTime = 100f;
        Spawner spawner = controller.spawnPoints[0].GetComponent<Spawner>();
        controller.spawnPoints[1].GetComponent<Spawner>().spawnCount = 0;
        spawner.spawnCount = 1;
        Transform player = GameObject.FindGameObjectWithTag("Player").transform;
        Run(0.04f);
        FlyingBot bot = All<FlyingBot>().Single();
        SmoothLookAt look = bot.GetComponent<SmoothLookAt>();
        Assert.Equal(spawner.botTarget, look.target);

        // attackDelay 6 less its jitter of up to 30% is still above 4 s.
        Run(4f);
        Assert.Equal(spawner.botTarget.position, bot.transform.position);

        bool turned = false;
        // Frames are stepped until a grenade exists, at most 500 of them, while noting whether the
        // bot ever looked at the player.
        for (int i = 0; i < 500 && All<Grenade>().Length == 0; i++)
        {
            Engine.Step(0.02f);
            turned |= look.target == player;
        }
        Assert.True(turned);
        Grenade grenade = All<Grenade>().Single();
        // The throw comes 3.9 to 4 units from the player at a speed above 4.9, and afterwards the
        // bot looks back at its waypoint.
        Assert.InRange(Vector3.Distance(bot.transform.position, player.position), 3.9f, 4f);
        Assert.True(grenade.rigidbody.velocity.magnitude > 4.9f);
        Assert.Equal(spawner.botTarget, look.target);
    }
}
