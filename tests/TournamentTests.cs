/*
 * Tests of the tournament flow: tickets, steps, rematches, the final win, and the secret character
 * offered after a win. Static TournamentManager fields such as stepCount and dayGameCount are set
 * directly to stage a state. Long waits let a match end with no input, and PlayerPrefs are edited
 * before restarts to fake a new day or a missing ticket.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TournamentTests
{
    [Fact]
    public void ALossTakesTheTicketWhichGoldOrAnAdBuysBackAndARematchReplaysTheStep()
    {
        Game.FirstStartInMenu();
        Game.Do("click UIManager.OpenTournamentPanel");
        TournamentManager tournament = TournamentManager.tournamentManager;
        Assert.True(Game.Active(UIManager.uiManager.tournamentPanel));
        Assert.True(Game.Active(tournament.startButton));

        // Starts at step 2 with two games played today; a match with no input ends in a loss
        // within 240 seconds.
        TournamentManager.stepCount = 2;
        TournamentManager.dayGameCount = 2;
        Game.Do("click GameManager.TournamentStartGame", "wait 240");
        // The loss takes the ticket, resets the step to 0 and offers an ad rematch.
        Assert.False(TournamentManager.ticket);
        Assert.Equal(0, TournamentManager.stepCount);
        Assert.True(Game.Active(tournament.adsRematch));
        Assert.True(Game.Active(UIManager.uiManager.tournamentPanel));

        // The ad rematch gives back the ticket and step 2 and starts the match again.
        Game.Do("click TournamentManager.RematchAdsClick", "wait 0.2");
        Assert.True(TournamentManager.ticket);
        Assert.Equal(2, TournamentManager.stepCount);
        Assert.True(Game.Active(UIManager.uiManager.inGameMenu));

        Game.Do("wait 240", "click UIManager.ContinueButton", "wait 0.2");
        tournament = TournamentManager.tournamentManager;
        Assert.True(Game.Active(UIManager.uiManager.tournamentPanel));
        Assert.True(Game.Active(tournament.goldTickedButton));
        int gold = GoldManager.goldManager.goldAmount;
        // The gold price is dayGameCount times tickedGold, which exceeds the gold held, so the
        // gold purchase changes nothing.
        Assert.True(TournamentManager.dayGameCount * tournament.tickedGold > gold);
        Game.Do("click TournamentManager.BuyTicketGold");
        Assert.False(TournamentManager.ticket);
        Assert.Equal(gold, GoldManager.goldManager.goldAmount);
        // An ad buys the ticket and is counted in watchAdCount.
        Game.Do("click TournamentManager.BuyTicketAds");
        Assert.True(TournamentManager.ticket);
        Assert.Equal(1, TournamentManager.watchAdCount);

        Debug.isDebugBuild = true;
        Game.Do("key Q");
        // Q supplies gold, and the saved ticket is cleared so the restart begins without one and
        // the gold purchase can be checked.
        PlayerPrefs.SetInt("ticket", 0);
        Game.Restart();
        tournament = TournamentManager.tournamentManager;
        int price = TournamentManager.dayGameCount * tournament.tickedGold;
        gold = GoldManager.goldManager.goldAmount;
        Game.Do("click UIManager.OpenTournamentPanel", "click TournamentManager.BuyTicketGold");
        Assert.True(TournamentManager.ticket);
        Assert.Equal(gold - price, GoldManager.goldManager.goldAmount);
        Assert.True(Game.Active(tournament.startButton));

        // A stored day other than today resets the step and the day's game count, and the ticket
        // is kept.
        PlayerPrefs.SetString("TimeToday", "yesterday");
        PlayerPrefs.SetInt("stepCount", 3);
        Game.Restart();
        Assert.Equal(0, TournamentManager.stepCount);
        Assert.True(TournamentManager.ticket);
        Assert.Equal(0, PlayerPrefs.GetInt("dayGameCount"));
    }

    [Fact]
    public void AWinAtTheLastStepIsHarderAndItsClaimPaysAndUnlocksTheTournamentCharacter()
    {
        Game.FirstStartInMenu();
        // Step 4 is the last one: the match raises aimAssistanceChance by 40, and winning it moves
        // to step 5 and sets the reward.
        TournamentManager.stepCount = 4;
        float chance = GameManager.gameManager.aimAssistanceChance;
        Game.Do("click UIManager.OpenTournamentPanel");
        Game.StartMatch("click GameManager.TournamentStartGame");
        Assert.Equal(chance + 40, GameManager.gameManager.aimAssistanceChance);
        Game.PlayToWin();
        Assert.Equal(5, TournamentManager.stepCount);
        Assert.True(TournamentManager.reward);

        Game.Do("click UIManager.ContinueButton", "wait 0.2");
        TournamentManager tournament = TournamentManager.tournamentManager;
        Assert.True(Game.Active(UIManager.uiManager.tournamentPanel));
        Assert.True(Game.Active(tournament.claimButton));
        int gold = GoldManager.goldManager.goldAmount;
        // Claiming pays rewardGold, counts the tournament won, unlocks character 16 and resets the
        // step and the ticket.
        Game.Do("click TournamentManager.Claim", "wait 0.2");
        Assert.Equal(gold + tournament.rewardGold, GoldManager.goldManager.goldAmount);
        Assert.Equal(1, StatsManager.statsManager.playerStats.tournamentsWon);
        Assert.True(CharacterManager.characterManager.CharacterUnlocked(16));
        Assert.Equal(0, TournamentManager.stepCount);
        Assert.False(TournamentManager.ticket);
    }

    [Fact]
    public void AWinThatMeetsTheSecretRuleOffersTheSecretCharacterForAnAd()
    {
        Game.FirstStartInMenu();
        // One win already on record makes this win meet the secret rule, so the secret menu
        // replaces the end-game menu.
        StatsManager.statsManager.playerStats.gamesWon = 1;
        Game.StartMatch();
        Game.PlayToWin();
        Assert.True(Game.Active(UIManager.uiManager.secretCharacterUnlockMenu));
        Assert.False(Game.Active(UIManager.uiManager.endGameMenu));

        // Declining hides the offer, shows the end-game menu and leaves character 19 locked.
        Game.Do("click SecretCharacterUnlock.NoThanksButton");
        Assert.False(Game.Active(UIManager.uiManager.secretCharacterUnlockMenu));
        Assert.True(Game.Active(UIManager.uiManager.endGameMenu));
        Assert.False(CharacterManager.characterManager.CharacterUnlocked(19));

        // The offer is set up again so the rewarded ad can unlock character 19, which survives the
        // restart.
        SecretCharacterUnlock.secretCharacterUnlock.UnlockNextSecret();
        Game.Do("click SecretCharacterUnlock.WatchRewarded");
        Assert.True(CharacterManager.characterManager.CharacterUnlocked(19));
        Assert.True(Game.Active(UIManager.uiManager.endGameMenu));

        Game.Restart();
        Assert.True(CharacterManager.characterManager.CharacterUnlocked(19));
        Assert.True(SecretCharacterUnlock.secretCharacterUnlock.secretUnlockDatas[0].unlocked);
    }
}
