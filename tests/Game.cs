// Test helper: starts the game the way the start program does, on a PlayerPrefs file of the test's own.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    static string prefsFile;

    // A first start: a fresh PlayerPrefs file.
    public static void FirstStart(int scene = 1)
    {
        prefsFile = Path.Combine(Path.GetTempPath(), "dodgeball-" + Guid.NewGuid().ToString("N") + ".json");
        Restart(scene);
    }

    // A later start on the same PlayerPrefs file, with the statics of a new process.
    public static void Restart(int scene = 1)
    {
        Engine.Reset();
        TournamentManager.stepCount = 0;
        TournamentManager.ticket = true;
        TournamentManager.reward = false;
        TournamentManager.rematch = false;
        TournamentManager.dayGameCount = 0;
        TournamentManager.watchAddCount = 0;
        GameManager.lastPlayArena = 0;
        GameManager.removeAds = false;
        GameManager.tournament = false;
        GameManager.tutorial = false;
        GameManager.newCharacterUnlocked = false;
        CharacterManager.tryCharacter.Clear();
        RollicGames.Advertisements.RLAdvertisementManager.Instance = new RollicGames.Advertisements.RLAdvertisementManager();
        UnityEngine.Random.InitState(7);
        PlayerPrefs.Open(prefsFile);
        Scenes.Register();
        Engine.LoadScene(scene);
        Engine.Step();
        Engine.Step();
    }

    public static string Do(params string[] lines)
    {
        return string.Join("\n", lines.Select(Commands.Execute));
    }

    // The live component of that type in the scene (the inspector's object).
    public static T Find<T>() where T : Component
    {
        return Engine.SceneObjects().Select(go => go.GetComponent<T>()).First(c => c != null);
    }

    public static bool Active(GameObject go)
    {
        return go && go.activeSelf;
    }

    // Clicks NextCharacter until the preview shows a character that matches.
    public static Character Browse(Func<Character, bool> match)
    {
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
}
