/*
 * Builds a starting scene, then reads console lines until input ends and turns each into a button
 * click, text typed into an input field, a drag, a run of fixed-length frames, a scene load or a
 * printout. Start must run first: it sets Engine.BuildScene, without which a load only removes the
 * old objects. Walk lists objects in hierarchy order for Drag, which hits the topmost draggable
 * rect, and for Show, which prints each object with its components.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the engine's part: loads a scene, then turns typed commands into clicks, typing, drags and
/// frames, one command a line, until the input ends.
/// </summary>
public static class Program
{
	public const float FrameTime = 0.02f;

	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : "EnteringNames");
		string line;

		while ((line = Console.ReadLine()) != null)
		{
			Run(line);
		}
	}

	public static void Start(string scene)
	{
		Engine.BuildScene = Scenes.Build;
		Engine.LoadScene(scene);
	}

	public static void Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Every argument becomes a number, NaN where it doesn't parse, so counts stay right: "drag
		// 10 20 a 40" gives four numbers, one NaN, and is rejected.
		float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
		GameObject target = words.Length > 1 ? Engine.Objects.FirstOrDefault(o => o.name == words[1]) : null;

		// The lines above already cope with an empty line: Skip gives no numbers and target stays
		// null.
		if (words.Length == 0)
		{
			return;
		}

		// The pattern also requires a Button, so clicking an object without one falls through to
		// the error branch below.
		if (words[0] == "click" && target?.GetComponent<Button>() is Button button)
		{
			if (button.interactable)
			{
				button.onClick.Invoke();
			}
			else
			{
				Console.WriteLine($"{target.name} is not interactable");
			}
		}
		else if (words[0] == "type" && target?.GetComponent<TMP_InputField>() is TMP_InputField field)
		{
			// Text is every word after the name joined by single spaces, so repeated spaces
			// collapse and "type Name1" clears the field.
			field.text = string.Join(' ', words.Skip(2));
		}
		else if (words[0] == "drag" && numbers.Length == 4 && !numbers.Any(float.IsNaN))
		{
			Drag(new Vector2(numbers[0], numbers[1]), new Vector2(numbers[2], numbers[3]));
		}
		else if (words[0] == "wait" && numbers.Length == 1 && numbers[0] >= 0)
		{
			// Frames are seconds over FrameTime rounded half to even: wait 1 runs 50 frames, wait
			// 0.01 rounds 0.5 down to none.
			for (int i = Mathf.RoundToInt(numbers[0] / FrameTime); i > 0; i--)
			{
				Engine.Frame(FrameTime);
			}
		}
		else if (words[0] == "load" && words.Length == 2)
		{
			Engine.LoadScene(words[1]);
		}
		else if (words[0] == "show")
		{
			Show();
		}
		else if ((words[0] == "click" || words[0] == "type") && words.Length > 1)
		{
			Console.WriteLine(target == null ? $"No object named {words[1]}" : $"{words[1]} can't be used with {words[0]}");
		}
		else
		{
			Console.WriteLine($"Unknown command: {line} (click NAME, type NAME TEXT, drag X1 Y1 X2 Y2, wait SECONDS, load SCENE, show)");
		}
	}

	/// <summary>
	/// Every object in hierarchy order, with its depth; later ones are drawn on top.
	/// </summary>
	static IEnumerable<(GameObject gameObject, int depth)> Walk(Transform transform = null, int depth = 0)
	{
		IEnumerable<Transform> children = transform == null
			? Engine.Objects.Where(o => o.transform.parent == null).Select(o => o.transform)
			: Enumerable.Range(0, transform.childCount).Select(transform.GetChild);

		// Each child comes before its own children, so a later entry is deeper or a later sibling;
		// ToList snapshots the children before recursing.
		return children.ToList().SelectMany(child => Walk(child, depth + 1).Prepend((child.gameObject, depth)));
	}

	static void Drag(Vector2 from, Vector2 to)
	{
		// LastOrDefault picks the topmost hit, and a rect counts as centred on its position: at
		// (960, 540) with size (200, 100), a drag from (1050, 580) hits since 90 ≤ 100 and 40 ≤
		// 50.
		GameObject dragged = Walk().Select(w => w.gameObject).LastOrDefault(o =>
		{
			RectTransform rect = (RectTransform)o.transform;
			Vector3 position = rect.position;
			return o.GetComponent<IBeginDragHandler>() != null && Math.Abs(from.x - position.x) <= rect.sizeDelta.x / 2 && Math.Abs(from.y - position.y) <= rect.sizeDelta.y / 2;
		});

		if (dragged == null)
		{
			Console.WriteLine($"Nothing to drag at {from}");
			return;
		}

		// Drag and end both get the end point; an object without IDragHandler or IEndDragHandler
		// gets a null handler, so that call throws and Invoke reports it.
		Invoke<IBeginDragHandler>(dragged, h => h.OnBeginDrag(new PointerEventData { position = from }));
		Invoke<IDragHandler>(dragged, h => h.OnDrag(new PointerEventData { position = to }));
		Invoke<IEndDragHandler>(dragged, h => h.OnEndDrag(new PointerEventData { position = to }));
	}

	static void Invoke<T>(GameObject gameObject, Action<T> call)
	{
		try
		{
			call(gameObject.GetComponent<T>());
		}
		catch (Exception exception)
		{
			Engine.Report(exception);
		}
	}

	static void Show()
	{
		foreach ((GameObject gameObject, int depth) in Walk())
		{
			RectTransform rect = (RectTransform)gameObject.transform;
			string indent = new string(' ', depth * 2);
			Console.WriteLine($"{indent}{gameObject.name} at {rect.position} anchored {rect.anchoredPosition} size {rect.sizeDelta} rotation {rect.localEulerAngles} scale {rect.localScale}");

			foreach (Component component in gameObject.GetComponents<Component>())
			{
				string shown = Describe(component);

				if (shown != null)
				{
					Console.WriteLine($"{indent}  {component.GetType().Name}: {shown}");
				}
			}
		}
	}

	static string Describe(Component component)
	{
		switch (component)
		{
			case TMP_Text text:
				// Only the first maxVisibleCharacters are printed, the part a reveal has shown.
				return $"\"{text.text.Substring(0, Math.Min(text.text.Length, text.maxVisibleCharacters))}\" color {text.color}";
			case Text text:
				return $"\"{text.text}\" color {text.color}";
			case Image image:
				return $"sprite {Format(image.sprite)} alpha {image.color.a:0.##}";
			case RawImage image:
				return $"texture {Format(image.texture)} uvRect {image.uvRect} alpha {image.color.a:0.##}";
			case Button button:
				return button.interactable ? "interactable" : "not interactable";
			case TMP_InputField field:
				return $"\"{field.text}\"";
			case SpriteRenderer renderer:
				return $"sprite {Format(renderer.sprite)}";
			case Renderer renderer:
				return $"texture {Format(renderer.material.mainTexture)}";
			case TextMesh mesh:
				return $"\"{mesh.text}\" font {Format(mesh.font)} color {mesh.color}";
			case Animator animator:
				return string.Join(", ", animator.Parameters.Select(p => $"{p.Key}={p.Value}"));
			case AudioSource source:
				return $"clip {Format(source.clip)}";
			case MonoBehaviour behaviour when behaviour.GetType().Assembly == typeof(GameController).Assembly:
				// For the game's own behaviours: each public field declared in the game's
				// assembly, with UnityEvent fields left out.
				return string.Join(", ", behaviour.GetType().GetFields().Where(f => f.DeclaringType.Assembly == typeof(GameController).Assembly && f.FieldType != typeof(UnityEngine.Events.UnityEvent)).Select(f => $"{f.Name}={Format(f.GetValue(behaviour))}"));
			default:
				return null;
		}
	}

	static string Format(object value)
	{
		switch (value)
		{
			case null:
				return "none";
			case Object named when named.name != "":
				return named.name;
			case string text:
				return $"\"{text}\"";
			case IList list:
				// More than four items print as a count, e.g. the 27 progress sprites as [27
				// items].
				return list.Count > 4 ? $"[{list.Count} items]" : $"[{string.Join(", ", list.Cast<object>().Select(Format))}]";
			default:
				return Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}
}
