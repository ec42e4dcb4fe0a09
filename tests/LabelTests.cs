/*
 * Checks that the scores label follows a change of Localizator.Language within one frame.
 */
using UnityEngine;
using Xunit;

public class LabelTests : SceneTest
{
    [Fact]
    public void ScoresLabelIsInThePlayersLanguage()
    {
        Game.Core();
        Game.Player();
        ShooterController controller = Game.Controller();
        Run(0.02f);
        Assert.Equal("Scores: 0", controller.ScoresLabel.text);

        Localizator.Language = Localizator.Lang.Russian;
        Run(0.02f);
        Assert.Equal("Очки: 0", controller.ScoresLabel.text);
        // Under Russian, GetString returns the key "Ammo" as it is.
        Assert.Equal("Ammo", Localizator.GetString("Ammo"));
    }
}
