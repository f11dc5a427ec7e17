// Stand-in for NGUI's tweens (Tweener, TweenScale, TweenPosition): from -> to over the duration on game time.
using UnityEngine;

public abstract class Tweener : MonoBehaviour
{
	public float duration = 1f;
	float elapsed;
	bool running;

	public static T Begin<T>(GameObject go, float duration) where T : Tweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null) tween = go.AddComponent<T>();
		tween.duration = duration;
		tween.elapsed = 0f;
		tween.running = true;
		tween.Sample();
		return tween;
	}

	void Update()
	{
		if (!running) return;
		// Runs on scaled game time, so a paused game (timeScale 0) freezes the tween, whereas
		// NGUI's tweens ignore the time scale by default.
		elapsed += Time.deltaTime;
		Sample();
	}

	void Sample()
	{
		float factor = duration > 0f ? Mathf.Clamp(elapsed / duration, 0, 1) : 1f;
		OnUpdate(factor);
		if (factor >= 1f) running = false;
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenScale : Tweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void OnUpdate(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}

public class TweenPosition : Tweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}
