/*
 * Plays whole matches through Game's helpers and command strings, then checks the outcome in game
 * state, UI, PlayerPrefs and the recording ad and analytics stubs. Each test starts from
 * Game.FirstStartInMenu, so no state carries over. Game.StartMatch stops the AIs at the start,
 * which leaves the player's taps, moves and swipes to decide those matches. Long waits such as 240
 * seconds let a match with active AIs run to its end.
 */
using System.Linq;
using RollicGames.Advertisements;
using UnityEngine;
using Xunit;

public class MatchTests
{
    [Fact]
    public void AMatchWithAnIdlePlayerEndsWithOneStandingAndTheEndMenu()
    {
        Game.FirstStartInMenu();
        Game.Do("click GameManager.StartGame", "wait 4");
        // Five characters, the player among them, take part, on arena 1.
        Assert.Equal(5, GameManager.characterList.Count);
        Assert.Equal(1, GameManager.lastPlayArena);
        // With the player idle, four minutes of play leave a single character standing, and that
        // character is marked as the winner.
        Game.Do("wait 240");

        Assert.Single(GameManager.characterList);
        BaseController winner = GameManager.characterList[0].GetComponent<BaseController>();
        Assert.True(winner.won);
        Assert.True(Game.Active(UIManager.uiManager.endGameMenu));
    }

    [Fact]
    public void AfterALossTheEndMenuShowsThePlaceAndContinueBanksTheGold()
    {
        Game.FirstStartInMenu();
        // Exp 9 before the match sets up the level-up asserted below: Level 2, character 10
        // unlocked and the skins button flagged.
        PlayerPrefs.SetInt("Exp", 9);
        Game.Do("click GameManager.StartGame", "wait 240");
        Assert.False(GameManager.gameManager.player);
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
        Assert.True(CharacterManager.characterManager.CharacterUnlocked(10));
        Assert.True(Game.Active(StoreManager.storeManager.skinsButtonExclamationMark));
        int rank = GameManager.playerRank;
        // A loser places anywhere from second to fifth of the five.
        Assert.InRange(rank, 2, 5);
        Assert.True(Game.Active(UIManager.uiManager.loser));
        Assert.Equal(UIManager.uiManager.placeTexts[rank - 1], UIManager.uiManager.placeText.text);
        Assert.Equal("#" + rank, UIManager.uiManager.rank.text);
        Assert.Equal(GameManager.playerKill.ToString(), UIManager.uiManager.killCount.text);
        Assert.Contains(GameAnalyticsSDK.GameAnalytics.Recorded, line => line.Contains("Complete"));
        int earned = GameManager.lastEarnGold;
        Assert.Equal("+" + earned, UIManager.uiManager.goldText.text);
        Assert.True(earned > 0);
        Assert.Equal(1, StatsManager.statsManager.playerStats.gamesPlayed);
        Assert.Equal(1, StatsManager.statsManager.characterStats[0].gamesPlayed);
        Assert.True(PlayerPrefs.GetInt("Exp") > 0);

        // Gold is read before Continue so the total can be checked as exactly the earned amount
        // added.
        int gold = GoldManager.goldManager.goldAmount;
        Game.Do("click UIManager.ContinueButton", "wait 0.1");
        Assert.Equal(gold + earned, GoldManager.goldManager.goldAmount);
        Assert.True(Game.Active(UIManager.uiManager.mainMenu));
        Assert.Equal(1, RLAdvertisementManager.Instance.interstitialShown);
        // After 1.5 seconds the character-unlocked notification has grown to full scale.
        Game.Do("wait 1.5");
        Assert.Equal(Vector3.one, CharacterManager.characterManager.characterUnlockedNotification.transform.localScale);

        // Restart reloads with fresh statics on the same PlayerPrefs file, so these values come
        // back only if they were saved.
        Game.Restart();
        Assert.Equal(1, StatsManager.statsManager.playerStats.gamesPlayed);
        Assert.Equal(gold + earned, GoldManager.goldManager.goldAmount);
    }

    [Fact]
    public void APlayerWhoHitsTwiceKnocksOutWinsDancesAndGetsTheRewardedMultiplier()
    {
        Game.FirstStartInMenu();
        // Dance 4 makes win4 the winner's last animator trigger, and an unlock amount of 1 lets
        // this one win unlock skin 1 of the first set.
        DanceManager.danceManager.chosenDance = 4;
        SkinManager.skinManager.skins[0].skins[1].skinUnlockNeededAmount = 1;
        Game.StartMatch();
        Game.PlayToWin();

        Assert.Same(Game.Me.transform, GameManager.characterList.Single());
        Assert.Equal(1, GameManager.playerRank);
        Assert.Equal(4, GameManager.playerKill);
        Assert.Equal("win4", Game.Me.GetComponent<Animator>().lastTrigger);
        Assert.True(Game.Active(UIManager.uiManager.winner));
        Assert.Equal(UIManager.uiManager.placeTexts[0], UIManager.uiManager.placeText.text);
        Assert.Equal(1, StatsManager.statsManager.characterStats[0].gamesWon);
        Assert.True(SkinManager.skinManager.skins[0].skins[1].unlocked);
        Assert.True(Game.Active(StoreManager.storeManager.skinsButtonExclamationMark));

        int gold = GoldManager.goldManager.goldAmount;
        int earned = GameManager.lastEarnGold;
        // The multiplier applies to this match's gold only: for example, 20 earned with a
        // multiplier of 3 adds 60.
        Game.Do("click UIManager.WatchRewardedForMultiplier", "wait 0.1");
        Assert.Equal(gold + earned * GameManager.gameManager.rewardedMultiplierForGold, GoldManager.goldManager.goldAmount);
        Assert.True(Game.Active(UIManager.uiManager.mainMenu));
    }

