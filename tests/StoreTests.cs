/*
 * Tests of buying and trying store items: characters, skins, balls and dances. Each item is
 * unlocked with gold, rewarded ads or its own rule, and a trial puts it in a match without
 * unlocking it. The tests find an item by its unlock type, click through the shop with Game.Do,
 * and restart to check what was saved. Gold comes from the Q debug key, so Debug.isDebugBuild is
 * set first. They also check the new-item marks and the order in which saved characters load.
 */
using System.Linq;
using RollicGames.Advertisements;
using UnityEngine;
using Xunit;
using UnlockType = CharacterManager.UnlockType;

public class StoreTests
{
    /// <summary>
    /// Short name for the character manager singleton used throughout.
    /// </summary>
    static CharacterManager Characters => CharacterManager.characterManager;

    // The skin the player wears in the match.
    static Texture Worn() => Game.Me.transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().material.mainTexture;

    [Fact]
    public void CharacterUnlocksWithGoldOnlyWhenTheGoldIsThere()
    {
        Game.FirstStartInMenu();
        // Browses to the first locked character sold for gold; the lock image and its price must
        // be on screen.
        Character locked = Game.Browse(c => !c.unlocked && c.unlockType == UnlockType.byGold);
        Assert.True(Game.Active(Characters.lockedGoldImage.gameObject));
        Assert.Equal(locked.goldCost.ToString(), Characters.goldAmountText.text);

        // A fresh save cannot afford it, so the click leaves it locked.
        Game.Do("click CharacterManager.UnlockButton");
        Assert.False(locked.unlocked);

        Debug.isDebugBuild = true;
        // After Q adds gold, stepping forward and back returns to the same character before
        // buying.
        Game.Do("key Q", "click CharacterManager.NextCharacter", "click CharacterManager.PreviousCharacter");
        int gold = GoldManager.goldManager.goldAmount;
        Game.Do("click CharacterManager.UnlockButton", "wait 0.1");
        Assert.True(Characters.CharacterUnlocked(locked.id));
        // Exactly goldCost is taken, and the character stays unlocked and selected after the
        // restart.
        Assert.Equal(gold - locked.goldCost, GoldManager.goldManager.goldAmount);

        Game.Restart();
        Assert.True(Characters.CharacterUnlocked(locked.id));
        Assert.Equal(locked.id, Characters.currentCharacter.id);
    }

    [Fact]
    public void CharacterUnlocksAfterItsRewardedAdsAndALockedOneCanBeTried()
    {
        Game.FirstStartInMenu();
        Character byAds = Game.Browse(c => !c.unlocked && c.unlockType == UnlockType.byAds);
        int cost = byAds.rewardedCost;
        // A skipped ad does not count: rewardedCost is unchanged before the real ads start
        // finishing.
        Game.Do("ads skipped", "click CharacterManager.UnlockButton", "ads finished");
        Assert.Equal(cost, byAds.rewardedCost);
        // Each finished ad lowers the remaining count shown as "x" plus the number; with cost 3
        // the label reads x2, then x1, and the third click unlocks.
        for (int i = 1; i < cost; i++)
        {
            Game.Do("click CharacterManager.UnlockButton");
            Assert.Equal("x" + (cost - i), Characters.adsAmountText.text);
        }
        Game.Do("click CharacterManager.UnlockButton", "wait 0.1");
        Assert.True(Characters.CharacterUnlocked(byAds.id));

        Character byLevel = Game.Browse(c => !c.unlocked && c.unlockType == UnlockType.byLevel);
        // Trying a level-locked character shows child 4 of the locked image; TryCharacter then
        // plays a match with its mesh while it stays locked.
        Game.Do("click CharacterManager.TryCharacterWithRewarded");
        Assert.True(Game.Active(Characters.lockedLevelImage.transform.GetChild(4).gameObject));
        Game.Do("click CharacterManager.TryCharacter", "wait 4");
        Assert.Equal(byLevel.id, Characters.lastPlayableCharacter.id);
        Assert.Same(byLevel.mesh, GameManager.gameManager.player.transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().sharedMesh);
        Assert.False(Characters.CharacterUnlocked(byLevel.id));
    }

