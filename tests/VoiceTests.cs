/*
 * Tests the voice recording and playback scenes: recorders capture three-second clips, Next
 * unlocks once every recorder has a clip, and a marker component in the scene decides whether the
 * clips are kept as Adjective or Noun objects. Record fills a scene's recorders and then leaves
 * it, and Kept lists the kept objects of a marker type as name:clip pairs, which the playback test
 * reads back.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class VoiceTests : SceneTest
{
	static void Record(string scene, int recorders)
	{
		Program.Start(scene);
		Run("wait 0.02");
		// Waiting 3.1 s lets every three-second clip finish before Next is clicked.
		Run(Enumerable.Range(1, recorders).Select(i => $"click Record{i}").Append("wait 3.1").Append("click Next").ToArray());
	}

	static string[] Kept<T>() where T : Component
	{
		return Object.FindObjectsOfType<T>().Select(m => $"{m.name}:{m.GetComponent<AudioSource>().clip.name}").ToArray();
	}

	[Fact]
	public void RecordingEnablesNextOnlyWithEveryClipAndKeepsThemAsAdjectives()
	{
		Program.Start("RecordAdjectives");
		Run("wait 0.02", "click Next", "click Record1", "click Record2", "wait 0.02");
		Assert.Contains("Next is not interactable", Output);
		Assert.False(Named("Next").GetComponent<Button>().interactable);
		AudioClip clip = Named("Recorder1").GetComponent<AudioSource>().clip;
		// 44100 samples per second for 3 s gives 132300 samples.
		Assert.Equal((3 * 44100, 3f), (clip.samples, clip.length));
		Assert.Equal("recording", Named("Record1").GetComponent<Image>().sprite.name);

		// Record1 finishes 3 s after it started while Record3 is still recording, yet Next is
		// already interactable.
		Run("click Record3", "wait 2.98");
		Assert.True(Named("Next").GetComponent<Button>().interactable);
		Assert.Equal("not recording", Named("Record1").GetComponent<Image>().sprite.name);
		Assert.Equal("recording", Named("Record3").GetComponent<Image>().sprite.name);

		string[] clips = Enumerable.Range(1, 3).Select(i => Named($"Recorder{i}").GetComponent<AudioSource>().clip.name).ToArray();
		Run("click Replay2", "click Next");
		Assert.Contains($"Playing {clips[1]} on Recorder2", Output);
		Assert.Equal(clips.Select((c, i) => $"AudioClip-{i}:{c}"), Kept<Adjective>());
		Assert.NotNull(Find<GameController>());
	}

	[Fact]
	public void SceneMarkerDecidesHowClipsAreKept()
	{
		Record("RecordNoun", 1);
		Assert.Single(Kept<Noun>());
		Assert.Empty(Kept<Adjective>());

		Engine.Reset();
		Program.Start("RecordAdjectives");
		// Without the Adjective marker, Next logs an ArgumentNullException and the scene does not
		// change.
		Object.Destroy(Find<Adjective>().gameObject);
		Run("wait 0.02", "click Record1", "click Record2", "click Record3", "wait 3.1", "click Next");
		Assert.Contains("ArgumentNullException", Output);
		Assert.Null(Find<GameController>());
	}

	[Fact]
	public void PlaybackPlaysEachAdjectiveOnceThenTheNounEachAfterTheLast()
	{
		Record("RecordAdjectives", 3);
		Record("RecordNoun", 1);
		string[] adjectives = Kept<Adjective>().Select(k => k.Split(':')[1]).ToArray();
		string noun = Kept<Noun>().Single().Split(':')[1];
		Run("load PlayVoices", "wait 0.02", "click Play", "wait 2.9");

		// Keeps the second and third words of each playback line that does not name a recorder,
		// which leaves out replays from the recording scenes.
		string[] Played() => Output.Split('\n').Where(l => l.StartsWith("Playing") && !l.Contains("Recorder")).Select(l => l.Split(' ')[1] + " " + l.Split(' ')[2]).ToArray();
		Assert.Single(Played());

		// A second clip starts between 2.9 s and 3.1 s, so clips play about three seconds apart.
		Run("wait 0.2");
		Assert.Equal(2, Played().Length);

		Run("wait 6");
		// The adjectives play in no fixed order, so both sides are sorted before comparing.
		Assert.Equal(adjectives.OrderBy(a => a), Played().Take(3).OrderBy(a => a));
		Assert.Equal(noun, Played()[3]);
		Assert.Null(Find<GameController>());

		// The next scene loads about three seconds after the noun starts.
		Run("wait 3");
		Assert.NotNull(Find<GameController>());
	}
}
