/*
 * Plays the tutorial through each step and checks that its text moves to the next entry after
 * every action, up to the win and the move to the menu scene.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
    [Fact]
    public void TheTutorialIsPlayedThroughItsStepsToTheWinAndContinueOpensTheMenu()
    {
        // Begins a fresh install in scene 0, where the tutorial runs.
        Game.FirstStart(0);
        TutorialManager tutorial = TutorialManager.tutorialManager;
        BaseController me = tutorial.player;
        Assert.Equal(tutorial.texts[0], tutorial.text.text);

        Game.WalkTo(me, tutorial.indicator.position);
        Assert.Equal(tutorial.texts[1], tutorial.text.text);
        Game.WalkTo(me, tutorial.indicator.position);
        Assert.Equal(tutorial.texts[2], tutorial.text.text);
        // A sideways swipe, then a short wait before the next text.
        Game.Do("swipe 1 0", "wait 0.5");
        Assert.Equal(tutorial.texts[3], tutorial.text.text);
        Game.PickUpBall(me);
        Assert.Equal(tutorial.texts[4], tutorial.text.text);
        Game.ThrowAt(me, tutorial.aI.transform);
        Assert.Equal(tutorial.texts[5], tutorial.text.text);
        Game.PickUpBall(me);
        Game.ThrowAt(me, tutorial.aI.transform);
        Assert.Equal(tutorial.texts[6], tutorial.text.text);
        Assert.True(me.won);
        Assert.True(Game.Active(tutorial.continueButton));

        // Continue loads scene 1, clears the tutorial flag and brings up the menu's dance manager.
        Game.Do("click TutorialManager.Continue", "wait 0.1");
        Assert.Equal(1, Engine.ActiveScene);
        Assert.False(GameManager.tutorial);
        Assert.True(DanceManager.danceManager);
    }
}