    [Fact]
    public void SkinsShowTheirProgressUnlockWithGoldAndCanBeTried()
    {
        Game.FirstStartInMenu();
        Game.Do("click UIManager.TurnStoreMenuOn", "wait 0.1");
        int id = Characters.currentCharacter.id;
        var skins = SkinManager.skinManager.skins[id].skins;
        // On a fresh save a skin locked by games played shows progress "0/" plus the amount it
        // needs.
        int byStat = skins.FindIndex(s => !s.unlocked && s.skinUnlockType == SkinManager.SkinUnlockType.cGamesPlayed);
        Game.Do("click SkinManager.ChooseSkin " + byStat);
        Assert.True(Game.Active(SkinManager.skinManager.skinUnlockMenuBackground));
        Assert.Equal("0/" + skins[byStat].skinUnlockNeededAmount, SkinManager.skinManager.statProgressText.text);

        Debug.isDebugBuild = true;
        // Buying with gold unlocks the skin and makes it the chosen one for this character.
        Game.Do("key Q", "click SkinManager.UnlockSkinWithGold");
        Assert.True(skins[byStat].unlocked);
        Assert.Equal(byStat, SkinManager.skinManager.chosenSkins[id]);

        // Another locked skin tried through a rewarded ad is worn in the match without being
        // unlocked.
        int other = skins.FindIndex(s => !s.unlocked);
        Game.Do("click SkinManager.ChooseSkin " + other, "click SkinManager.TrySkinWithRewarded", "wait 4");
        Assert.Same(skins[other].texture, Worn());

        Game.Restart();
        skins = SkinManager.skinManager.skins[id].skins;
        Assert.True(skins[byStat].unlocked);
        Assert.False(skins[other].unlocked);
        // After the restart the trial is gone, and a normal match wears the skin bought with gold.
        Game.Do("click GameManager.StartGame", "wait 4");
        Assert.Same(skins[byStat].texture, Worn());
    }

    [Fact]
    public void BallsAreChosenUnlockedWithGoldOrAnAdAndTried()
    {
        Game.FirstStartInMenu();
        // Game.Do returns this message when the button is hidden; the balls menu is reached only
        // from the store.
        Assert.Equal("not clicked: every button that calls UIManager.OpenBallsMenu is hidden", Game.Do("click UIManager.OpenBallsMenu"));
        Game.Do("click UIManager.TurnStoreMenuOn", "wait 0.1", "click UIManager.OpenBallsMenu");
        var balls = BallManager.ballManager.balls;
        int byGold = balls.FindIndex(b => !b.unlocked && b.unlockType == UnlockType.byGold);
        Game.Do("click BallManager.ChooseBall " + byGold);
        Assert.True(Game.Active(BallManager.ballManager.lockedGoldImage.gameObject));
        // Without enough gold the unlock fails.
        Game.Do("click BallManager.UnlockBallWithGold");
        Assert.False(balls[byGold].unlocked);
        Debug.isDebugBuild = true;
        Game.Do("key Q", "click BallManager.ChooseBall " + byGold, "click BallManager.UnlockBallWithGold");
        Assert.True(balls[byGold].unlocked);
        Assert.Equal(byGold, BallManager.ballManager.chosenBall);
        // A bought ball becomes the chosen one, and its material is set on the ball object.
        Assert.Same(balls[byGold].material, Ball.ball.GetComponent<MeshRenderer>().material);

        int byAds = balls.FindIndex(b => !b.unlocked && b.unlockType == UnlockType.byAds);
        Game.Do("click BallManager.ChooseBall " + byAds, "click BallManager.UnlockBallWithRewarded");
        Assert.True(balls[byAds].unlocked);

        // The last locked ball is tried with TryBall 0, which starts a match using its material.
        int tried = balls.FindLastIndex(b => !b.unlocked);
        Game.Do("click BallManager.ChooseBall " + tried, "click BallManager.TryBall 0", "wait 4");
        Assert.True(Game.Active(UIManager.uiManager.inGameMenu));
        Assert.Same(balls[tried].material, Ball.ball.GetComponent<MeshRenderer>().material);
        Game.Restart();
        balls = BallManager.ballManager.balls;
        Assert.False(balls[tried].unlocked);
        // After the restart the trial is dropped, and the ad-unlocked ball is again chosen and
        // shown.
        Assert.Equal(byAds, BallManager.ballManager.chosenBall);
        Assert.Same(balls[byAds].material, Ball.ball.GetComponent<MeshRenderer>().material);
    }

