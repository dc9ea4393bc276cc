// Stand-in for DOTween (DG.Tweening): a small working replacement that advances its tweens every
// frame by Time.deltaTime, with only the shortcuts and settings the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public enum Ease
	{
		OutQuad,
		Linear
	}

	public enum LoopType
	{
		Restart,
		Yoyo
	}

	public enum ScrambleMode
	{
		None,
		Numerals
	}

	public enum LogBehaviour
	{
		Default,
		ErrorsOnly
	}

	public delegate void TweenCallback();

	public class Tween
	{
		internal float Length;
		internal float Delay;
		internal float Elapsed;
		internal int Loops = 1;
		internal LoopType LoopType;
		internal Ease Ease;
		internal bool Relative;
		internal bool Begun;
		internal TweenCallback OnComplete;
		// Takes the start values when the tween starts and gives the setter of its eased progress.
		internal Func<bool, Action<float>> Begin;
		Action<float> _apply;

		internal Tween(float length)
		{
			Length = length;
			TweenDriver.Add(this);
		}

		internal float FullLength => Delay + Length * Math.Max(Loops, 1);

		public float Duration() => Length;

		internal bool Advance(float deltaTime)
		{
			Elapsed += deltaTime;

			if (Elapsed < Delay)
			{
				return false;
			}

			float total = Length * Loops;
			bool done = Loops >= 0 && Elapsed - Delay >= total;
			Goto(done ? total : Elapsed - Delay);

			if (done)
			{
				OnComplete?.Invoke();
			}

			return done;
		}

		internal void Goto(float time)
		{
			Begun = true;
			int loop = Length > 0 ? (int)(time / Length) : 0;
			float local = time - loop * Length;

			if (Loops >= 0 && loop >= Loops)
			{
				loop = Loops - 1;
				local = Length;
			}

			float progress = Length > 0 ? local / Length : 1;
			Apply(LoopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - progress : progress);
		}

		internal virtual void Apply(float progress)
		{
			_apply ??= Begin?.Invoke(Relative);
			_apply?.Invoke(Ease == Ease.Linear ? progress : 1 - (1 - progress) * (1 - progress));
		}
	}

	public class Tweener : Tween
	{
		internal Tweener(float length) : base(length)
		{
		}
	}

	public class Sequence : Tween
	{
		readonly List<(float at, Tween tween)> _children = new List<(float, Tween)>();
		float _lastAppend;

		internal Sequence() : base(0)
		{
		}

		public Sequence Append(Tween tween) => Insert(_lastAppend = Length, tween);

		public Sequence Join(Tween tween) => Insert(_lastAppend, tween);

		public Sequence Insert(float atPosition, Tween tween)
		{
			TweenDriver.Remove(tween);
			_children.Add((atPosition, tween));
			Length = Math.Max(Length, atPosition + tween.FullLength);
			return this;
		}

		internal override void Apply(float progress)
		{
			foreach ((float at, Tween tween) in _children.Where(c => c.tween.Begun || progress * Length >= c.at))
			{
				tween.Goto(Math.Clamp(progress * Length - at, 0, tween.Length * tween.Loops));
			}
		}
	}

	/// <summary>
	/// The kept hidden behaviour that advances every running tween each frame.
	/// </summary>
	class TweenDriver : MonoBehaviour
	{
		static TweenDriver _instance;
		readonly List<Tween> _tweens = new List<Tween>();

		internal static void Add(Tween tween)
		{
			if (_instance == null || _instance.Destroyed)
			{
				_instance = new GameObject("[DOTween]").AddComponent<TweenDriver>();
				DontDestroyOnLoad(_instance);
			}

			_instance._tweens.Add(tween);
		}

		internal static void Remove(Tween tween) => _instance._tweens.Remove(tween);

		void Update()
		{
			foreach (Tween tween in _tweens.ToList().Where(t => t.Advance(Time.deltaTime)))
			{
				_tweens.Remove(tween);
			}
		}
	}

	public static class DOTween
	{
		/// <summary>
		/// Init ignores all three settings in this stub, where DOTween applies recycling, safe mode
		/// and the log level.
		/// </summary>
		public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
		{
		}

		public static Sequence Sequence() => new Sequence();

		public static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
		{
			return new Tweener(duration)
			{
				Begin = relative =>
				{
					Vector3 start = getter();
					Vector3 end = relative ? start + endValue : endValue;
					return k => setter(start + (end - start) * k);
				}
			};
		}

		internal static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
		{
			return new Tweener(duration)
			{
				Begin = relative =>
				{
					float start = getter();
					float end = relative ? start + endValue : endValue;
					return k => setter(start + (end - start) * k);
				}
			};
		}
	}

	public static class DOVirtual
	{
		public static Tween DelayedCall(float delay, TweenCallback callback)
		{
			return new Tween(delay) { OnComplete = callback };
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T tween, Ease ease) where T : Tween
		{
			tween.Ease = ease;
			return tween;
		}

		public static T SetLoops<T>(this T tween, int loops, LoopType loopType = LoopType.Restart) where T : Tween
		{
			tween.Loops = loops;
			tween.LoopType = loopType;
			return tween;
		}

		public static T SetDelay<T>(this T tween, float delay) where T : Tween
		{
			tween.Delay = delay;
			return tween;
		}

		public static T SetRelative<T>(this T tween) where T : Tween
		{
			tween.Relative = true;
			return tween;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.To(() => target.position, v => target.position = v, endValue, duration);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			// snapping is ignored here; in DOTween it rounds the tweened values to whole numbers.
			return DOTween.To(() => target.localPosition, v => target.localPosition = v, endValue, duration);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration)
		{
			return DOTween.To(() => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z), endValue, duration);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration)
		{
			return DOTween.To(() => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration);
		}

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
		{
			// Euler angles are interpolated straight from start to end, so 350 to 10 turns back
			// through 340 degrees; DOTween's default rotate mode takes the shortest way, 20
			// degrees.
			return DOTween.To(() => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return DOTween.To(() => target.localScale, v => target.localScale = v, Vector3.one * endValue, duration);
		}

		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
		{
			return DOTween.To(() => target.localScale.y, y => target.localScale = new Vector3(target.localScale.x, y, target.localScale.z), endValue, duration);
		}

		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			return DOTween.To(() => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);
		}

		/// <summary>
		/// Reveals the end text; with ScrambleMode.Numerals the rest shows random digits.
		/// </summary>
		public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None)
		{
			// richTextEnabled is ignored, so tags count as visible characters; DOTween with it
			// true keeps rich-text tags intact while revealing.
			return new Tweener(duration)
			{
				Begin = relative => k =>
				{
					int shown = Mathf.RoundToInt(k * endValue.Length);
					IEnumerable<char> rest = scrambleMode == ScrambleMode.Numerals
						? Enumerable.Range(shown, endValue.Length - shown).Select(_ => (char)('0' + UnityEngine.Random.Range(0, 10)))
						: Enumerable.Empty<char>();
					target.text = endValue.Substring(0, shown) + string.Concat(rest);
				}
			};
		}
	}
}
