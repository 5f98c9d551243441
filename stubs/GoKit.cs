// Stand-in for GoKit (a Unity tween library that is not served here): Go.to with an onComplete,
// the only parts the game calls. Nothing is animated: the completion runs once after the
// duration, in engine time.
using System;
using UnityEngine;

public class GoTweenConfig
{
	internal Action<GoTween> completion;

	public GoTweenConfig onComplete(Action<GoTween> onComplete)
	{
		completion = onComplete;
		return this;
	}
}

public class GoTween : MonoBehaviour
{
	float endTime;
	GoTweenConfig config;

	void Update()
	{
		if (Time.time < endTime) return;
		config.completion?.Invoke(this);
		Destroy(gameObject);
	}

	internal void Begin(float duration, GoTweenConfig config)
	{
		this.config = config;
		endTime = Time.time + duration;
	}
}

public static class Go
{
	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		GoTween tween = new GameObject("GoTween").AddComponent<GoTween>();
		tween.Begin(duration, config);
		return tween;
	}
}
