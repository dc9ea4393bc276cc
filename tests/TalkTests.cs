/*
 * Holds the SceneTest base that every test class derives from, and the tests for name entry and
 * Kwiggel's talk scenes. Each test starts with a reset engine and captures console output into its
 * own writer. Dispose restores the console, the debug flag and the platform, so tests that change
 * them do not affect later ones. Parallel runs are disabled for the assembly because all tests
 * share the static engine, Program and Console.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts every test from an empty engine and drives the example's scenes with its commands.
/// </summary>
public abstract class SceneTest : IDisposable
{
	readonly StringWriter _output = new StringWriter();
	/// <summary>
	/// Saved so that Dispose can put the real console back.
	/// </summary>
	readonly TextWriter _console = Console.Out;

	protected SceneTest()
	{
		Engine.Reset();
		Console.SetOut(_output);
	}

	public void Dispose()
	{
		Console.SetOut(_console);
		Debug.isDebugBuild = true;
		Application.platform = RuntimePlatform.LinuxPlayer;
	}

	protected string Output => _output.ToString();

	protected static void Run(params string[] lines)
	{
		foreach (string line in lines)
		{
			Program.Run(line);
		}
	}

	/// <summary>
	/// Single throws if no object, or more than one object, has the name.
	/// </summary>
	protected static GameObject Named(string name) => Engine.Objects.Single(o => o.name == name);

	protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

	protected static void EnterNames(params string[] names)
	{
		Program.Start("EnteringNames");
		// Fields are numbered from 1, so four names fill Name1 to Name4 before Register is
		// clicked.
		Run(names.Select((name, i) => $"type Name{i + 1} {name}").Append("click Register").ToArray());
	}
}

public class TalkTests : SceneTest
{
	[Fact]
	public void RegisterKeepsTheNamesInFieldOrderWithEmptyOnes()
	{
		Program.Start("EnteringNames");
		// Name3 is left blank but still keeps its slot as an empty string.
		Run("type Name1 Ann", "type Name2 Bo", "type Name4 Di", "click Register");

		Assert.Equal(new[] { "Ann", "Bo", "", "Di" }, Find<PlayersComponent>().Players);
		Assert.NotNull(Find<KwiggelStartTalkScript>());
	}

	[Fact]
	public void OpeningTalkTypesLinesWithAPlayerAndMovesOnToTalking()
	{
		EnterNames("Ann", "Bo", "Cy", "Di");
		TextMeshProUGUI text = Find<KwiggelStartTalkScript>().GetComponent<TextMeshProUGUI>();
		Run("wait 0.2");
		// After 0.2 s only 4 to 6 characters are visible, so the line types out over time.
		Assert.InRange(text.maxVisibleCharacters, 4, 6);
		// The second word, with its "!" removed, must be one of the players.
		Assert.Contains(text.text.Split(' ')[1].TrimEnd('!'), new[] { "Ann", "Bo", "Cy", "Di" });

		Run("click Next", "wait 0.22");
		Assert.StartsWith("I am Kwiggel", text.text);
		Assert.InRange(text.maxVisibleCharacters, 4, 6);

		Run("click Next", "wait 3", "click Next");
		Assert.NotNull(Find<GameController>());
	}

	[Fact]
	public void PanelOpensAsTheFirstLineIsDismissed()
	{
		Program.Start("KwiggelStart");
		Run("wait 0.1");
		Animator animator = Named("Panel").GetComponent<Animator>();
		// The parameter does not exist until it is first set.
		Assert.False(animator.Parameters.ContainsKey("ActivatePanel"));

		Run("click Next");
		Assert.Equal(true, animator.Parameters["ActivatePanel"]);
	}

	[Fact]
	public void TalkingFillsThePlayersAnimatesAndLoadsTheSequenceScene()
	{
		EnterNames("Ann", "Bo", "Cy", "Di");
		Run("load KwiggelTalking", "wait 2");
		TMP_Text talkBox = Named("TalkBox").GetComponent<TMP_Text>();
		Animator kwiggel = Named("Kwiggel").GetComponent<Animator>();
		Assert.Equal("Hi Ann, Bo, Cy and Di!", talkBox.text);
		Assert.Equal((int)TalkingSequence.KwiggelAnimations.Talking, kwiggel.Parameters["KwiggelState"]);
		int fired = 0;
		// Counts how often the first sequence step's event fires.
		Find<GameController>().InitialSequence[0].MessageEvent.AddListener(() => fired++);

		Run("click Next", "wait 2");
		Assert.Equal(1, fired);
		Assert.Equal((int)TalkingSequence.KwiggelAnimations.Typing, kwiggel.Parameters["KwiggelState"]);
		Assert.Equal(3, kwiggel.Parameters["switch"]);

		Run("click Next");
		Assert.Null(Find<GameController>());
		// Leaving for hacking sets the target to 100/26, and the surviving TextSceneToLoad names
		// ToTakePhoto.
		Assert.Equal(100f / 26, Find<HackingProcess>().NextHackingProgress, 4);
		Assert.Equal("ToTakePhoto", Find<TextSceneToLoad>().NextSequence.name);

		Run("load KwiggelTalking", "wait 2");
		// The return visit greets the second player and removes the TextSceneToLoad.
		Assert.StartsWith("Good work, Bo.", Named("TalkBox").GetComponent<TMP_Text>().text);
		Assert.Null(Find<TextSceneToLoad>());
	}

	[Fact]
	public void DebugSkipButtonSitsAtTheCanvasCentreAndSkipsToTalking()
	{
		Program.Start("EnteringNames");
		Run("wait 0.02");
		Assert.Equal(new Vector3(960, 540), Named("SkipButton(Clone)").transform.position);

		Run("click SkipButton(Clone)");
		Assert.NotNull(Find<GameController>());
	}

	[Fact]
	public void ReleaseBuildHasNoSkipButton()
	{
		Debug.isDebugBuild = false;
		Program.Start("EnteringNames");
		Run("wait 0.02");

		// With isDebugBuild false, Register is the only button.
		Assert.DoesNotContain(Engine.Objects, o => o.GetComponent<Button>() != null && o.name != "Register");
	}
}
