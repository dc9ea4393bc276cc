/*
 * Builds each named scene in code as Engine.BuildScene's hook: it creates the objects, sets the
 * fields the game's components read, adds the button and event listeners that lead from one scene
 * to the next, and prints a note for names it doesn't know. Add makes a named object, under a
 * parent or at the root; Canvas, Button, Photos and Switcher build on it. Sequences chains the six
 * talks once, and _firstSequence keeps that chain across loads so every KwiggelTalking build gets
 * the same first sequence.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static TalkingSequence.KwiggelAnimations;

/// <summary>
/// Builds each scene's objects in code, events wired as the Inspector would; art is named blank
/// placeholders.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Static, so it outlives scene loads; null until the first KwiggelTalking build.
	/// </summary>
	static KwiggelSequence _firstSequence;

	public static void Build(string scene)
	{
		switch (scene)
		{
			case "EnteringNames":
				GameObject canvas = Canvas();

				for (int i = 1; i <= 4; i++)
				{
					Add<TMP_InputField>($"Name{i}", canvas);
				}

				Add<PlayersComponent>("PlayersComponent");
				Add<EnteringNamesController>("EnteringNamesController");
				Button register = Button("Register", canvas, null);
				// Listeners run in the order added, so the names are stored before the next
				// listener switches scenes; a click from the console lands between frames, where
				// the load happens at once.
				register.onClick.AddListener(register.gameObject.AddComponent<Register>().AddNamesToPlayers);
				register.onClick.AddListener(Switcher(register.gameObject, "KwiggelStart").SwitchScene);
				// Engine.Prefab takes the skip button out of the scene, so show and click never
				// see it; it only reaches AddDebugSkipButton through its Button field.
				GameObject skipButton = Engine.Prefab(new GameObject("SkipButton"));
				skipButton.AddComponent<Button>();
				skipButton.AddComponent<Image>();
				Add<AddDebugSkipButton>("AddDebugSkipButton").Button = skipButton;
				break;
			case "KwiggelStart":
				// canvas was declared in the first case and is reused, since all cases share the
				// switch's scope.
				canvas = Canvas();
				ActivatePanelScript panel = Add<ActivatePanelScript>("Panel", canvas);
				panel.gameObject.AddComponent<Animator>();
				KwiggelStartTalkScript talk = Add<TextMeshProUGUI>("KwiggelText", canvas).gameObject.AddComponent<KwiggelStartTalkScript>();
				talk.KwiggelsLines = new[] { "Psst, <RandomPlayer>! Over here.", "I am Kwiggel, and I need your help, <RandomPlayer>.", "Look at this panel, then we start." };
				talk.LineEvents = new[] { new UnityEvent() };
				talk.LineEvents[0].AddListener(() => panel.ActivatePanel(true));
				talk.textMessagesFinished.AddListener(Switcher(talk.gameObject, "KwiggelTalking").SwitchScene);
				Button("Next", canvas, talk.NextMessage);
				break;
			case "KwiggelTalking":
				canvas = Canvas();
				Add<KwiggelController>("Kwiggel", canvas).gameObject.AddComponent<Animator>();
				Add<TextMeshProUGUI>("TalkBox", canvas).gameObject.tag = "TalkBox";
				Button("Next", canvas, null).gameObject.AddComponent<NextButton>();
				// ??= builds the chain on the first KwiggelTalking load only; later loads reuse
				// it.
				Add<GameController>("GameController").InitialSequence = _firstSequence ??= Sequences();
				break;
			case "Hacking":
				canvas = Canvas();
				ProgressBar bar = Add<ProgressBar>("ProgressBar", canvas);
				bar.gameObject.AddComponent<SpriteRenderer>();
				// 27 blank sprites named progress 0 to progress 26.
				bar.Progressbars = Enumerable.Range(0, 27).Select(i => new Sprite { name = $"progress {i}" }).ToArray();
				AdvanceProgressBar advance = Add<AdvanceProgressBar>("AdvanceProgressBar");
				advance.ProgressBar = bar.gameObject;
				advance.Text = Add<TextMeshProUGUI>("HackText", canvas).gameObject;
				Button("Start", canvas, advance.StartHacking);
				GameObject klicker = Engine.Prefab(new GameObject("Klicker"));
				klicker.AddComponent<Text>().text = "klick";
				KlickerSpawner spawner = Add<KlickerSpawner>("KlickerSpawner", canvas);
				spawner.KlickerText = klicker;
				CallAfterDelayScript delayed = Add<CallAfterDelayScript>("CallAfterDelay");
				delayed.Delay = 2;
				// Delay 2 and this listener make up the delayed step; the trigger comes from
				// ProgressFinished below.
				delayed.ToCallAfterDelay.AddListener(Switcher(delayed.gameObject, "KwiggelTalking").SwitchScene);
				// When progress finishes, spawning stops first, then the delayed call starts, in
				// the order the listeners were added.
				advance.ProgressFinished.AddListener(spawner.StopSpawning);
				advance.ProgressFinished.AddListener(delayed.InvokeDelayedMethods);
				Add<Text>("Digits1", canvas).gameObject.AddComponent<ScrambleText>();
				Add<Text>("Digits2", canvas).gameObject.AddComponent<ScrambleText>();
				Add<RotateUIElement>("Spinner", canvas).RotationSpeed = 2;
				ProgressBarScript guiBar = Add<ProgressBarScript>("GuiProgressBar");
				guiBar.ProgressPart = new Texture2D(8, 8) { name = "progress part" };
				guiBar.Progress = 5;
				break;
			case "End":
				canvas = Canvas();
				Text tbc = Add<Text>("TBC", canvas);
				tbc.text = "TBC";
				// TBC starts fully transparent: alpha 0.
				tbc.color = new Color(1, 1, 1, 0);
				Image superscaler = Add<Image>("Superscaler", canvas);
				superscaler.sprite = new Sprite { name = "kwiggel" };
				superscaler.gameObject.AddComponent<superscaler20000>().TBC = tbc;
				break;
			case "Basics":
				Basics basics = Add<Basics>("Basics");
				// Add<Transform> returns the new object's own transform, so each cube is just an
				// empty object.
				basics.cubeA = Add<Transform>("CubeA");
				basics.cubeB = Add<Transform>("CubeB");
				basics.cubeB.position = new Vector3(2, 0, 0);
				break;
			case "Sequences":
				Add<Sequences>("Sequences").target = Add<Transform>("Cube");
				break;
			case "Benchmark03":
				Add<TMPro.Examples.Benchmark03>("Benchmark03").TheFont = new Font { name = "Arial" };
				break;
			case "TakePhoto":
				canvas = Canvas();
				RawImage photo = Add<RawImage>("Photo", canvas);
				PhoneCamera phoneCamera = photo.gameObject.AddComponent<PhoneCamera>();
				phoneCamera.image = photo;
				// PhoneCamera and PreserveImage both get the same RawImage.
				photo.gameObject.AddComponent<PreserveImage>()._rawImage = photo;
				photo.gameObject.AddComponent<TakeSnapshot>();
				Button("Flip", canvas, phoneCamera.FlipCamera);
				Button("Snap", canvas, phoneCamera.TakeScreenshot);
				Button("Retry", canvas, phoneCamera.ResetView);
				Button next = Button("Next", canvas, photo.GetComponent<PreserveImage>().createImageObject);
				// Next first runs createImageObject, then switches to Puzzle, in the order the
				// listeners were added.
				next.onClick.AddListener(Switcher(next.gameObject, "Puzzle").SwitchScene);
				break;
			case "Puzzle":
				Photos(Canvas(), 1);
				Add<ImageSplitController>("ImageSplitController");
				// A root object holding a switcher to KwiggelTalking; nothing here calls it.
				Switcher(new GameObject("Switcher"), "KwiggelTalking");
				break;
			case "Webcam":
				CameraController camera = Add<Renderer>("Screen").gameObject.AddComponent<CameraController>();
				canvas = Canvas();
				Button("Shot", canvas, camera.TakeScreenshot);
				Button("Live", canvas, camera.ResetCameraView);
				break;
			case "BestOf":
				Photos(Canvas(), 3);
				Add<BestOfSelector>("BestOfSelector");
				break;
			case "Compare":
				Photos(Canvas(), 3);
				Add<ShowComparingImages>("ShowComparingImages");
				break;
			case "RecordAdjectives":
			case "RecordNoun":
				canvas = Canvas();

				// RecordNoun gets one recorder, RecordAdjectives three, numbered from 1.
				for (int i = 1; i <= (scene == "RecordNoun" ? 1 : 3); i++)
				{
					RecordVoices recorder = Add<RecordVoices>($"Recorder{i}", canvas);
					recorder.RecordButton = Button($"Record{i}", canvas, null);
					// The record button's sprite and NotRecordingTexture are one Sprite object, so
					// the button starts showing the not-recording art; this relies on Button
					// having added an Image.
					recorder.RecordButton.GetComponent<Image>().sprite = recorder.NotRecordingTexture = new Sprite { name = "not recording" };
					recorder.RecordingTexture = new Sprite { name = "recording" };
					recorder.ReplayButton = Button($"Replay{i}", canvas, null);
				}

				if (scene == "RecordNoun")
				{
					Add<Noun>("Noun");
				}
				else
				{
					Add<Adjective>("Adjective");
				}

				Add<PreserveRecordedVoices>("PreserveRecordedVoices").NextStepButton = Button("Next", canvas, null);
				break;
			case "PlayVoices":
				Button("Play", Canvas(), Add<PlayVoicesRandomly>("PlayVoicesRandomly").PlaySounds);
				break;
			default:
				// Engine.LoadScene has already removed the old roots, so the scene is left empty
				// apart from kept objects.
				Console.WriteLine($"Scene {scene} is not built by the example; it loads empty.");
				break;
		}
	}

	/// <summary>
	/// The six talks, chained by FollowUp, each switching to its own scene.
	/// </summary>
	static KwiggelSequence Sequences()
	{
		(string scene, string first, TalkingSequence.KwiggelAnimations firstAnimation, string second, TalkingSequence.KwiggelAnimations secondAnimation)[] talks =
		{
			("Hacking", "Hi <Player1>, <Player2>, <Player3> and <Player4>!", Talking, "<RandomPlayer>, start the hack.", Typing),
			("TakePhoto", "Good work, <Player2>. Now I need a face.", Demand, "Smile, <RandomPlayer>!", Evil),
			("RecordAdjectives", "<Player3>, say three words about <Player4>.", Ask, "Loud and clear, <RandomPlayer>.", Arrogant),
			("RecordNoun", "Now one thing, <Player1>.", Ask, "Any noun will do, <RandomPlayer>.", Stretch),
			("PlayVoices", "Listen, <Player2> and <Player4>.", Talking, "That was you, <RandomPlayer>.", Evil),
			("End", "The system is mine, <Player3>.", Arrogant, "Time for a nap, <RandomPlayer>.", Sleeping)
		};
		KwiggelSequence next = null;

		// Built from the last talk back so each sequence can point at the one after it: the result
		// is ToHacking, whose FollowUp chain runs to ToEnd, whose FollowUp is null.
		foreach (var talk in talks.Reverse())
		{
			KwiggelSequence sequence = new KwiggelSequence { name = $"To{talk.scene}", SceneToSwitchTo = talk.scene, FollowUp = next };
			// Each talk holds two messages, each with its own empty MessageEvent.
			sequence.Sequences.Add(new TalkingSequence { Message = talk.first, Animation = talk.firstAnimation, MessageEvent = new UnityEvent() });
			sequence.Sequences.Add(new TalkingSequence { Message = talk.second, Animation = talk.secondAnimation, MessageEvent = new UnityEvent() });
			next = sequence;
		}

		return next;
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component, new()
	{
		GameObject gameObject = new GameObject(name);
		// worldPositionStays false keeps the local position at zero, so a new child sits on its
		// parent's position; a null parent makes it a root.
		gameObject.transform.SetParent(parent?.transform, false);
		return gameObject.AddComponent<T>();
	}

	/// <summary>
	/// Placeholder photos beside the kept ones.
	/// </summary>
	static void Photos(GameObject canvas, int count)
	{
		for (int i = 1; i <= count; i++)
		{
			Add<RawImage>($"Photo{i}", canvas).texture = new Texture2D(4, 4) { name = $"placeholder photo {i}" };
		}
	}

	static GameObject Canvas()
	{
		GameObject canvas = Add<Canvas>("Canvas").gameObject;
		// Centred on the screen: (960, 540) for a 1920x1080 screen.
		canvas.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f);
		return canvas;
	}

	static Button Button(string name, GameObject parent, UnityAction onClick)
	{
		Button button = Add<Button>(name, parent);
		// Every button gets an Image; the recorder setup reads it back.
		button.gameObject.AddComponent<Image>();

		// A null onClick leaves the button for its caller or a component to wire.
		if (onClick != null)
		{
			button.onClick.AddListener(onClick);
		}

		return button;
	}

	/// <summary>
	/// Adds the switcher to the given object and returns it, so the caller can add SwitchScene as a
	/// listener.
	/// </summary>
	static SwitchSceneScript Switcher(GameObject gameObject, string scene)
	{
		SwitchSceneScript switcher = gameObject.AddComponent<SwitchSceneScript>();
		switcher.SceneToSwitchTo = scene;
		return switcher;
	}
}