    [Fact]
    public void DancesPreviewUnlockWithGoldOrAnAdAndAreKept()
    {
        Game.FirstStartInMenu();
        Game.Do("click UIManager.TurnStoreMenuOn", "wait 0.1", "click UIManager.OpenDancesMenu");
        var dances = DanceManager.danceManager.dances;
        // Dance ids start at 1, so the list entry for id n is dances[n - 1].
        int byGold = dances.First(d => !d.unlocked && d.unlockType == UnlockType.byGold).id;
        Debug.isDebugBuild = true;
        Game.Do("key Q", "click DanceManager.ChooseDance " + byGold);
        // Choosing a dance previews it by firing the "win" trigger plus its id on the preview
        // character.
        Assert.Equal("win" + byGold, Characters.previewCharacter.GetComponent<Animator>().lastTrigger);
        Assert.True(Game.Active(DanceManager.danceManager.lockedGoldImage.gameObject));
        Game.Do("click DanceManager.UnlockDanceWithGold");
        Assert.True(dances[byGold - 1].unlocked);
        // A gold unlock also selects the dance, and the choice made later through an ad is the one
        // restored.
        Assert.Equal(byGold, DanceManager.danceManager.chosenDance);

        int byAds = dances.First(d => !d.unlocked && d.unlockType == UnlockType.byAds).id;
        Game.Do("click DanceManager.ChooseDance " + byAds, "click DanceManager.UnlockDanceWithRewarded");
        Assert.True(dances[byAds - 1].unlocked);

        Game.Restart();
        Assert.Equal(byAds, DanceManager.danceManager.chosenDance);
        Assert.True(DanceManager.danceManager.dances[byGold - 1].unlocked);
    }

    [Fact]
    public void NewItemMarksAreSetByUnlocksKeptAndClearedWhenTheTabIsSeen()
    {
        Game.FirstStartInMenu();
        StoreManager store = StoreManager.storeManager;
        Assert.False(Game.Active(store.storeButtonExclamationMark));
        // Enough experience to unlock new items raises the store mark and the balls tab mark.
        LevelManager.levelManager.GainExp(100000);
        Assert.True(Game.Active(store.storeButtonExclamationMark));
        Assert.True(Game.Active(store.ballsButtonExclamationMark));

        Game.Restart();
        store = StoreManager.storeManager;
        Assert.True(Game.Active(store.ballsButtonExclamationMark));
        // The marks survive a restart, down to at least one ball panel.
        Assert.Contains(store.ballPanelExclamationMarks, Game.Active);
        // Opening each tab and closing the store clears the marks, and they stay cleared after
        // another restart.
        Game.Do("click UIManager.TurnStoreMenuOn", "wait 0.1", "click UIManager.OpenBallsMenu", "click UIManager.OpenDancesMenu", "click UIManager.OpenCosmeticsMenu", "click UIManager.TurnStoreMenuOff");
        Assert.False(Game.Active(store.storeButtonExclamationMark));

        Game.Restart();
        Assert.False(Game.Active(StoreManager.storeManager.ballsButtonExclamationMark));
        Assert.DoesNotContain(StoreManager.storeManager.ballPanelExclamationMarks, Game.Active);
    }

    [Fact]
    public void SavedCharactersLoadUnlockedOnesFirstAndKeepTheirAdProgress()
    {
        Game.FirstStartInMenu();
        // A fresh install saves data version 2 and lists the characters by id, 0 to 20.
        Assert.Equal(2, PlayerPrefs.GetInt("DataInitialization"));
        Assert.Equal(Enumerable.Range(0, 21), Characters.characterList.Select(c => c.id));

        Debug.isDebugBuild = true;
        Game.Do("key Q");
        Game.Browse(c => c.id == 5);
        Game.Do("click CharacterManager.UnlockButton", "wait 0.1");
        // Unlocked characters load ahead of locked ones, so buying id 5 places it after 0 and
        // before 1 and 2.
        Assert.Equal(new[] { 0, 5, 1, 2 }, Characters.characterList.Take(4).Select(c => c.id));
        Game.Do("click UIManager.TurnStoreMenuOn", "wait 0.1");
        // The first preview character's frame uses the chosen-frame texture.
        Assert.Same(UIManager.uiManager.chosenFrame, SkinPanel.skinPanel.previewCharacters[0].transform.parent.GetComponent<MeshRenderer>().material.mainTexture);
        Game.Do("click UIManager.TurnStoreMenuOff", "wait 0.6");

        // One finished ad on an ads character; after the restart its rewardedCost progress is kept
        // and the order holds.
        Character byAds = Game.Browse(c => c.unlockType == UnlockType.byAds);
        Game.Do("click CharacterManager.UnlockButton");
        Game.Restart();
        Assert.Equal(byAds.rewardedCost, Characters.characterList.Single(c => c.id == byAds.id).rewardedCost);
        Assert.Equal(new[] { 0, 5, 1, 2 }, Characters.characterList.Take(4).Select(c => c.id));
    }
}
