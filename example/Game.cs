// The host's part of Unity for this game: builds the scene in code and plays it from typed commands.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
	// what the Inspector held
	const float Sensitivity = 100f, MaxSpawnTime = 5f, MaxGameTime = 60f, BubbleLife = 1f;
	const int RequiredAmount = 2;

	/// <summary>
	/// Prefabs in Leaf, Bone, Eye, frog order, which Build relies on; they are made while no scene
	/// is building, so the stub keeps them out of the scene list: Find and FindObjectsOfType skip
	/// them, and a scene load doesn't destroy them.
	/// </summary>
	static GameObject[] ingredients;
	static GameObject bubble;
	/// <summary>
	/// Build sets these anew on every scene load, so after a reload they point at the new scene's
	/// objects; Status and the tests read them.
	/// </summary>
	public static Manager manager;
	public static CauldronManager cauldron;
	public static PlayerAction player;
	public static Transform playerCamera;

	/// <summary>
	/// Prints one status line per stdin line until input ends or the game calls Application.Quit.
	/// </summary>
	static void Main()
	{
		Load();
		for (string line; !Application.hasQuit && (line = System.Console.ReadLine()) != null;)
			System.Console.WriteLine(Run(line));
		if (Application.hasQuit) System.Console.WriteLine("quit");
	}

	// The prefabs, made outside the scene, then the scene, which loads at the end of a frame.
	public static void Load()
	{
		ingredients = new[] { "Leaf", "Bone", "Eye", "frog" }.Select(name =>
		{
			var g = new GameObject(name) { tag = "Ingredient" };
			g.AddComponent<Rigidbody>();
			g.AddComponent<SphereCollider>();
			g.AddComponent<IngrediantScript>();
			return g;
		}).ToArray();
		// BubbleScript.rb points at the prefab's own Rigidbody; Instantiate remaps fields that
		// refer to the original's components, so each clone gets its own body.
		bubble = new GameObject("Bubble");
		var bubbleScript = bubble.AddComponent<BubbleScript>();
		bubbleScript.rb = bubble.AddComponent<Rigidbody>();
		bubbleScript.MaxTimer = BubbleLife;
		// LoadScene only records the name. The frame below runs LoadPending, which calls Build
		// with building set and then Awake; Start runs on the next frame.
		SceneManager.builders["Cauldron"] = Build;
		SceneManager.LoadScene("Cauldron");
		// Without this frame, manager stays null and Status would throw before the first command.
		Engine.Frame();
	}

	/// <summary>
	/// A new transform sits at the origin unturned, so after SetParent the localPosition is the
	/// offset from the parent; BubbleSpawn, for example, ends up at (0, 0, 4) in world space.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0f, float z = 0f)
	{
		var g = new GameObject(name);
		g.transform.SetParent(parent?.transform);
		g.transform.localPosition = new Vector3(x, 0f, z);
		return g;
	}

	static void Build()
	{
		var body = new GameObject("Player") { tag = "Player" };
		body.AddComponent<Rigidbody>();
		body.AddComponent<SphereCollider>();
		player = body.AddComponent<PlayerAction>();
		body.AddComponent<PickUPScript>();
		// The camera is a child of the body, so its world rotation is the body's turn followed by
		// its own.
		var look = Make("Main Camera", body).AddComponent<CameraMovement>();
		look.gameObject.AddComponent<Camera>();
		look.body = body.transform;
		look.sensitivity = Sensitivity;
		playerCamera = look.transform;

		var follow = Make("Follow Camera", null, 0f, -6f).AddComponent<CameraFollow>();
		follow.camera = follow.gameObject.AddComponent<Camera>();
		follow.playerObject = body;
		follow.targetOffset = Vector3.up;

		var pot = Make("Cauldron", null, 0f, 4f);
		pot.AddComponent<SphereCollider>();
		cauldron = pot.AddComponent<CauldronManager>();
		cauldron.bubblesSource = pot.AddComponent<AudioSource>();
		cauldron.bubbleSpawn = Make("BubbleSpawn", pot);
		cauldron.bubble = bubble;
		cauldron.requiredAmount = RequiredAmount;

		var spawner = Make("SpawnManager").AddComponent<SpawnManager>();
		spawner.MaxSpawnTime = MaxSpawnTime;
		(spawner.leaf, spawner.bone, spawner.eye, spawner.frog) = (ingredients[0], ingredients[1], ingredients[2], ingredients[3]);
		// x = 2i - 3 puts the four points at x -3, -1, 1 and 3, all at z 2.
		var points = ingredients.Select((kind, i) => Make(kind.name + " Spawn", spawner.gameObject, 2f * i - 3f, 2f)).ToArray();
		(spawner.leafSpawnPoint, spawner.boneSpawnPoint, spawner.eyeSpawnPoint, spawner.frogSpawnPoint) = (points[0], points[1], points[2], points[3]);

		manager = Make("Manager").AddComponent<Manager>();
		manager.startingMenu = Make("Start Menu");
		manager.pauseMenu = Make("Pause Menu");
		manager.endMenu = Make("End Menu");
		manager.winMenu = Make("Win Menu");
		manager.timePanel = Make("Timer Panel");
		manager.timerSlider = Make("Timer", manager.timePanel).AddComponent<Slider>();
		// Restart and End Game each exist twice. GameObject.Find only matches live objects, so a
		// click reaches the first one whose menu is active.
		manager.finalFailText = Make("Fail Text", manager.endMenu).AddComponent<TMP_Text>();
		manager.finalTimeText = Make("Time Text", manager.winMenu).AddComponent<TMP_Text>();
		manager.startGameButton = Make("Start", manager.startingMenu).AddComponent<Button>();
		manager.restartButton = Make("Restart", manager.endMenu).AddComponent<Button>();
		manager.endGameButton = Make("End Game", manager.endMenu).AddComponent<Button>();
		manager.restartButtonWin = Make("Restart", manager.winMenu).AddComponent<Button>();
		manager.endGameButtonWin = Make("End Game", manager.winMenu).AddComponent<Button>();
		manager.maxGameTime = MaxGameTime;
		manager.CauldronManager = cauldron;
	}

	// Runs one command and answers with the status line.
	public static string Run(string line)
	{
		var w = line.Split(' ');
		float a = 0f, b = 0f;
		switch (w[0])
		{
			// Waits by whole frames: "wait 5" runs 5 / 0.02 = 250 frames, and zero or a negative
			// time runs none; it returns without the extra frame below.
			case "wait" when w.Length == 2 && float.TryParse(w[1], out a):
				for (var i = System.MathF.Round(a / Time.fixedDeltaTime); i > 0; i--) Engine.Frame();
				return Status();
			// Substring(6) keeps everything after "click ", so names with spaces such as End Game
			// work.
			case "click" when w.Length > 1 && GameObject.Find(line.Substring(6))?.GetComponent<Button>() is Button button:
				button.onClick.Invoke();
				break;
			// Keys and mouse moves last only one frame, because Frame clears them.
			case "key" when w.Length == 2 && System.Enum.TryParse(w[1], out KeyCode key):
				Input.keys.Add(key);
				break;
			case "mouse" when w.Length == 3 && float.TryParse(w[1], out a) && float.TryParse(w[2], out b):
				(Input.mouseX, Input.mouseY) = (a, b);
				break;
			// w[1] is the trigger and w[2] the object entering or leaving it; Contact does nothing
			// while timeScale is 0.
			case "enter" or "exit" when w.Length == 3 && GameObject.Find(w[1]) is GameObject t && GameObject.Find(w[2]) is GameObject o:
				Engine.Contact(t, o, w[0] == "enter");
				break;
			// A command whose guard fails also lands here, and no frame runs.
			default:
				return "can't do: " + line;
		}
		// One frame lets the scripts react before the status is read.
		Engine.Frame();
		return Status();
	}

	/// <summary>
	/// "holds" names the ingredient only while it is parented to the player. "looks" is the
	/// camera's forward, its rotation applied to +z. The counts come from live scene objects, so
	/// the prefabs don't count.
	/// </summary>
	public static string Status()
	{
		var m = manager;
		// Lists the active menus in this fixed order, judged by activeSelf only.
		var shown = new[] { m.startingMenu, m.pauseMenu, m.endMenu, m.winMenu, m.timePanel }.Where(g => g.activeSelf).Select(g => g.name);
		return $"shown: {string.Join(", ", shown)} | timer {m.timerSlider.value:F2}/{m.timerSlider.maxValue} | cursor {Cursor.lockState}"
			+ $" | holds {(player.ingredient != null && player.ingredient.transform.parent == player.transform ? player.ingredient.name : "nothing")} | leaf {cauldron.leafValue} bone {cauldron.boneValue} eye {cauldron.eyeValue} frog {cauldron.frogValue}"
			+ $" | end '{m.finalFailText.text}' win '{m.finalTimeText.text}' | looks {playerCamera.rotation * new Vector3(0f, 0f, 1f)}"
			+ $" | ingredients {GameObject.FindObjectsOfType<IngrediantScript>().Length} bubbles {GameObject.FindObjectsOfType<BubbleScript>().Length}";
	}
}
