/*
 * Drives the hacking scene and several example scenes through the shared test harness, checking
 * progress-bar stepping and sprites, rising klicker labels, digit scrambling, a spinner, a delayed
 * call, the ending fade, tweened cubes and spawned benchmark labels. Most hacking tests call
 * StartHacking to plant a HackingProcess with a chosen current and target progress before the
 * Hacking scene starts. They then advance scene time with wait commands and read component state.
 */
using System.Linq;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HackingTests : SceneTest
{
	/// <summary>
	/// The digit test counts a frame as revealed when the text equals this string, and as scrambled
	/// when the text is another all-digit string of the same 29 characters.
	/// </summary>
	const string Binary = "01010110101100101010101010101";

	static void StartHacking(float current, float next)
	{
		// DontDestroyOnLoad keeps the process alive across Program.Start, so the Hacking scene can
		// read the values set here.
		HackingProcess process = new GameObject("HackingProgress").AddComponent<HackingProcess>();
		Object.DontDestroyOnLoad(process);
		process.CurrentHackingProgress = current;
		process.NextHackingProgress = next;
		Program.Start("Hacking");
	}

	[Fact]
	public void HackingRaisesTheBarStepByStepToTheTargetThenTalkingGoesOn()
	{
		Program.Start("KwiggelTalking");
		Run("wait 0.1", "click Next", "click Next", "wait 0.02");
		ProgressBar bar = Find<ProgressBar>();
		Assert.Equal(0, bar.Progress);
		Assert.Equal("progress 0", bar.GetComponent<SpriteRenderer>().sprite.name);

		// After Start the bar moves from 0 to 1, and the text shows the same percentage.
		Run("click Start", "wait 0.02");
		Assert.Equal(1, bar.Progress);
		Assert.Equal("hacke System... (1%)", Named("HackText").GetComponent<TMP_Text>().text);

		// At 29.92 s after Start the bar is still 1, and by 30.12 s it is 2, so one step takes
		// about thirty seconds.
		Run("wait 29.9");
		Assert.Equal(1, bar.Progress);

		Run("wait 0.2");
		Assert.Equal(2, bar.Progress);

		// About 120 s after Start the bar has stopped at 4, which is the target 100/26 ≈ 3.85
		// rounded, and the current progress has taken the target value.
		Run("wait 90");
		Assert.Equal(4, bar.Progress);
		Assert.Equal(100f / 26, Find<HackingProcess>().CurrentHackingProgress, 4);

		// Two seconds after the bar finishes, the talk scene is showing its next line.
		Run("wait 2");
		Assert.StartsWith("Good work", Named("TalkBox").GetComponent<TMP_Text>().text);
	}

	[Fact]
	public void BarStartsAndEndsAtRoundedProgressAndShowsTheLastSpriteAtHundred()
	{
		// 2.5 and 6.5 land on their even neighbours 2 and 6, so halves are not rounded up, while
		// 3.85 in the first test still ends at 4.
		StartHacking(2.5f, 6.5f);
		Run("wait 0.02");
		ProgressBar bar = Find<ProgressBar>();
		Assert.Equal(2, bar.Progress);
		Assert.Equal(6, Find<AdvanceProgressBar>().MaximumProgress);

		// Forcing 100 selects the sprite "progress 26".
		bar.Progress = 100;
		Run("wait 0.02");
		Assert.Equal("progress 26", bar.GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void KlickersRiseFadeInAndAreGoneAfterSpawningStops()
	{
		StartHacking(0, 4);
		Run("wait 0.1");
		Transform spawner = Named("KlickerSpawner").transform;
		Transform first = spawner.GetChild(0);
		// After 0.1 s the first label is only partly faded in.
		Assert.InRange(first.GetComponent<Text>().color.a, 0.1f, 0.9f);

		Run("wait 1");
		Assert.InRange(first.localPosition.y, 100, 250);
		Assert.Equal(1, first.GetComponent<Text>().color.a, 2);
		Assert.True(spawner.childCount > 1);

		// After StopSpawning, every existing label is removed within three seconds.
		Find<KlickerSpawner>().StopSpawning();
		Run("wait 3");
		Assert.Equal(0, spawner.childCount);
	}

	[Fact]
	public void DigitsScrambleIntoTheBinaryStringAgainAndAgain()
	{
		StartHacking(0, 4);
		Text digits = Named("Digits1").GetComponent<Text>();
		bool scrambled = false;
		int revealed = 0;

		// 750 frames of 0.02 s cover 15 s of scene time.
		for (int frame = 0; frame < 750; frame++)
		{
			string before = digits.text;
			Run("wait 0.02");
			scrambled |= digits.text.Length == 29 && digits.text != Binary && digits.text.All(char.IsDigit);
			// Only changes into the binary string are counted, so a text that stays revealed for
			// several frames counts once; at least two means the cycle repeated.
			revealed += digits.text == Binary && before != Binary ? 1 : 0;
		}

		Assert.True(scrambled);
		Assert.True(revealed >= 2);
	}

	[Fact]
	public void SpinnerTurnsThirtyDegreesASecondPerSpeed()
	{
		StartHacking(0, 4);
		Run("wait 1");

		// After one second the z angle is 60, matched to one decimal place.
		Assert.Equal(60, Named("Spinner").transform.localEulerAngles.z, 1);
	}

	[Fact]
	public void GuiBarDrawsItsTextureProgressTimesAFrame()
	{
		StartHacking(0, 4);
		Run("wait 0.02");

		Assert.Equal(5, GUI.Draws);
	}

	[Fact]
	public void DelayedCallFiresDelaySecondsAfterStartNotBefore()
	{
		StartHacking(0, 4);
		// Nothing has loaded at 1.9 s, and the GameController scene exists by 2.1 s.
		Find<CallAfterDelayScript>().InvokeOnStart = true;
		Run("wait 1.9");
		Assert.Null(Find<GameController>());

		Run("wait 0.2");
		Assert.NotNull(Find<GameController>());
	}

	[Fact]
	public void EndingGrowsFadesOutThenTbcFadesInAfterItsDelay()
	{
		Program.Start("End");
		Run("wait 2");
		Transform scaler = Named("Superscaler").transform;
		Text tbc = Named("TBC").GetComponent<Text>();
		// At 2 s the scaler is still growing and opaque; by 4.1 s it has reached scale 5 and is
		// fully transparent.
		Assert.InRange(scaler.localScale.x, 2, 4.9f);
		Assert.Equal(1, scaler.GetComponent<Image>().color.a);

		Run("wait 2.1");
		Assert.Equal(5, scaler.localScale.x, 3);
		Assert.Equal(0, scaler.GetComponent<Image>().color.a, 3);

		// TBC is still invisible at 4.9 s and opaque by 5.3 s.
		Run("wait 0.8");
		Assert.Equal(0, tbc.color.a);

		Run("wait 0.4");
		Assert.Equal(1, tbc.color.a, 3);
	}

	[Fact]
	public void BasicsCubesMoveRelativeAndComeBackForever()
	{
		Program.Start("Basics");
		Run("wait 1.02");
		Assert.Equal(new Vector3(-2, 2), Named("CubeA").transform.position);
		Assert.Equal(new Vector3(0, 2), Named("CubeB").transform.position);

		Run("wait 3");
		Assert.Equal(2, Named("CubeB").transform.position.x, 2);
		Assert.Equal(0, Named("CubeB").transform.position.y, 2);
	}

	[Fact]
	public void SequenceMovesTurnsAndScalesThenYoyosBackToItsStart()
	{
		Program.Start("Sequences");
		Transform cube = Named("Cube").transform;
		Run("wait 1.02");
		Assert.Equal(2, cube.position.y, 3);
		Assert.Equal(135, cube.localEulerAngles.y, 3);
		Assert.Equal(3, cube.position.x, 3);

		Run("wait 1");
		Assert.Equal(0.2f, cube.localScale.y, 3);
		Assert.Equal(4, cube.position.x, 3);

		// After 8.12 s the yoyo has brought the cube back to the origin at its original scale.
		Run("wait 6.1");
		Assert.Equal(new Vector3(0, 0), cube.position);
		Assert.Equal(1, cube.localScale.y);
	}

	[Fact]
	public void BenchmarkSpawnsYellowTextMeshProLabels()
	{
		Program.Start("Benchmark03");
		Run("wait 0.02");
		TextMeshPro[] labels = Object.FindObjectsOfType<TextMeshPro>();

		Assert.Equal(12, labels.Length);
		// Twelve labels appear within one frame, each showing "@" in pure yellow.
		Assert.All(labels, l => Assert.Equal(("@", new Color(1, 1, 0)), (l.text, l.color)));
	}

	[Fact]
	public void BenchmarkSpawnsTextMeshesWithTheFontOtherwise()
	{
		Program.Start("Benchmark03");
		// SpawnType is changed before the first frame runs, so the spawner uses TextMesh, and
		// every label shares the font's material.
		Find<Benchmark03>().SpawnType = 1;
		Run("wait 0.02");
		TextMesh[] labels = Object.FindObjectsOfType<TextMesh>();

		Assert.Equal(12, labels.Length);
		Assert.Empty(Object.FindObjectsOfType<TextMeshPro>());
		Assert.All(labels, l => Assert.Same(Find<Benchmark03>().TheFont.material, l.GetComponent<Renderer>().sharedMaterial));
	}
}
