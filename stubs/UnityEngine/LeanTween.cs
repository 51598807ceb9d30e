// Plain stand-in for LeanTween, written for this project: tweens really run over frames, advanced by Engine.Frame().
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType
{
	/// <summary>
	/// Only five ease types exist in this stub, far fewer than LeanTween offers.
	/// </summary>
	linear, easeOutCubic, easeInOutSine, easeOutBounce, easeShake
}

/// <summary>
/// A static class in this stub, whereas LeanTween is a MonoBehaviour that advances its tweens from
/// its own Update.
/// </summary>
public static class LeanTween
{
	static readonly List<LTDescr> tweens = new List<LTDescr>();

	static LTDescr Add(GameObject gameObject, float time, Action begin, Func<float, float> apply)
	{
		if (gameObject == null)
			throw new ArgumentNullException(nameof(gameObject), "LeanTween: no GameObject to tween");
		var tween = new LTDescr(gameObject, time, begin, apply);
		tweens.Add(tween);
		return tween;
	}

	static LTDescr Vector(GameObject gameObject, Func<Vector3> get, Action<Vector3> set, Vector3 to, float time)
	{
		Vector3 from = default;
		return Add(gameObject, time, () => from = get(), r =>
		{
			set(Vector3.LerpUnclamped(from, to, r));
			return r;
		});
	}

	/// <summary>Tweens the local scale.</summary>
	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
		=> Vector(gameObject, () => gameObject.transform.localScale, v => gameObject.transform.localScale = v, to, time);

	public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time)
		=> Vector(rectTrans.gameObject, () => rectTrans.localScale, v => rectTrans.localScale = v, to, time);

	/// <summary>Tweens the world position.</summary>
	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
		=> Vector(gameObject, () => gameObject.transform.position, v => gameObject.transform.position = v, to, time);

	/// <summary>Tweens the world position's x alone.</summary>
	public static LTDescr moveX(GameObject gameObject, float to, float time)
		=> Axis(gameObject, p => p.x, (p, v) => new Vector3(v, p.y, p.z), to, time);

	/// <summary>Tweens the world position's y alone.</summary>
	public static LTDescr moveY(GameObject gameObject, float to, float time)
		=> Axis(gameObject, p => p.y, (p, v) => new Vector3(p.x, v, p.z), to, time);

	static LTDescr Axis(GameObject gameObject, Func<Vector3, float> get, Func<Vector3, float, Vector3> set, float to, float time)
	{
		float from = 0f;
		Transform transform = gameObject.transform;
		return Add(gameObject, time, () => from = get(transform.position), r =>
		{
			transform.position = set(transform.position, from + (to - from) * r);
			return r;
		});
	}

	/// <summary>Tweens the anchored position.</summary>
	public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
		=> Vector(rectTrans.gameObject, () => rectTrans.anchoredPosition, v => rectTrans.anchoredPosition = v, to, time);

	/// <summary>A number from <paramref name="from"/> to <paramref name="to"/>, given to setOnUpdate each frame.</summary>
	public static LTDescr value(GameObject gameObject, float from, float to, float time)
		=> Add(gameObject, time, null, r => from + (to - from) * r);

	/// <summary>The alpha of the sprites and UI graphics of the object and its children.</summary>
	public static LTDescr alpha(GameObject gameObject, float to, float time)
	{
		var renderers = new List<SpriteRenderer>();
		var graphics = new List<Graphic>();
		var fromR = new List<float>();
		var fromG = new List<float>();
		return Add(gameObject, time, () =>
		{
			renderers.AddRange(gameObject.GetComponentsInChildren<SpriteRenderer>(true));
			graphics.AddRange(gameObject.GetComponentsInChildren<Graphic>(true));
			renderers.ForEach(s => fromR.Add(s.color.a));
			graphics.ForEach(g => fromG.Add(g.color.a));
		}, r =>
		{
			for (int i = 0; i < renderers.Count; i++)
				if (renderers[i])
				{
					Color c = renderers[i].color;
					c.a = fromR[i] + (to - fromR[i]) * r;
					renderers[i].color = c;
				}
			for (int i = 0; i < graphics.Count; i++)
				if (graphics[i])
				{
					Color c = graphics[i].color;
					c.a = fromG[i] + (to - fromG[i]) * r;
					graphics[i].color = c;
				}
			return r;
		});
	}

	internal static void Advance(float dt)
	{
		foreach (LTDescr tween in tweens.ToArray())
		{
			if (!tweens.Contains(tween))
				continue;
			bool finished = true;
			try
			{
				Engine.Guard(() => finished = tween.Step(dt));
			}
			finally
			{
				if (finished)
					tweens.Remove(tween);
			}
		}
	}
}

