/*
 * Drives the game only through Game.Run command strings and checks the returned status line or the
 * scene's objects. A fresh scene is loaded before each test, and helpers chain commands and return
 * the last status. Times in the expected strings are frame counts times 0.02 s: click Start costs
 * one frame, and every other non-wait command costs another.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: one class, so that xunit runs the tests one by one.
public class GameTests
{
	/// <summary>
	/// Drops one clone of each kind into the cauldron, one frame each; the clones must already have
	/// spawned, since each is found by its (Clone) name.
	/// </summary>
	static readonly string[] Brew = { "enter Cauldron Leaf(Clone)", "enter Cauldron Bone(Clone)", "enter Cauldron Eye(Clone)", "enter Cauldron frog(Clone)" };

	/// <summary>
	/// xunit builds a new instance per test, so each test starts from a freshly loaded scene.
	/// </summary>
	public GameTests() => Game.Load();

	/// <summary>
	/// Returns only the last command's status.
	/// </summary>
	static string Play(params string[] lines) => lines.Aggregate("", (_, line) => Game.Run(line));
	/// <summary>
	/// 1 + 4 + 250 + 4 = 259 frames, which is the 5.18 s the win test expects; the wait is one
	/// MaxSpawnTime between the two brews.
	/// </summary>
	static string Win() => Play(new[] { "click Start" }.Concat(Brew).Append("wait 5").Concat(Brew).ToArray());
	/// <summary>
	/// 1 + 3050 frames runs past the 60 s limit; the status shows 60.00 because the slider clamps
	/// at its maximum.
	/// </summary>
	static string TimeUp() => Play("click Start", "wait 61");
	static Transform At(string name) => GameObject.Find(name).transform;

	[Fact]
	public void StartMenuStartsTheGame()
	{
		Assert.StartsWith("shown: Start Menu | timer 0.00/60 |", Game.Status());
		Assert.Equal(0f, Time.timeScale);
		Assert.StartsWith("shown: Timer Panel | timer 0.02/60 | cursor Locked", Play("click Start"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TimerGrowsOnlyWhileTimeRuns()
	{
		Assert.Contains("timer 0.00/60", Play("wait 2"));
		// One frame for the click plus 100 frames for two seconds gives 2.02.
		Assert.Contains("timer 2.02/60", Play("click Start", "wait 2"));
		Assert.Equal(2.02f, Game.manager.gameTime, 3);
	}

	[Fact]
	public void PauseAndResume()
	{
		// The click and the P key take a frame each (0.04); the second of waiting adds nothing
		// while paused.
		Assert.StartsWith("shown: Pause Menu, Timer Panel | timer 0.04/60 | cursor None", Play("click Start", "key P", "wait 1"));
		Assert.Equal(0f, Time.timeScale);
		Assert.StartsWith("shown: Timer Panel | timer 0.04/60 | cursor Locked", Play("key P"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void ResetAndRestartLoadAFreshGame()
	{
		var fresh = "shown: Start Menu | timer 0.00/60 | cursor None | holds nothing | leaf 0 bone 0 eye 0 frog 0 | end '' win ''";
		var first = Game.manager;
		Assert.StartsWith(fresh, Play("click Start", "wait 1", "key R"));
		Assert.NotSame(first, Game.manager);
		TimeUp();
		Assert.StartsWith(fresh, Play("click Restart"));
		Win();
		Assert.StartsWith(fresh, Play("click Restart"));
	}

	[Fact]
	public void EndGameButtonsQuit()
	{
		// hasQuit is static, so it is cleared before each check.
		Application.hasQuit = false;
		TimeUp();
		Play("click End Game");
		Assert.True(Application.hasQuit);
		Application.hasQuit = false;
		Game.Load();
		Win();
		Play("click End Game");
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void MouseTurnsBodyAndTiltsCameraUpTo50Degrees()
	{
		// The expected vector is a 20° turn toward +x (sin 20° ≈ 0.34) and a 50° tilt down (sin
		// 50° ≈ 0.77), with cos 50° scaling the other two parts.
		Assert.Contains("looks (0.22, -0.77, 0.60)", Play("click Start", "mouse 10 -100"));
		Assert.Equal("(0.34, 0.00, 0.94)", (At("Player").rotation * new Vector3(0f, 0f, 1f)).ToString());
	}

	[Fact]
	public void FollowCameraLooksAtThePlayer()
	{
		Play("click Start");
		// From (0, 0, -6) toward the player's origin plus Vector3.up, the direction is (0, 1, 6) /
		// √37 ≈ (0, 0.16, 0.99).
		Assert.Equal("(0.00, 0.16, 0.99)", (At("Follow Camera").rotation * new Vector3(0f, 0f, 1f)).ToString());
	}

	[Fact]
	public void IngredientsSpawnAtTheirPointsEveryMaxSpawnTime()
	{
		Assert.Contains("ingredients 4 ", Play("wait 10"));
		foreach (var kind in new[] { "Leaf", "Bone", "Eye", "frog" })
			Assert.Equal(At(kind + " Spawn").position, At(kind + "(Clone)").position);
		Assert.Contains("ingredients 8 ", Play("click Start", "wait 5"));
	}

	[Fact]
	public void EPicksUpTheIngredientInReach()
	{
		Play("click Start", "enter Player Leaf(Clone)", "key E", "wait 4");
		var leaf = At("Leaf(Clone)");
		Assert.Same(At("Player"), leaf.parent);
		Assert.True(leaf.gameObject.GetComponent<Rigidbody>().isKinematic);
		Assert.Equal(new Vector3(0f, .5f, .7f), leaf.localPosition);
	}

	[Fact]
	public void EDropsTheHeldIngredient()
	{
		Assert.Contains("holds nothing", Play("click Start", "enter Player Leaf(Clone)", "key E", "wait 4", "key E"));
		var leaf = At("Leaf(Clone)");
		Assert.Null(leaf.parent);
		Assert.False(leaf.gameObject.GetComponent<Rigidbody>().isKinematic);
	}

	[Fact]
	public void CauldronCountsWhatIsDroppedInAndDestroysIt()
	{
		Assert.Contains("holds nothing | leaf 0 bone 1 eye 0 frog 0 | end '' win '' | looks (0.00, 0.00, 1.00) | ingredients 3 bubbles 1", Play("click Start", "enter Player Bone(Clone)", "enter Cauldron Bone(Clone)", "key E"));
		Assert.False(Game.player.hasItem);
		Assert.True(Game.cauldron.bubblesSource.isPlaying);
		Assert.True(Vector3.Distance(At("BubbleSpawn").position, At("Bubble(Clone)").position) < 1.1f); // risen two frames
		Assert.Contains("holds Leaf(Clone) | leaf 0 bone 1 ", Play("enter Player Leaf(Clone)", "key E", "enter Cauldron Leaf(Clone)"));
	}

	[Fact]
	public void BubblesRiseSpinAndPop()
	{
		Play("click Start", Brew[0]);
		var bubble = At("Bubble(Clone)");
		var (position, rotation) = (bubble.position, bubble.rotation);
		Play("wait 0.5");
		// Half a second is 25 frames, over which the bubble has risen 1 unit.
		Assert.Equal((position + new Vector3(0f, 1f, 0f)).ToString(), bubble.position.ToString());
		Assert.NotEqual(rotation, bubble.rotation);
		// One second in all is BubbleLife, after which the bubble is gone.
		Assert.Contains("bubbles 0", Play("wait 0.5"));
	}

	[Fact]
	public void ExactlyTheRequiredAmountWins()
	{
		Assert.StartsWith("shown: Win Menu | timer 5.18/60 | cursor None", Win());
		Assert.Equal("Completion Time - 5.18s", Game.manager.finalTimeText.text);
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void TooManyOrTimeUpLoses()
	{
		Assert.StartsWith("shown: End Menu | timer 60.00/60 | cursor None", TimeUp());
		Assert.Contains("end ''", Game.Status());
		Game.Load();
		// Each Brew[0] adds a leaf, and the third passes the RequiredAmount of 2.
		Assert.Contains("end 'Too many ingredients ;('", Play("click Start", Brew[0], "wait 5", Brew[0], "wait 5", Brew[0]));
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
	}
}
