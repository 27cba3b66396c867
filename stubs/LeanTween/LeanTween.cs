// Stand-in for LeanTween (global namespace): Dented Pixel's tweening library. Tweens run for real on the stand-in's
// player loop: every frame (EngineLoop.Updated) each tween moves on by Time.deltaTime (or the unscaled delta), and a
// tween that has run its course calls its completion. Tweens whose object was destroyed are dropped without
// completing, and EngineLoop.Reset drops them all.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class LeanTween
{
	private static readonly List<LTDescr> s_tweens = new List<LTDescr>();

	static LeanTween()
	{
		EngineLoop.Updated += Update;
		EngineLoop.Resetting += s_tweens.Clear;
	}

	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
	{
		Vector3 from = Vector3.zero;
		return Add(gameObject, time, tween => from = gameObject.transform.position,
			(tween, t) => gameObject.transform.position = Lerp(from, to, t));
	}

	public static LTDescr moveX(GameObject gameObject, float to, float time)
	{
		return TweenAxis(gameObject, 0, to, time, () => gameObject.transform.position, v => gameObject.transform.position = v);
	}

	public static LTDescr moveY(GameObject gameObject, float to, float time)
	{
		return TweenAxis(gameObject, 1, to, time, () => gameObject.transform.position, v => gameObject.transform.position = v);
	}

	/// <summary>Moves the rect's anchored position on y.</summary>
	public static LTDescr moveY(RectTransform rectTrans, float to, float time)
	{
		return TweenAxis(rectTrans.gameObject, 1, to, time, () => rectTrans.anchoredPosition, v => rectTrans.anchoredPosition = v);
	}

	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
	{
		Vector3 from = Vector3.zero;
		return Add(gameObject, time, tween => from = gameObject.transform.localPosition,
			(tween, t) => gameObject.transform.localPosition = Lerp(from, to, t));
	}

	public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
	{
		return TweenAxis(gameObject, 0, to, time, () => gameObject.transform.localPosition, v => gameObject.transform.localPosition = v);
	}

	public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
	{
		return TweenAxis(gameObject, 1, to, time, () => gameObject.transform.localPosition, v => gameObject.transform.localPosition = v);
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		Vector3 from = Vector3.zero;
		return Add(gameObject, time, tween => from = gameObject.transform.localScale,
			(tween, t) => gameObject.transform.localScale = Lerp(from, to, t));
	}

	public static LTDescr scaleY(GameObject gameObject, float to, float time)
	{
		return TweenAxis(gameObject, 1, to, time, () => gameObject.transform.localScale, v => gameObject.transform.localScale = v);
	}

	/// <summary>Turns the object by add degrees around axis, in its own space, from the rotation it had at the start.</summary>
	public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
	{
		Quaternion from = Quaternion.identity;
		return Add(gameObject, time, tween => from = gameObject.transform.localRotation,
			(tween, t) => gameObject.transform.localRotation = from * AngleAxis(Lerp(0f, add, t), axis));
	}

	/// <summary>
	/// Fades the sprite colours and UI graphic colours of the object and, unless setRecursive(false), of everything
	/// under it. The start alpha is the object's own colour, else the first colour found under it.
	/// </summary>
	public static LTDescr alpha(GameObject gameObject, float to, float time)
	{
		float from = 0f;
		return Add(gameObject, time, tween => from = FindColor(gameObject.transform).a,
			(tween, t) => SetColors(gameObject.transform, tween.Recursive, c => new Color(c.r, c.g, c.b, Lerp(from, to, t))));
	}

	/// <summary>Fades the rect's UI graphic and, unless setRecursive(false), the graphics under it.</summary>
	public static LTDescr alpha(RectTransform rectTrans, float to, float time)
	{
		return alpha(rectTrans.gameObject, to, time);
	}

	public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
	{
		float from = 0f;
		return Add(canvasGroup.gameObject, time, tween => from = canvasGroup.alpha,
			(tween, t) => canvasGroup.alpha = Lerp(from, to, t));
	}

	/// <summary>
	/// Tints the sprite colours and UI graphic colours of the object and, unless setRecursive(false), of everything
	/// under it, from the colour the object had at the start.
	/// </summary>
	public static LTDescr color(GameObject gameObject, Color to, float time)
	{
		Color from = Color.white;
		return Add(gameObject, time, tween => from = FindColor(gameObject.transform),
			(tween, t) =>
			{
				Color color = Lerp(from, to, t);
				SetColors(gameObject.transform, tween.Recursive, c => color);
			});
	}

	public static LTDescr color(RectTransform rectTrans, Color to, float time)
	{
		return color(rectTrans.gameObject, to, time);
	}

	/// <summary>Resizes the rect (its sizeDelta).</summary>
	public static LTDescr size(RectTransform rectTrans, Vector2 to, float time)
	{
		Vector2 from = Vector2.zero;
		return Add(rectTrans.gameObject, time, tween => from = rectTrans.sizeDelta,
			(tween, t) => rectTrans.sizeDelta = Lerp(from, to, t));
	}

	/// <summary>Calls callOnUpdate every frame with a value going from from to to; it belongs to gameObject for cancel.</summary>
	public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
	{
		return Add(gameObject, time, null, (tween, t) => callOnUpdate(Lerp(from, to, t)));
	}

	/// <summary>Calls callback after delayTime seconds; it belongs to no object, so only a reset drops it.</summary>
	public static LTDescr delayedCall(float delayTime, Action callback)
	{
		LTDescr tween = new LTDescr(null, delayTime);
		tween.setOnComplete(callback);
		Start(tween);
		return tween;
	}

	/// <summary>Drops every tween of the object, without calling their completions.</summary>
	public static void cancel(GameObject gameObject)
	{
		foreach (LTDescr tween in s_tweens)
		{
			if (tween.HasTarget && tween.Target == gameObject)
				tween.Removed = true;
		}
	}

	/// <summary>As LeanTween does, a tween of no object is not made: the call answers null.</summary>
	private static LTDescr Add(GameObject gameObject, float time, Action<LTDescr> start, Action<LTDescr, float> apply)
	{
		if (gameObject == null)
			return null;
		LTDescr tween = new LTDescr(gameObject, time);
		tween.Setup(start == null ? null : () => start(tween), t => apply(tween, t));
		Start(tween);
		return tween;
	}

	/// <summary>
	/// Tweens the x (axis 0) or y (axis 1) of a vector that get reads and set writes. Each frame changes only that axis
	/// of the vector as it is then, so a tween of the other axis can run alongside.
	/// </summary>
	private static LTDescr TweenAxis(GameObject gameObject, int axis, float to, float time, Func<Vector3> get, Action<Vector3> set)
	{
		float from = 0f;
		return Add(gameObject, time, tween => from = get()[axis], (tween, t) =>
		{
			Vector3 v = get();
			float value = Lerp(from, to, t);
			set(axis == 0 ? new Vector3(value, v.y, v.z) : new Vector3(v.x, value, v.z));
		});
	}

	/// <summary>A tween of no time takes its end value at once, as LeanTween does; its completion runs on the next frame.</summary>
	private static void Start(LTDescr tween)
	{
		s_tweens.Add(tween);
		if (tween.Duration <= 0f)
			tween.Advance(0f);
	}

	/// <summary>
	/// One frame of every tween, in the order they were made. Tweens made during this pass (by a completion) join it
	/// and take this frame's step too.
	/// </summary>
	private static void Update()
	{
		for (int i = 0; i < s_tweens.Count; i++)
		{
			LTDescr tween = s_tweens[i];
			if (tween.Removed)
				continue;
			if (tween.HasTarget && tween.Target == null)
			{
				tween.Removed = true;
				continue;
			}
			float dt = tween.IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
			if (tween.Advance(dt))
			{
				tween.Removed = true;
				tween.OnComplete?.Invoke();
			}
		}
		s_tweens.RemoveAll(tween => tween.Removed);
	}

	/// <summary>The colour of the first sprite or UI graphic on the object or under it; white if there is none.</summary>
	private static Color FindColor(Transform transform)
	{
		SpriteRenderer spriteRenderer = transform.GetComponent<SpriteRenderer>();
		if (spriteRenderer != null)
			return spriteRenderer.color;
		Graphic graphic = transform.GetComponent<Graphic>();
		if (graphic != null)
			return graphic.color;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (child.GetComponent<SpriteRenderer>() != null || child.GetComponent<Graphic>() != null)
				return FindColor(child);
		}
		return Color.white;
	}

	private static void SetColors(Transform transform, bool recursive, Func<Color, Color> change)
	{
		SpriteRenderer spriteRenderer = transform.GetComponent<SpriteRenderer>();
		if (spriteRenderer != null)
			spriteRenderer.color = change(spriteRenderer.color);
		Graphic graphic = transform.GetComponent<Graphic>();
		if (graphic != null)
			graphic.color = change(graphic.color);
		if (!recursive)
			return;
		for (int i = 0; i < transform.childCount; i++)
			SetColors(transform.GetChild(i), true, change);
	}

	private static Quaternion AngleAxis(float angle, Vector3 axis)
	{
		Vector3 n = axis.normalized;
		double half = angle * Math.PI / 360.0;
		float s = (float)Math.Sin(half);
		return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
	}

	// The interpolations land exactly on their ends, so a finished tween leaves exactly its end value.
	private static float Lerp(float from, float to, float t)
	{
		if (t == 0f)
			return from;
		if (t == 1f)
			return to;
		return from + (to - from) * t;
	}

	private static Vector2 Lerp(Vector2 from, Vector2 to, float t)
	{
		return new Vector2(Lerp(from.x, to.x, t), Lerp(from.y, to.y, t));
	}

	private static Vector3 Lerp(Vector3 from, Vector3 to, float t)
	{
		return new Vector3(Lerp(from.x, to.x, t), Lerp(from.y, to.y, t), Lerp(from.z, to.z, t));
	}

	private static Color Lerp(Color from, Color to, float t)
	{
		return new Color(Lerp(from.r, to.r, t), Lerp(from.g, to.g, t), Lerp(from.b, to.b, t), Lerp(from.a, to.a, t));
	}
}
