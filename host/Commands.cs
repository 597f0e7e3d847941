// The typed commands of the start program (and of the tests): each takes one line and returns what to print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Lean.Touch;
using RollicGames.Advertisements;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Every handler takes the text after the command word and returns the text to print, so a bad
/// argument or a failed call comes back as a message rather than stopping the caller. Handlers that
/// feed input into the game end in Frame, which steps the game before answering; show, prefs and
/// the setters report or change state without stepping.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Returned for "help" and appended to every unknown-command answer, so it should list the same
    /// words as the switch in Execute.
    /// </summary>
    public const string Help =
        "commands: click Component.Method [args] | type <nickname> | move x y | tap | swipe x y | key <KeyCode> | wait <seconds> | "
        + "ads finished|skipped|failed|none | show | prefs [key] | quit";

    /// <summary>
    /// Every number parsed or printed here goes through the invariant culture, so "0.5" parses and
    /// prints with a dot whatever the machine's locale.
    /// </summary>
    static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

    // The line's command word is quit or exit (Execute answers "bye"; the start program stops).
    public static bool IsQuit(string line)
    {
        // Only the first space-separated word counts, in any case: "Quit now" quits, "quitter"
        // does not, and an empty line gives "" and is not a quit.
        string word = line.Trim().Split(' ')[0].ToLowerInvariant();
        return word == "quit" || word == "exit";
    }

    /// <summary>
    /// Blank lines and lines starting with # return an empty string, so scripts can carry comments.
    /// Any exception a handler throws is caught below and returned as "error: …", so one bad line
    /// never stops a script.
    /// </summary>
    public static string Execute(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return "";
        }
        if (IsQuit(line))
        {
            return "bye";
        }

        // The command word ends at the first space and is lowercased, while the rest keeps its
        // case, which matters for nicknames, key names and method arguments. For example, "Click
        // UIManager.Open 2" gives command "click" and rest "UIManager.Open 2".
        int space = line.IndexOf(' ');
        string command = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
        string rest = space < 0 ? "" : line.Substring(space + 1).Trim();

        try
        {
            switch (command)
            {
                case "click":
                    return Click(rest);
                case "type":
                    return TypeNickname(rest);
                case "move":
                    return Move(rest);
                case "tap":
                    // tap takes no arguments; anything after the word is ignored.
                    LeanTouch.Tap();
                    return Frame("tap");
                case "swipe":
                    return Swipe(rest);
                case "key":
                    return Key(rest);
                case "wait":
                    return Wait(rest);
                case "ads":
                    return Ads(rest);
                case "show":
                    return Show();
                case "prefs":
                    return Prefs(rest);
                case "help":
                    return Help;
                default:
                    return "unknown command '" + command + "'; " + Help;
            }
        }
        catch (Exception e)
        {
            // Describe adds the exception type and the first stack frame from the game's code, so
            // the message points at where the failure happened.
            return "error: " + Describe(e);
        }
    }

    #region Input

    /// <summary>
    /// Resolves "Type.Method" by reflection, picks an overload the remaining tokens convert to, and
    /// refuses when every button wired to that method is hidden or not interactable. It then
    /// invokes the method on a live instance and steps a frame.
    /// </summary>
    static string Click(string args)
    {
        List<string> tokens = Tokens(args);
        // The dot must exist and must not be the first character, so "Foo" and ".Foo" both get the
        // usage text. Splitting at the last dot lets a namespaced type through:
        // "UnityEngine.Light.Reset" gives type "UnityEngine.Light", which FindComponentType
        // matches by full name.
        if (tokens.Count == 0 || tokens[0].LastIndexOf('.') <= 0)
        {
            return "usage: click Component.Method [args]";
        }

        string target = tokens[0];
        string typeName = target.Substring(0, target.LastIndexOf('.'));
        string methodName = target.Substring(target.LastIndexOf('.') + 1);
        List<string> values = tokens.Skip(1).ToList();

        System.Type type = FindComponentType(typeName);
        if (type == null)
        {
            return "no component named " + typeName;
        }

        // The exact-case search runs first; the case-insensitive search runs only when that finds
        // nothing, so "setname" can reach SetName but never adds to an exact match.
        List<MethodInfo> methods = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
            .Where(m => m.Name == methodName).ToList();
        if (methods.Count == 0)
        {
            methods = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
                .Where(m => string.Equals(m.Name, methodName, StringComparison.OrdinalIgnoreCase)).ToList();
        }
        // Methods declared on object (ToString, GetHashCode and the like) and special-name
        // accessors such as get_ and set_ are dropped, so click cannot reach them.
        methods = methods.Where(m => m.DeclaringType != typeof(object) && !m.IsSpecialName).ToList();
        if (methods.Count == 0)
        {
            return "no public method " + methodName + " on " + type.Name;
        }

        MethodInfo method = null;
        object[] arguments = null;
        string problem = null;
        // Overloads are tried fewest parameters first, and the first whose arguments all convert
        // wins. With Foo() and Foo(int), "click X.Foo 3" fails Foo() with "takes 0 argument(s),
        // got 1" and then calls Foo(3). When all fail, problem holds the reason from the last
        // overload tried.
        foreach (MethodInfo candidate in methods.OrderBy(m => m.GetParameters().Length))
        {
            problem = ConvertArguments(candidate.GetParameters(), values, out arguments);
            if (problem == null)
            {
                method = candidate;
                break;
            }
        }
        if (method == null)
        {
            return "cannot call " + type.Name + "." + methodName + ": " + problem;
        }

        // Like Unity's Button, a method that buttons call is pressed only through one that is shown and interactable.
        List<GameObject> buttons = Scenes.ButtonTargets.Keys.Where(b => b != null && Tokens(Scenes.ButtonTargets[b])[0] == type.Name + "." + method.Name).ToList();
        List<GameObject> shown = buttons.Where(b => b.activeInHierarchy && Visible(b)).ToList();
        // When no button calls the method, the click goes ahead unchecked. Otherwise at least one
        // shown button must be interactable, and the reply says "hidden" when none is shown at
        // all.
        if (buttons.Count > 0 && !shown.Any(b => b.GetComponent<Button>().interactable))
        {
            return "not clicked: every button that calls " + type.Name + "." + method.Name + (shown.Count > 0 ? " is not interactable" : " is hidden");
        }

        Component component = null;
        string note = "";
        // A static method is invoked with a null target; an instance method needs a component in
        // the scene, one on an active object if any exists.
        if (!method.IsStatic)
        {
            component = FindLive(type, out bool active);
            if (component == null)
            {
                return "no live " + type.Name + " in the scene";
            }
            if (!active)
            {
                note = " (on an inactive object)";
            }
        }

        string called = type.Name + "." + method.Name + (values.Count > 0 ? " " + string.Join(" ", values) : "");
        try
        {
            object result = method.Invoke(component, arguments);
            // A coroutine method only builds its enumerator when invoked, so the enumerator is
            // started on the component to make its body run. A non-void result is appended, such
            // as " -> 3", or " -> null".
            if (result is IEnumerator routine && component is MonoBehaviour behaviour)
            {
                behaviour.StartCoroutine(routine);
            }
            else if (method.ReturnType != typeof(void))
            {
                called += " -> " + (result ?? "null");
            }
        }
        catch (TargetInvocationException e)
        {
            // Invoke wraps the method's own exception, so the inner one is reported with its own
            // stack frame. Frame still runs, so the game steps even after the failure.
            return Frame(called + note + " failed: " + Describe(e.InnerException ?? e));
        }
        return Frame("clicked " + called + note);
    }

    /// <summary>
    /// Returns null when every parameter got a value, otherwise the reason; arguments is always
    /// sized to the parameter count. Extra values are refused first, and missing trailing values
    /// take the declared defaults. For Foo(int a, bool b = true), "5" gives a=5 and b=true, and no
    /// values gives "missing argument a (Int32)".
    /// </summary>
    static string ConvertArguments(ParameterInfo[] parameters, List<string> values, out object[] arguments)
    {
        arguments = new object[parameters.Length];
        if (values.Count > parameters.Length)
        {
            return "takes " + parameters.Length + " argument(s), got " + values.Count;
        }
        for (int i = 0; i < parameters.Length; i++)
        {
            System.Type type = parameters[i].ParameterType;
            if (i >= values.Count)
            {
                if (!parameters[i].HasDefaultValue)
                {
                    return "missing argument " + parameters[i].Name + " (" + type.Name + ")";
                }
                arguments[i] = parameters[i].DefaultValue;
                continue;
            }
            if (!TryConvert(values[i], type, out arguments[i]))
            {
                return "'" + values[i] + "' is not a " + type.Name + " (" + parameters[i].Name + ")";
            }
        }
        return null;
    }

    /// <summary>
    /// Only string, int, float, bool and enum parameters convert; any other type returns false, so
    /// overloads that need one are passed over.
    /// </summary>
    static bool TryConvert(string text, System.Type type, out object value)
    {
        value = null;
        if (type == typeof(string))
        {
            value = text;
            return true;
        }
        // A failed int parse falls through checks that cannot match int and ends at the final
        // false.
        if (type == typeof(int) && int.TryParse(text, NumberStyles.Integer, Invariant, out int i))
        {
            value = i;
            return true;
        }
        if (type == typeof(float) && float.TryParse(text, NumberStyles.Float, Invariant, out float f))
        {
            value = f;
            return true;
        }
        // Booleans accept true/1/on/yes and false/0/off/no in any case; anything else fails.
        if (type == typeof(bool))
        {
            string t = text.ToLowerInvariant();
            if (t == "true" || t == "1" || t == "on" || t == "yes")
            {
                value = true;
                return true;
            }
            if (t == "false" || t == "0" || t == "off" || t == "no")
            {
                value = false;
                return true;
            }
            return false;
        }
        if (type.IsEnum)
        {
            try
            {
                // Enum.Parse ignores case and also accepts numeric text, even for numbers that
                // name no member, so IsDefined rejects a value such as "99". Empty text and
                // unknown names throw ArgumentException, which is caught below.
                value = Enum.Parse(type, text, true);
                return Enum.IsDefined(type, value);
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// The whole rest of the line, spaces and case kept, becomes the field's text; quotes are not
    /// stripped because Tokens is not used here. No frame is stepped.
    /// </summary>
    static string TypeNickname(string text)
    {
        GameManager gameManager = GameManager.gameManager;
        if (gameManager == null || gameManager.playerNameInputField == null)
        {
            return "no nickname field in this scene";
        }
        gameManager.playerNameInputField.text = text;
        return "nickname: " + text;
    }

    static string Move(string args)
    {
        List<string> tokens = Tokens(args);
        // Exactly two numbers, parsed with the invariant culture; anything else returns the usage
        // text.
        if (tokens.Count != 2 || !float.TryParse(tokens[0], NumberStyles.Float, Invariant, out float x)
            || !float.TryParse(tokens[1], NumberStyles.Float, Invariant, out float y))
        {
            return "usage: move x y   (joystick, each -1..1; move 0 0 lets go)";
        }
        // The GameManager's own joystick comes first; any Joystick in the scene is the fallback.
        Joystick joystick = GameManager.gameManager != null ? GameManager.gameManager.joystick : null;
        if (joystick == null)
        {
            joystick = FindLive(typeof(Joystick), out bool active) as Joystick;
        }
        if (joystick == null)
        {
            return "no joystick in this scene";
        }
        // Unlike tap and swipe, this sets the input without stepping a frame.
        joystick.SetInput(x, y);
        // F prints at most two decimals: 0.5 gives "0.5", 1 gives "1", 0.333 gives "0.33".
        return "joystick " + F(x) + " " + F(y) + (joystick.gameObject.activeInHierarchy ? "" : " (the joystick is hidden)");
    }

    static string Swipe(string args)
    {
        List<string> tokens = Tokens(args);
        if (tokens.Count != 2 || !float.TryParse(tokens[0], NumberStyles.Float, Invariant, out float x)
            || !float.TryParse(tokens[1], NumberStyles.Float, Invariant, out float y))
        {
            return "usage: swipe x y   (screen delta, e.g. swipe 100 0 dodges right)";
        }
        // The vector is a screen-space delta; a frame is stepped afterwards so the game handles
        // it.
        LeanTouch.Swipe(new Vector2(x, y));
        return Frame("swipe " + F(x) + " " + F(y));
    }

    static string Key(string args)
    {
        // The name matches KeyCode members in any case, so "q" is KeyCode.Q; an empty argument
        // gets the usage text.
        if (!Enum.TryParse(args.Trim(), true, out KeyCode key) || args.Trim().Length == 0)
        {
            return "usage: key <KeyCode>, e.g. key Q";
        }
        Input.PressKey(key);
        return Frame("key " + key);
    }

    static string Wait(string args)
    {
        // Negative or unparsable durations are refused; zero is allowed.
        if (!float.TryParse(args.Trim(), NumberStyles.Float, Invariant, out float seconds) || seconds < 0)
        {
            return "usage: wait <seconds>";
        }
        Engine.Run(seconds);
        // The reply is the game clock after running, with two decimals, such as "time 12.50 s".
        return "time " + Time.time.ToString("0.00", Invariant) + " s";
    }

    static string Ads(string args)
    {
        // Only the four listed words change the stored result; any other argument, empty included,
        // leaves it as it was and returns the usage text. "none" stores null.
        switch (args.Trim().ToLowerInvariant())
        {
            case "finished":
                RLAdvertisementManager.Instance.nextResult = RLRewardedAdResult.Finished;
                break;
            case "skipped":
                RLAdvertisementManager.Instance.nextResult = RLRewardedAdResult.Skipped;
                break;
            case "failed":
                RLAdvertisementManager.Instance.nextResult = RLRewardedAdResult.Failed;
                break;
            case "none":
                RLAdvertisementManager.Instance.nextResult = null;
                break;
            default:
                return "usage: ads finished|skipped|failed|none";
        }
        return "rewarded videos: " + args.Trim().ToLowerInvariant();
    }

    // The input happened during a frame: run it, so that what the game does at the frame's end (a scene load) is done.
    static string Frame(string said)
    {
        // Errors raised while stepping are appended to the input's own echo, so the caller still
        // sees what was sent.
        try
        {
            // A different GameManager instance after the step is taken as the sign that a new
            // scene was loaded.
            GameManager before = GameManager.gameManager;
            Engine.Step();
            if (GameManager.gameManager != before)
            {
                // A scene was loaded at the frame's end: one more frame runs its Starts, so what `show` prints is its first screen.
                Engine.Step();
            }
        }
        catch (Exception e)
        {
            return said + "; error in the frame: " + Describe(e);
        }
        return said;
    }

    #endregion

    #region show

    /// <summary>
    /// The output is a header line, the visible UI under "screen:", the menu and match sections
    /// when their managers exist, and the main camera. TrimEnd removes the newline the last section
    /// leaves.
    /// </summary>
    static string Show()
    {
        StringBuilder s = new StringBuilder();
        List<GameObject> objects = Engine.SceneObjects();

        s.Append("scene ").Append(Engine.ActiveScene).Append(" · time ").Append(Time.time.ToString("0.00", Invariant)).Append(" s");
        if (GoldManager.goldManager != null)
        {
            s.Append(" · gold ").Append(GoldManager.goldManager.goldAmount);
        }
        // Level and Exp are read from saved prefs, with 1 and 0 when nothing is saved.
        s.Append(" · level ").Append(PlayerPrefs.GetInt("Level", 1)).Append(" (exp ").Append(PlayerPrefs.GetInt("Exp", 0)).Append(")");
        s.AppendLine();

        s.AppendLine("screen:");
        foreach (string line in UiLines(objects))
        {
            s.Append("  ").AppendLine(line);
        }

        ShowMenuState(s);
        ShowMatch(s, objects);

        Camera camera = Camera.main;
        if (camera != null)
        {
            s.Append("camera at ").Append(V(camera.transform.position)).Append(" fov ").Append(camera.fieldOfView.ToString("0.0", Invariant));
        }
        return s.ToString().TrimEnd();
    }

    /// <summary>
    /// Walks the scene objects in order. Each active, visible object under a root named Canvas
    /// gives at most one line: a button with its target, state and labels, an input field with its
    /// text, or any other object only when it carries non-empty text.
    /// </summary>
    static IEnumerable<string> UiLines(List<GameObject> objects)
    {
        HashSet<GameObject> folded = new HashSet<GameObject>();
        List<string> lines = new List<string>();
        foreach (GameObject go in objects)
        {
            // folded holds label children already printed in their button's line, so they are
            // skipped when the walk reaches them later.
            if (go == null || !go.activeInHierarchy || folded.Contains(go))
            {
                continue;
            }
            string path = CanvasPath(go);
            if (path == null || !Visible(go))
            {
                continue;
            }

            Button button = go.GetComponent<Button>();
            InputField input = go.GetComponent<InputField>();
            string text = TextOf(go);

            if (button != null)
            {
                List<string> labels = new List<string>();
                if (text != null)
                {
                    labels.Add(text);
                }
                for (int i = 0; i < go.transform.childCount; i++)
                {
                    GameObject child = go.transform.GetChild(i).gameObject;
                    string childText = TextOf(child);
                    // A child is folded into its button only when it is an active leaf with a text
                    // component and no Button of its own. Empty text is still folded, keeping it
                    // off its own line, but adds no label.
                    if (child.activeInHierarchy && childText != null && child.GetComponent<Button>() == null && child.transform.childCount == 0)
                    {
                        folded.Add(child);
                        if (childText.Length > 0)
                        {
                            labels.Add(childText);
                        }
                    }
                }
                // Buttons with no recorded target show "?".
                string target = Scenes.ButtonTargets.TryGetValue(go, out string t) ? t : "?";
                string state = button.enabled && button.interactable ? "" : " (not interactable)";
                Image image = go.GetComponent<Image>();
                // Only a fully transparent image, alpha exactly 0, is flagged.
                if (image != null && image.color.a == 0)
                {
                    state += " (transparent)";
                }
                // For example: "Panel/Ok [click UIManager.Close] (not interactable): OK".
                lines.Add(path + " [click " + target + "]" + state + (labels.Count > 0 ? ": " + string.Join(" ", labels) : ""));
            }
            else if (input != null)
            {
                lines.Add(path + " [type]: " + input.text);
            }
            else if (!string.IsNullOrEmpty(text))
            {
                lines.Add(path + ": " + text);
            }
        }
        return lines;
    }

    /// <summary>
    /// Legacy Text wins over TextMeshPro. The result is null when neither component exists and ""
    /// when the text is empty, so callers can tell a missing text component from an empty one.
    /// </summary>
    static string TextOf(GameObject go)
    {
        Text text = go.GetComponent<Text>();
        if (text != null)
        {
            return OneLine(text.text ?? "");
        }
        TextMeshProUGUI tmp = go.GetComponent<TextMeshProUGUI>();
        if (tmp != null)
        {
            return OneLine(tmp.text ?? "");
        }
        return null;
    }

    // The path below the canvas, or null when the object is not UI.
    static string CanvasPath(GameObject go)
    {
        List<string> names = new List<string>();
        Transform t = go.transform;
        while (t != null)
        {
            if (t.parent == null)
            {
                if (t.gameObject.name != "Canvas")
                {
                    return null;
                }
                break;
            }
            names.Add(t.gameObject.name);
            t = t.parent;
        }
        if (names.Count == 0)
        {
            return null;
        }
        names.Reverse();
        return string.Join("/", names);
    }

    // Shown: no zero scale on the way up (closed pop-ups), not slid off screen (the store), not a disabled (hidden) button.
    static bool Visible(GameObject go)
    {
        // Each test runs on the object and on every ancestor up to the root. Only the y anchored
        // position is checked, so an object moved 1000 or more sideways still counts as shown. An
        // enabled but non-interactable button stays visible.
        Transform t = go.transform;
        while (t != null)
        {
            if (t.localScale.x == 0 || t.localScale.y == 0)
            {
                return false;
            }
            RectTransform rect = t as RectTransform;
            if (rect != null && Mathf.Abs(rect.anchoredPosition.y) >= 1000)
            {
                return false;
            }
            Button button = t.gameObject.GetComponent<Button>();
            if (button != null && !button.enabled)
            {
                return false;
            }
            t = t.parent;
        }
        return true;
    }

    /// <summary>
    /// Prints nothing unless both the character and UI managers exist; each block below prints only
    /// when its panel or mode is active.
    /// </summary>
    static void ShowMenuState(StringBuilder s)
    {
        CharacterManager characters = CharacterManager.characterManager;
        UIManager ui = UIManager.uiManager;
        if (characters == null || ui == null)
        {
            return;
        }

        if (characters.previewCharacter != null && characters.previewCharacter.activeInHierarchy && characters.currentCharacter != null)
        {
            Character c = characters.currentCharacter;
            s.Append("preview: character ").Append(c.id).Append(" (").Append(CharacterState(c)).Append(")");
            // chosenSkins is indexed by character id; the count check keeps an id beyond the list
            // from throwing.
            if (SkinManager.skinManager != null && c.id < SkinManager.skinManager.chosenSkins.Count)
            {
                s.Append(" skin ").Append(SkinManager.skinManager.chosenSkins[c.id]);
            }
            if (characters.lastPlayableCharacter != null)
            {
                s.Append(" · plays as character ").Append(characters.lastPlayableCharacter.id);
            }
            s.AppendLine();

            List<string> panels = new List<string>();
            // Reports which of the six lock images is active, by object name, or "none".
            foreach (Image image in new[] { characters.lockedGoldImage, characters.lockedAdsImage, characters.lockedLevelImage,
                         characters.lockedDailyImage, characters.lockedTournamentImage, characters.lockedSecretImage })
            {
                if (image != null && image.gameObject.activeInHierarchy)
                {
                    panels.Add(image.gameObject.name);
                }
            }
            s.Append("lock panel: ").AppendLine(panels.Count > 0 ? string.Join(", ", panels) : "none");
        }

        if (ui._storeOn)
        {
            ShowStore(s, ui, characters);
        }

        if (TournamentManager.tournamentManager != null && ui.tournamentPanel != null && ui.tournamentPanel.activeInHierarchy)
        {
            // The step total is printed as a fixed 5.
            s.Append("tournament: step ").Append(TournamentManager.stepCount).Append("/5 · ticket ").Append(TournamentManager.ticket ? "yes" : "no")
                .Append(" · reward ").Append(TournamentManager.reward ? "ready" : "no").AppendLine();
        }

        // Settings appear only on the main menu outside the tutorial. Sound reads "on" when the
        // listener volume is above 0.5.
        if (GameManager.gameManager != null && !GameManager.tutorial && ui.mainMenu != null && ui.mainMenu.activeInHierarchy)
        {
            s.Append("settings: vibration ").Append(GameManager.gameManager.isVibration ? "on" : "off")
                .Append(" · sound ").Append(AudioListener.volume > 0.5f ? "on" : "off")
                .Append(" · ads removed ").Append(GameManager.removeAds ? "yes" : "no");
            RLAdvertisementManager ads = RLAdvertisementManager.Instance;
            // The banner is nullable: its value's text when set, "none" otherwise.
            s.Append(" · banner ").Append(ads.banner.HasValue ? ads.banner.Value.ToString() : "none")
                .Append(" · rewarded shown ").Append(ads.rewardedShown).Append(" · interstitials ").Append(ads.interstitialShown).AppendLine();
        }

        if (TutorialManager.tutorialManager != null && GameManager.tutorial)
        {
            TutorialManager t = TutorialManager.tutorialManager;
            s.Append("tutorial: step ").Append(t.stepCount).Append("/").Append(t.steps.Count);
            // The next step is named only while stepCount is below the step count; at the end only
            // "n/n" is printed.
            if (t.stepCount < t.steps.Count)
            {
                s.Append(" (next: ").Append(t.steps[t.stepCount]).Append(")");
            }
            if (t.indicator != null && t.indicator.gameObject.activeInHierarchy)
            {
                s.Append(" · marker at ").Append(V2(t.indicator.position));
            }
            s.AppendLine();
        }
    }

    static void ShowStore(StringBuilder s, UIManager ui, CharacterManager characters)
    {
        // The tab is the first active menu in the order skins, balls, dances, or "none".
        string tab = ui.cosmeticsMenu.activeInHierarchy ? "skins" : ui.ballsMenu.activeInHierarchy ? "balls"
            : ui.dancesMenu.activeInHierarchy ? "dances" : "none";
        s.Append("store: open · tab ").AppendLine(tab);

        if (tab == "skins" && SkinManager.skinManager != null && characters.currentCharacter != null)
        {
            SkinManager skins = SkinManager.skinManager;
            int id = characters.currentCharacter.id;
            List<string> items = new List<string>();
            for (int i = 0; i < skins.skins[id].skins.Count; i++)
            {
                Skin skin = skins.skins[id].skins[i];
                // A chosen skin says "chosen" even if it is locked. A locked skin adds its unlock
                // type, a positive needed amount, and its gold cost, such as "1 locked (T 3, 200
                // gold)".
                string item = i + (skins.chosenSkins[id] == i ? " chosen" : skin.unlocked ? " unlocked" : " locked");
                if (!skin.unlocked)
                {
                    item += " (" + skin.skinUnlockType + (skin.skinUnlockNeededAmount > 0 ? " " + skin.skinUnlockNeededAmount : "")
                        + ", " + skin.goldCost + " gold)";
                }
                items.Add(item);
            }
            s.Append("  skins of character ").Append(id).Append(": ").AppendLine(string.Join("; ", items));
            // The skin and dance unlock menus count as open when their x scale is positive; the
            // ball menu counts when it is active.
            if (skins.skinUnlockMenu != null && skins.skinUnlockMenu.transform.localScale.x > 0)
            {
                s.Append("  skin unlock menu: skin ").Append(skins.chosenSkinIndex).AppendLine();
            }
        }
        else if (tab == "balls" && BallManager.ballManager != null)
        {
            BallManager balls = BallManager.ballManager;
            List<string> items = new List<string>();
            foreach (BallData ball in balls.balls)
            {
                items.Add(ball.id + (balls.chosenBall == ball.id ? " chosen" : ball.unlocked ? " unlocked" : " locked (" + Cost(ball.unlockType, ball.goldCost, ball.neededLevel) + ")"));
            }
            s.Append("  balls: ").AppendLine(string.Join("; ", items));
            if (balls.ballUnlockMenu != null && balls.ballUnlockMenu.activeInHierarchy)
            {
                s.Append("  ball unlock menu: ball ").Append(balls.buyingBall).AppendLine();
            }
        }
        else if (tab == "dances" && DanceManager.danceManager != null)
        {
            DanceManager dances = DanceManager.danceManager;
            List<string> items = new List<string>();
            foreach (Dance dance in dances.dances)
            {
                items.Add(dance.id + (dances.chosenDance == dance.id ? " chosen" : dance.unlocked ? " unlocked" : " locked (" + Cost(dance.unlockType, dance.goldCost, dance.neededLevel) + ")"));
            }
            s.Append("  dances: ").AppendLine(string.Join("; ", items));
            if (dances.danceUnlockMenu != null && dances.danceUnlockMenu.transform.localScale.x > 0)
            {
                s.Append("  dance unlock menu: dance ").Append(dances.buyingDance).AppendLine();
            }
        }
    }

    /// <summary>
    /// byTournament reuses neededLevel as the count of tournaments; byWin prints as secret, and any
    /// other unlock type falls to daily reward.
    /// </summary>
    static string CharacterState(Character c)
    {
        if (c.unlocked)
        {
            return "unlocked";
        }
        switch (c.unlockType)
        {
            case CharacterManager.UnlockType.byGold:
                return "locked, " + c.goldCost + " gold";
            case CharacterManager.UnlockType.byAds:
                return "locked, " + c.rewardedCost + " ads";
            case CharacterManager.UnlockType.byLevel:
                return "locked, level " + c.neededLevel;
            case CharacterManager.UnlockType.byTournament:
                return "locked, " + c.neededLevel + " tournament(s) won";
            case CharacterManager.UnlockType.byWin:
                return "locked, secret";
            default:
                return "locked, daily reward";
        }
    }

    /// <summary>
    /// Gold, level and ads get short forms; every other unlock type prints its enum name.
    /// </summary>
    static string Cost(CharacterManager.UnlockType type, int gold, int level)
    {
        switch (type)
        {
            case CharacterManager.UnlockType.byGold:
                return gold + " gold";
            case CharacterManager.UnlockType.byLevel:
                return "level " + level;
            case CharacterManager.UnlockType.byAds:
                return "ad";
            default:
                return type.ToString();
        }
    }

    /// <summary>
    /// _dead is non-public on BaseController. It is looked up once when the class is first used and
    /// read per controller in ShowMatch.
    /// </summary>
    static readonly FieldInfo DeadField = typeof(BaseController).GetField("_dead", BindingFlags.NonPublic | BindingFlags.Instance);

    /// <summary>
    /// The section appears only when some scene object has a BaseController. The header is
    /// "characters:" in the tutorial; otherwise it shows the match as on or starting and the size
    /// of GameManager.characterList.
    /// </summary>
    static void ShowMatch(StringBuilder s, List<GameObject> objects)
    {
        List<BaseController> characters = new List<BaseController>();
        foreach (GameObject go in objects)
        {
            BaseController controller = go != null ? go.GetComponent<BaseController>() : null;
            if (controller != null)
            {
                characters.Add(controller);
            }
        }
        if (characters.Count == 0)
        {
            return;
        }

        if (GameManager.tutorial)
        {
            s.AppendLine("characters:");
        }
        else
        {
            int standing = GameManager.characterList != null ? GameManager.characterList.Count : 0;
            s.Append("match: ").Append(GameManager.gameManager != null && GameManager.gameManager.AIActive ? "on" : "starting")
                .Append(" · standing ").Append(standing).AppendLine();
        }
        foreach (BaseController c in characters)
        {
            List<string> flags = new List<string>();
            if (!c.gameObject.activeInHierarchy)
            {
                flags.Add("inactive");
            }
            if ((bool)DeadField.GetValue(c))
            {
                flags.Add("knocked out");
            }
            if (c.isStunned)
            {
                flags.Add("stunned");
            }
            // "can't move" is left out while stunned, so one cause is not reported twice.
            if (c.cantMove && !c.isStunned)
            {
                flags.Add("can't move");
            }
            if (c.carryingBall)
            {
                flags.Add("carrying the ball");
            }
            if (c.won)
            {
                flags.Add("won");
            }
            StateController state = c.GetComponent<StateController>();
            if (state != null && state.currentState != null)
            {
                flags.Add(state.currentState.name);
            }
            // The texture is read from the controller's second child's SkinnedMeshRenderer.
            // Without that child and renderer this throws, and Execute reports the error instead
            // of show's output.
            Texture worn = c.transform.GetChild(1).GetComponent<SkinnedMeshRenderer>().material.mainTexture;
            // V2 prints x and z, the ground plane, so height is left out.
            s.Append("  ").Append(c.gameObject.name).Append(c.GetComponent<PlayerController>() != null ? " (you)" : "")
                .Append(worn != null ? " in " + worn.name : "").Append(" at ").Append(V2(c.transform.position)).Append(" kills ").Append(c.KillCount)
                .Append(flags.Count > 0 ? ": " + string.Join(", ", flags) : "").AppendLine();
        }

        Ball ball = Ball.ball;
        if (ball != null && ball.gameObject.activeInHierarchy)
        {
            s.Append("  ball ").Append(ball.GetComponent<MeshRenderer>().material.name).Append(" at ").Append(V(ball.transform.position)).Append(": ");
            GameObject owner = ball.GetCurrentOwner();
            // The ball is carried when picked up, free when it can be picked up, and otherwise
            // flying, with its thrower when an owner is known.
            if (ball.isPickedUp)
            {
                s.Append("carried by ").Append(owner != null ? owner.name : "?");
            }
            else if (ball.canBePickedUp)
            {
                s.Append("free");
            }
            else
            {
                s.Append("flying").Append(owner != null ? ", thrown by " + owner.name : "");
            }
            s.AppendLine();
        }
    }

    #endregion

    // `prefs`: every saved key, long values cut to one line; `prefs <key>`: that value in full.
    static string Prefs(string key)
    {
        SortedDictionary<string, object> entries = PlayerPrefs.Entries;
        // key is the trimmed rest of the line; empty lists every entry.
        if (key.Length > 0)
        {
            return entries.TryGetValue(key, out object value) ? key + " = " + Convert.ToString(value, Invariant) : "no saved key " + key;
        }
        StringBuilder s = new StringBuilder();
        foreach (KeyValuePair<string, object> entry in entries)
        {
            string value = OneLine(Convert.ToString(entry.Value, Invariant));
            // Values over 160 characters are cut to their first 150. For example, a 400-character
            // value K shows 150 characters and then "… (400 chars; prefs K prints it all)".
            if (value.Length > 160)
            {
                value = value.Substring(0, 150) + " … (" + value.Length + " chars; prefs " + entry.Key + " prints it all)";
            }
            s.Append(entry.Key).Append(" = ").AppendLine(value);
        }
        // The listing follows the sorted dictionary's key order.
        return s.Length == 0 ? "(no saved prefs)" : s.ToString().TrimEnd();
    }

    #region Helpers

    /// <summary>
    /// Searches only Component types in four assemblies: the game's, the joystick's, the Unity
    /// engine's and this host's. Distinct drops repeats when two of these are the same assembly.
    /// The exact simple name is tried first, then the full name, then the simple name in any case.
    /// When two types share a name, the first in assembly order wins.
    /// </summary>
    static System.Type FindComponentType(string name)
    {
        Assembly[] assemblies =
        {
            typeof(GameManager).Assembly, typeof(Joystick).Assembly, typeof(GameObject).Assembly, typeof(Commands).Assembly
        };
        List<System.Type> types = assemblies.Distinct().SelectMany(a => a.GetTypes())
            .Where(t => typeof(Component).IsAssignableFrom(t)).ToList();
        return types.FirstOrDefault(t => t.Name == name) ?? types.FirstOrDefault(t => t.FullName == name)
            ?? types.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
    }

    // The live component of that type: one on an active object if there is one, else one on an inactive object.
    static Component FindLive(System.Type type, out bool active)
    {
        Component inactive = null;
        // The first component found on an active object returns at once, in the order
        // Engine.SceneObjects gives.
        foreach (GameObject go in Engine.SceneObjects())
        {
            if (go == null)
            {
                continue;
            }
            Component component = go.GetComponent(type);
            if (component == null)
            {
                continue;
            }
            if (go.activeInHierarchy)
            {
                active = true;
                return component;
            }
            if (inactive == null)
            {
                inactive = component;
            }
        }
        active = false;
        return inactive;
    }

    static List<string> Tokens(string text)
    {
        List<string> tokens = new List<string>();
        // Whitespace splits tokens, and a double-quoted run becomes one token without its quotes;
        // there are no escapes. For example, a "b c" d gives a, b c and d, and "" gives one empty
        // token.
        foreach (Match m in Regex.Matches(text, "\"([^\"]*)\"|(\\S+)"))
        {
            tokens.Add(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value);
        }
        return tokens;
    }

    static string OneLine(string text)
    {
        // Each line break, with the whitespace around it, becomes one space: "Level\n  3 " gives
        // "Level 3".
        return Regex.Replace(text, @"\s*\r?\n\s*", " ").Trim();
    }

    // The exception and the first frame of the game's own code it passed through.
    static string Describe(Exception e)
    {
        string where = "";
        if (e.StackTrace != null)
        {
            // The first stack line not starting with "at System." or "at Microsoft." is taken,
            // else the first line. Its trailing " in file:line" part is cut, leaving a frame such
            // as "(at GameManager.Update ())".
            string[] frames = e.StackTrace.Split('\n').Select(f => f.Trim()).Where(f => f.Length > 0).ToArray();
            string frame = frames.FirstOrDefault(f => !f.StartsWith("at System.") && !f.StartsWith("at Microsoft.")) ?? frames.FirstOrDefault();
            if (frame != null)
            {
                where = " (" + Regex.Replace(frame, @" in .*$", "") + ")";
            }
        }
        return e.GetType().Name + ": " + e.Message + where;
    }

    static string F(float f)
    {
        return f.ToString("0.##", Invariant);
    }

    static string V(Vector3 v)
    {
        // V prints all three coordinates with one decimal: (1.25, 0, -3) gives "(1.3, 0.0, -3.0)".
        return "(" + v.x.ToString("0.0", Invariant) + ", " + v.y.ToString("0.0", Invariant) + ", " + v.z.ToString("0.0", Invariant) + ")";
    }

    static string V2(Vector3 v)
    {
        // Only x and z are printed: (2, 5, -1) gives "(2.0, -1.0)".
        return "(" + v.x.ToString("0.0", Invariant) + ", " + v.z.ToString("0.0", Invariant) + ")";
    }

    #endregion
}
