// Does the engine's part for the scripts: builds the scenes in code, runs the frames, reads the
// player's keys from standard input and prints what the screen shows after each line.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        // The first scene must exist before any line is read, because Play and Screen look up the
        // GameManager that every scene builds.
        Load();
        // Reading stops at end of input, and each line prints exactly one screen line; Animator
        // triggers fired during its frames print above it.
        for (string line; (line = Console.ReadLine()) != null;)
            Console.WriteLine(Play(line));
    }

    // Registers the build settings' scenes and opens the first.
    public static void Load()
    {
        SceneManager.Scenes.Clear();
        // The menu scene holds only a GameManager with its stress slider hidden and a Welcome
        // object, whose Animator is handed to MainManuAnimator.
        SceneManager.Scenes.Add(("MainMenu", () => Manager(false).MainManuAnimator = Make("Welcome").AddComponent<Animator>()));
        SceneManager.Scenes.Add(("Office", BuildOffice));
        // LoadScene runs the builder at once, so the first Play call already finds a scene.
        SceneManager.LoadScene(0);
    }

    // One line: a number of frames, keys tapped in the first, left or right held, a button or the sound slider.
    public static string Play(string line)
    {
        int frames = 1;
        // Horizontal is reset on every line, so a held direction lasts only for that line's
        // frames; taps need no reset here because Engine.Frame clears them after the first frame.
        Input.Horizontal = 0;
        foreach (var word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            // A number is checked before key names, and the last number wins, so "E 60" taps E in
            // the first of 60 frames.
            if (int.TryParse(word, out int count))
                frames = count;
            else if (Enum.TryParse(word, out KeyCode key))
                Input.Tapped.Add(key);
            else if (word == "left" || word == "right")
                Input.Horizontal = word == "left" ? -1 : 1;
            else if (word.StartsWith("sound="))
                GameObject.Find("SoundLevel").GetComponent<Slider>().value = float.Parse(word.Substring(6));
            else
                typeof(GameManager).GetMethod(word)?.Invoke(GameObject.Find("GameManager").GetComponent<GameManager>(), null);
        }
        // A count of 0 runs no frame and only reports the screen.
        for (int i = 0; i < frames; i++)
            Engine.Frame();
        return Screen();
    }

    static string Screen()
    {
        var manager = GameObject.Find("GameManager").GetComponent<GameManager>();
        var screen = $"{SceneManager.GetActiveScene().name} t={Time.time:0.00} music={manager.ThemeAudio.volume:0.00}"
            + (manager.ThemeAudio.isPlaying ? " playing" : " paused")
            + (manager.PauseMenu.gameObject.activeSelf ? " [pause menu]" : "")
            + (manager.EndMenu.gameObject.activeSelf ? " [end menu]" : "");
        var player = GameObject.Find("Player");
        // The menu scene has no Player, so its screen ends after the music and menu flags.
        if (player == null)
            return screen;
        var at = player.transform.position;
        screen += $" stress={manager.StressLevel.value:0.00} player=({at.x:0.00},{at.y:0.00})"
            + $" held={player.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite?.name ?? "nothing"} target={player.GetComponent<PlayerInteractionHandler>().PossibleInteractionObject ?? "none"}";
        // Child 0 of a tool desk is its hint, and child 0 of a worker is its popup, because those
        // are the first children made.
        foreach (var tool in GameObject.FindGameObjectsWithTag("Tool").Where(t => t.transform.GetChild(0).gameObject.activeSelf))
            screen += $" hint={tool.name}";
        foreach (var worker in GameObject.FindGameObjectsWithTag("Worker").Where(w => w.transform.GetChild(0).gameObject.activeSelf))
            screen += $" fault={worker.name}:{worker.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name}"
                + $"@{worker.GetComponent<WorkerProblemHandler>().ProblemTime.value:0.00}";
        return screen;
    }

    static void BuildOffice()
    {
        var player = Make("Player");
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Collider2D>();
        player.AddComponent<PlayerMovement2D>().PlayerSpeed = 3;
        // The sprites are listed in enum order, so a Solutions value used as an index picks the
        // sprite of the same name.
        player.AddComponent<PlayerInteractionHandler>().ItemSprites = Sprites<PlayerInteractionHandler.Solutions>();
        Make("Body", parent: player);
        Make("HeldPart", parent: player).AddComponent<SpriteRenderer>();
        // Three floors 2.5 units apart: elevators at x -3, tool desks on the ground floor, workers above.
        foreach (var (name, y) in new[] { ("GroundElevator", 0f), ("MiddleElevator", 2.5f), ("TopElevator", 5f) })
        {
            var elevator = Make(name, -3, y, "Elevator");
            elevator.GetComponent<InteractableHandler>().ElevatorAnimator = elevator.AddComponent<Animator>();
        }
        // The i-th part's desk sits on the ground floor at x = 2 + 3i, for example the second at
        // 5.
        foreach (var (name, x) in Enum.GetNames(typeof(PlayerInteractionHandler.Solutions)).Select((name, i) => (name, 2 + 3 * i)))
            Make(name + "Hint", parent: Make(name, x, 0, "Tool"), active: false);
        foreach (var (name, x, y) in new[] { ("Anna", 2f, 2.5f), ("Ben", 5f, 2.5f), ("Cleo", 3f, 5f) })
        {
            var worker = Make(name, x, y, "Worker");
            Make(name + "Popup", parent: worker, active: false).AddComponent<SpriteRenderer>();
            var problem = worker.AddComponent<WorkerProblemHandler>();
            problem.ErrorSprites = Sprites<WorkerProblemHandler.Problems>();
            // The timer slider is inactive, so Find can't reach it; the handler keeps this
            // reference instead.
            problem.ProblemTime = Make(name + "ProblemTime", parent: worker, active: false).AddComponent<Slider>();
            problem.SliderFill = Make(name + "SliderFill").AddComponent<Image>();
            problem.ProblemTimeMultiplier = 0.1f;
        }
        Make("ProblemHandler").AddComponent<OverallProblemHandler>();
        Manager(true);
    }

    static GameManager Manager(bool stressShown)
    {
        // LoadScene has cleared the old objects, so each scene gets a new manager. Its Awake runs
        // inside AddComponent before the fields below are set, and they are ready by the Start
        // call in the first frame.
        var manager = Make("GameManager").AddComponent<GameManager>();
        manager.StressLevel = Make("StressLevel", active: stressShown).AddComponent<Slider>();
        manager.SoundLevel = Make("SoundLevel").AddComponent<Slider>();
        manager.SoundLevel.value = 1;
        manager.ThemeAudio = Make("ThemeAudio").AddComponent<AudioSource>();
        // The theme is started at build time, so the first screen already reports playing.
        manager.ThemeAudio.Play();
        manager.PauseMenu = Make("PauseMenu", active: false).AddComponent<Canvas>();
        manager.EndMenu = Make("EndMenu", active: false).AddComponent<Canvas>();
        return manager;
    }

    // Tagged objects are triggers that the InteractableHandler serves.
    static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged", GameObject parent = null, bool active = true)
    {
        // The initializer runs after the constructor has added the object to GameObject.All, so an
        // inactive object is still part of the scene.
        var made = new GameObject(name) { tag = tag, activeSelf = active };
        made.transform.position = new Vector3(x, y, 0);
        if (parent != null)
            made.transform.SetParent(parent.transform);
        if (tag != "Untagged")
        {
            made.AddComponent<Collider2D>().isTrigger = true;
            made.AddComponent<InteractableHandler>();
        }
        return made;
    }

    // Blank placeholder sprites named after the enum that orders them.
    static System.Collections.Generic.List<Sprite> Sprites<T>() where T : Enum =>
        Enum.GetNames(typeof(T)).Select(name => new Sprite { name = name }).ToList();
}