/// <summary>A running tween: after its delay, t goes from 0 to 1 over its time (back and forth when ping-ponging).</summary>
public class LTDescr
{
	internal readonly GameObject gameObject;
	readonly float time;
	readonly Action begin;
	readonly Func<float, float> apply;
	float delay, elapsed;
	int loops;
	bool started;
	LeanTweenType ease = LeanTweenType.linear;
	Action<float> onUpdate;
	Action onComplete;

	internal LTDescr(GameObject gameObject, float time, Action begin, Func<float, float> apply)
	{
		this.gameObject = gameObject;
		this.time = time;
		this.begin = begin;
		this.apply = apply;
	}

	public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
	public LTDescr setEaseOutCubic() => setEase(LeanTweenType.easeOutCubic);
	public LTDescr setEaseInOutSine() => setEase(LeanTweenType.easeInOutSine);
	public LTDescr setEaseOutBounce() => setEase(LeanTweenType.easeOutBounce);

	/// <summary>Forth and back <paramref name="loops"/> times (forever when 0 or less).</summary>
	public LTDescr setLoopPingPong(int loops = -1) { this.loops = loops > 0 ? loops : -1; return this; }
	public LTDescr setDelay(float delay) { this.delay = delay; return this; }
	public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

	// Advances by dt; true when the tween is over (or dropped because its object is gone).
	internal bool Step(float dt)
	{
		if (!gameObject)
			return true;
		if (delay > 0f)
		{
			delay -= dt;
			if (delay > 1e-5f)
				return false;
			dt = Math.Max(0f, -delay);
			delay = 0f;
		}
		if (!started)
		{
			started = true;
			begin?.Invoke();
		}
		elapsed += dt;

		int legs = loops == 0 ? 1 : loops * 2;
		bool end = loops >= 0 && elapsed >= time * legs - 1e-5f;
		float r;
		if (end)
			r = legs % 2 == 0 ? 0f : 1f;
		else if (time <= 0f)
			r = 1f;
		else
		{
			float pos = elapsed / time;
			int leg = (int)Math.Floor(pos);
			r = leg % 2 == 0 ? pos - leg : 1f - (pos - leg);
		}

		float value = apply(Ease(ease, r));
		onUpdate?.Invoke(value);
		if (!end)
			return false;
		onComplete?.Invoke();
		return true;
	}

	static float Ease(LeanTweenType type, float t)
	{
		switch (type)
		{
			case LeanTweenType.easeOutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
			case LeanTweenType.easeInOutSine: return (1f - Mathf.Cos(Mathf.PI * t)) / 2f;
			case LeanTweenType.easeOutBounce: return Bounce(t);
			// easeShake has no case here and so runs linear in this stub, unlike LeanTween, where
			// it gives a shake.
			default: return t;
		}
	}

	static float Bounce(float t)
	{
		const float n = 7.5625f, d = 2.75f;
		if (t < 1f / d)
			return n * t * t;
		if (t < 2f / d)
			return n * (t -= 1.5f / d) * t + 0.75f;
		if (t < 2.5f / d)
			return n * (t -= 2.25f / d) * t + 0.9375f;
		return n * (t -= 2.625f / d) * t + 0.984375f;
	}
}