    [Fact]
    public void AHitStunsASecondKnocksOutAndTheThrowerIsNeverHit()
    {
        Game.FirstStartInMenu();
        Game.StartMatch();
        BaseController me = Game.Me;
        // With no ball in hand, a tap counts no throw.
        Game.Do("tap");
        Assert.Equal(0, GameManager.playerThrow);

        Game.PickUpBall(me);
        BaseController target = Game.Nearest(me).GetComponent<BaseController>();
        // The first hit only stuns the target; hitting the same target a second time knocks it out
        // of characterList.
        Game.ThrowAt(me, target.transform);
        Assert.Equal(1, GameManager.playerThrow);
        Assert.True(target.isStunned);
        Assert.False(me.isStunned);
        Assert.Equal(1, GameManager.playerSetHit);

        Game.PickUpBall(me);
        Game.ThrowAt(me, target.transform);
        Assert.DoesNotContain(target.transform, GameManager.characterList);
        Assert.Equal(1, me.KillCount);
        Assert.Equal("1", UIManager.uiManager.killCountText.text);
        Assert.False(me.isStunned);
    }

    [Fact]
    public void ABallThrownOutOfTheArenaBouncesBackIn()
    {
        Game.FirstStartInMenu();
        Game.StartMatch();
        BaseController me = Game.Me;
        Game.PickUpBall(me);
        Vector3 away = me.transform.position - Game.Nearest(me).position;
        // Turning the direction away from the nearest character by 90 degrees aims the throw
        // sideways rather than at anyone.
        Vector3 side = Quaternion.Euler(0, 90, 0) * away;
        Game.Do(System.FormattableString.Invariant($"move {side.x} {side.z}"), "wait 0.04", "move 0 0", "tap", "wait 5");
        Vector3 ball = Ball.ball.transform.position;
        Assert.True(GameManager.currentPlatformInfo.InArea(Ball.ball.gameObject, Vector3.zero), ball.ToString());
        Assert.True(Ball.ball.canBePickedUp);
        Game.Do("wait 2");
        // Staying unchanged over two more seconds shows the ball lies at rest, with the AIs
        // stopped and nobody taking it.
        Assert.Equal(ball, Ball.ball.transform.position);
    }

    [Fact]
    public void ADodgeWhileCarryingTheBallCoversTheDodgeDistance()
    {
        Game.FirstStartInMenu();
        Game.StartMatch();
        BaseController me = Game.Me;
        Game.PickUpBall(me);
        Vector3 start = me.transform.position;
        // The swipe points from the player towards the world origin, so the dodge runs inward. It
        // must cover 2 to 3.5 units and keep the ball.
        Vector3 inward = -start.normalized;
        Game.Do(System.FormattableString.Invariant($"swipe {inward.x * 100} {inward.z * 100}"), "wait 0.5");
        Assert.True(me.carryingBall);
        Assert.InRange(Vector3.Distance(start, me.transform.position), 2f, 3.5f);
    }

    [Fact]
    public void AnArenaEdgeOutOfEveryViewStillLetsTheMatchStart()
    {
        Game.FirstStartInMenu();
        CameraManager cameraManager = GameManager.gameManager.mainCamera.GetComponent<CameraManager>();
        // Places the visible object 10 units behind the game camera position along its view axis,
        // so no camera view takes it in.
        cameraManager.visible.transform.position = cameraManager.gamePosition - Quaternion.Euler(cameraManager.gameRotation) * Vector3.forward * 10;
        // The start runs on a worker task with a 20-second limit, so a start that never finishes
        // fails the test instead of hanging it.
        Assert.True(System.Threading.Tasks.Task.Run(() => Game.StartMatch()).Wait(20000));
        // The field of view ends at about 179 degrees, the widest a Unity camera allows, and the
        // match still starts with all five characters.
        Assert.Equal(179, cameraManager.GetComponent<Camera>().fieldOfView, 0.5f);
        Assert.Equal(5, GameManager.characterList.Count);
    }

    [Fact]
    public void TapsBreakTheStunOfAStunnedPlayer()
    {
        Game.FirstStartInMenu();
        Game.StartMatch();
        BaseController me = Game.Me;
        BaseController thrower = Game.Nearest(me).GetComponent<BaseController>();
        // The nearest character holds the ball so the hit has a thrower; GetHit is then called
        // directly on the player.
        Ball.ball.GetPickedUp(thrower.gameObject);
        me.GetHit();
        Assert.True(me.cantMove);
        Assert.Equal(1, GameManager.playerGetHit);
        Assert.True(Game.Active(UIManager.uiManager.breakStunText.gameObject));

        // Taps every 0.02 seconds, up to 15 times, until the player can move again; between 1 and
        // 14 taps must break the stun.
        for (int i = 0; i < 15 && me.cantMove; i++)
        {
            Game.Do("tap", "wait 0.02");
        }
        Assert.False(me.cantMove);
        Assert.InRange(GameManager.playerTap, 1, 14);
        Assert.Equal(GameManager.gameManager.stunShakeTime, Vibration.last);
    }
}
