// The start: plays the Unity player's part. Builds each scene's objects as the editor would have saved them,
// then reads taps from standard input, a line each, and prints a status line after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Build indexes follow this order: 0 is MainMenu, 1 to 10 are "Level 1" to "Level 10", and 11
    /// is LevelsScene. A level's index therefore equals its number, and Boot's 11 picks
    /// LevelsScene.
    /// </summary>
    public static readonly string[] BuildList =
        new[] { "MainMenu" }.Concat(Enumerable.Range(1, 10).Select(n => "Level " + n)).Append("LevelsScene").ToArray();

    public static void Main()
    {
        Boot();
        Console.WriteLine(Status());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Tap(line);
            }
            catch (Exception e)
            {
                // Taps reach the game through MethodInfo.Invoke, which wraps whatever the method
                // throws in a TargetInvocationException, so the inner message is the useful one;
                // the loop then goes on and still prints a status.
                Console.WriteLine("Error: " + (e.InnerException ?? e).Message);
            }
            Console.WriteLine(Status());
        }
    }

    // Starts in LevelsScene, as the main menu's Play button would.
    public static void Boot()
    {
        Engine.Boot(BuildList, Build, 11);
    }

    // `Type.Method [argument]` taps that method on the active component of that type, `key Escape` holds
    // the key down for the next frame, `wait S` lets S seconds pass; otherwise one frame runs.
    public static void Tap(string line)
    {
        // A limit of two keeps an argument with spaces whole: "UIScript.ShowMessage Find the key"
        // gives the argument "Find the key".
        var words = line.Trim().Split(' ', 2);
        var frames = 1;
        if (words[0] == "wait")
            frames = (int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) * 10);
        else if (words[0] == "key")
            Engine.keyDown = Enum.Parse<KeyCode>(words[1]);
        else if (words[0] != "")
        {
            var name = words[0].Split('.');
            // Only enabled components on active objects qualify, in the order their objects were
            // made, so the first match wins and a disabled vThirdPersonInput cannot be tapped.
            var target = Engine.Active().SelectMany(g => g.GetComponents<MonoBehaviour>())
                .FirstOrDefault(c => c.enabled && c.GetType().Name == name[0]);
            var method = target?.GetType().GetMethod(name.Last()) ?? throw new ArgumentException("nothing to tap: " + words[0]);
            // Every parameter is converted from the same whole argument text, so a method gets at
            // most one distinct value; a method without parameters ignores any argument.
            method.Invoke(target, method.GetParameters()
                .Select(p => Convert.ChangeType(words[1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
        }
        // Frames run after the tap, so a scene load that the tap asks for happens at the end of
        // the first of them.
        for (var i = 0; i < frames; i++)
            Engine.Frame();
    }

    public static string Status()
    {
        return FormattableString.Invariant(
            $"[{Engine.buildList[Engine.scene]}] opl={PlayerPrefs.GetInt("opl")} TotalScore={PlayerPrefs.GetInt("TotalScore")} timeScale={Time.timeScale} volume={AudioListener.volume} | ")
            + string.Join(", ", Engine.Active().Select(g => Path(g) + Detail(g)));
    }

    static string Path(GameObject obj)
    {
        return obj.transform.parent == null ? obj.name : Path(obj.transform.parent.gameObject) + "/" + obj.name;
    }

    static string Detail(GameObject obj)
    {
        var image = obj.GetComponent<Image>();
        var text = obj.GetComponent<Text>();
        var slider = obj.GetComponent<Slider>();
        return image != null ? " (" + image.sprite.name + ")"
            : text != null ? " \"" + text.text + "\""
            : slider != null ? FormattableString.Invariant($" ={slider.value}") : "";
    }

    static GameObject Make(string name, bool active = true, GameObject parent = null)
    {
        // The GameObject constructor registers the object with Engine, so the order of Make calls
        // sets the order of Status and of every Find.
        var obj = new GameObject(name);
        obj.SetActive(active);
        if (parent != null)
            obj.transform.SetParent(parent.transform);
        return obj;
    }

    static void Build(string scene)
    {
        if (scene == "LevelsScene")
            BuildLevelsScene();
        else if (scene != "MainMenu")
            BuildLevel();
    }

    static void BuildLevelsScene()
    {
        var levels = new GameObject[10];
        for (var i = 0; i < 10; i++)
        {
            levels[i] = Make("Level " + (i + 1));
            Make("Lock", true, levels[i]);
            Make("Ad unlock", false, levels[i]);
            levels[i].AddComponent<LevelLockingCheck>().CurrValue = i + 1;
        }
        // AddComponent runs Awake at once, before the fields below are set; the fields are first
        // filled in by the time Start runs at the end of the frame.
        var script = Make("Level select").AddComponent<LevelsSceneScript>();
        script.levels = levels;
        script.Loading = Make("Loading", false);
        script.rewardedPanel = Make("Rewarded panel", false);
        script.noAdsPanel = Make("No ads panel", false);
        Make("ButtonSound").AddComponent<AudioSource>();
        // LevelsScene and each level both make this object. Once one copy is kept across loads,
        // each later copy's Awake destroys it, so a level shows the video loaded here.
        Make("Rewarded video").AddComponent<RewardedVideoAdTest>();
    }

    static void BuildLevel()
    {
        var ui = Make("UI").AddComponent<UIScript>();
        var reward = ui.gameObject.AddComponent<GameOverRewarded>();
        ui.score = 100;
        ui.btn_pause = Make("Pause button");
        ui.objective = Make("Objective", false);
        ui.objective2 = Make("Objective 2", false);
        ui.dia_pause = Make("Pause dialog", false);
        // UIScript and GameOverRewarded share the same success and failure dialogs.
        ui.dia_success = reward.levelComplete = Make("Success dialog", false);
        ui.dia_failed = reward.levelFail = Make("Failed dialog", false);
        ui.dia_message = Make("Message", false);
        ui.messageText = Make("Text", true, ui.dia_message).AddComponent<Text>();
        ui.loadingScreenBG = Make("Loading screen", false);
        ui.progresBar = Make("Progress bar", false).AddComponent<Slider>();
        reward.rewardedPanel = Make("Rewarded panel", false);
        reward.noAdsPanel = Make("No ads panel", false);
        ui.SoundBtnImg = Make("Sound button");
        ui.sp1 = new Sprite { name = "Sound on" };
        ui.sp2 = new Sprite { name = "Sound off" };
        ui.SoundBtnImg.AddComponent<Image>().sprite = ui.sp1;
        var player = Make("Player");
        player.tag = "Player";
        // It starts disabled so that turning it on when the objective is dismissed can be checked.
        player.AddComponent<vThirdPersonInput>().enabled = false;
        var admob = Make("Admob");
        admob.tag = "Admob";
        admob.AddComponent<AdmobAds>();
        Make("Interstitial").AddComponent<InterstitialAdTest>();
        Make("Rewarded video").AddComponent<RewardedVideoAdTest>();
    }
}
