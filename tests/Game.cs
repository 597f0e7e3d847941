// Test helper: starts the game the way the start program does, on a PlayerPrefs file of the test's own.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    /// <summary>
    /// Kept across Restart calls, so a restart reads what the earlier run saved.
    /// </summary>
    static string prefsFile;

    // A first start: a fresh PlayerPrefs file.
    public static void FirstStart(int scene = 1)
    {
        // A new file per first start, so no test sees another test's saves.
        prefsFile = Path.Combine(Path.GetTempPath(), "dodgeball-" + Guid.NewGuid().ToString("N") + ".json");
        Restart(scene);
    }

    // A first start, past the daily reward to the main menu, as a player gets there.
    public static void FirstStartInMenu()
    {
        FirstStart();
        Do("click DailyRewardManager.Claim");
    }

    // A later start on the same PlayerPrefs file, with the statics of a new process.
    public static void Restart(int scene = 1)
    {
        // These statics outlive Engine.Reset, so each is set back to the value a new process
        // starts with.
        Engine.Reset();
        TournamentManager.stepCount = 0;
        TournamentManager.ticket = true;
        TournamentManager.reward = false;
        TournamentManager.rematch = false;
        TournamentManager.dayGameCount = 0;
        TournamentManager.watchAdCount = 0;
        GameManager.lastPlayArena = 0;
        GameManager.removeAds = false;
        GameManager.tournament = false;
        GameManager.tutorial = false;
        GameManager.newCharacterUnlocked = false;
        CharacterManager.tryCharacter.Clear();
        RollicGames.Advertisements.RLAdvertisementManager.Instance = new RollicGames.Advertisements.RLAdvertisementManager();
        GameAnalyticsSDK.GameAnalytics.Recorded.Clear();
        Firebase.Analytics.FirebaseAnalytics.Recorded.Clear();
        Facebook.Unity.FB.Recorded.Clear();
        com.adjust.sdk.Adjust.Recorded.Clear();
        // A fixed seed makes random choices repeat from run to run.
        UnityEngine.Random.InitState(7);
        // Opened before the scene loads, so the scene's scripts read this file.
        PlayerPrefs.Open(prefsFile);
        Scenes.Register();
        Engine.LoadScene(scene);
        Engine.Step();
        Engine.Step();
    }

    public static string Do(params string[] lines)
    {
        // One result line per command, in order.
        return string.Join("\n", lines.Select(Commands.Execute));
    }

    // The live component of that type in the scene (the inspector's object).
    public static T Find<T>() where T : Component
    {
        // Throws when no scene object has such a component.
        return Engine.SceneObjects().Select(go => go.GetComponent<T>()).First(c => c != null);
    }

    public static bool Active(GameObject go)
    {
        // A destroyed or missing object counts as inactive; a parent's state is not checked.
        return go && go.activeSelf;
    }

    // Clicks NextCharacter until the preview shows a character that matches.
    public static Character Browse(Func<Character, bool> match)
    {
        // At most one lap of the list, so a store with no match throws instead of looping.
        for (int i = 0; i < CharacterManager.characterManager.characterList.Count; i++)
        {
            if (match(CharacterManager.characterManager.currentCharacter))
            {
                return CharacterManager.characterManager.currentCharacter;
            }
            Do("click CharacterManager.NextCharacter");
        }
        throw new InvalidOperationException("no such character in the store");
    }

    public static BaseController Me => GameManager.gameManager.player.GetComponent<BaseController>();

    // Play pressed; at "Go!" the AIs are told to stand still, so the player's own moves decide.
    public static void StartMatch(string button = "click GameManager.StartGame")
    {
        // 3.1 seconds covers the countdown up to "Go!".
        Do(button, "wait 3.1");
        GameManager.gameManager.AIActive = false;
    }

    // Holds the joystick towards the point until the player is within reach of it.
    public static void WalkTo(BaseController me, Vector3 point, float reach = 0.3f, float limit = 10)
    {
        // The limit is in game seconds at 0.1 s a step: the default 10 gives up to 100 moves.
        for (float t = 0; t < limit; t += 0.1f)
        {
            Vector3 d = point - me.transform.position;
            d.y = 0;
            // When the target was the ball, being carried ends the walk, as the ball then moves
            // with the player.
            if (d.magnitude < reach || me.carryingBall && point == Ball.ball.transform.position)
            {
                break;
            }
            // Invariant, so the command gets a decimal point whatever the culture.
            Do(FormattableString.Invariant($"move {d.x} {d.z}"), "wait 0.1");
        }
        Do("move 0 0");
    }

    public static void PickUpBall(BaseController me)
    {
        // Up to 20 one-second walks, re-aiming each time, since the ball may have moved.
        for (int i = 0; i < 20 && !me.carryingBall; i++)
        {
            WalkTo(me, Ball.ball.transform.position, 0.3f, 1);
        }
    }

    // Turns the player to face the target and taps.
    public static void ThrowAt(BaseController me, Transform target)
    {
        Vector3 d = target.position - me.transform.position;
        // A 0.04 s push only turns the player; 1.5 s lets the throw land.
        Do(FormattableString.Invariant($"move {d.x} {d.z}"), "wait 0.04", "move 0 0", "tap", "wait 1.5");
    }

    public static Transform Nearest(BaseController me)
    {
        // Throws when the player is the only character left.
        return GameManager.characterList.Where(t => t != me.transform).OrderBy(t => Vector3.Distance(t.position, me.transform.position)).First();
    }

    // The player picks up and throws until one character is left standing.
    public static void PlayToWin()
    {
        // Capped at 100 rounds, so a match the player cannot win still ends the loop.
        for (int i = 0; i < 100 && GameManager.characterList.Count > 1; i++)
        {
            PickUpBall(Me);
            ThrowAt(Me, Nearest(Me));
        }
        Do("wait 3");
    }
}
