// Stand-in for LeanTween, which can't be had here: there are no frames to tween over, so a fade
// sets the alpha at once and is then done.
using System;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType { easeOutQuad }

public class LTDescr
{
	public LTDescr setEase (LeanTweenType easeType) { return this; }

	public LTDescr setOnComplete (Action onComplete)
	{
		onComplete ();
		return this;
	}
}

public static class LeanTween
{
	/// <summary>
	/// Sets the alpha of the Image on that object.
	/// </summary>
	public static LTDescr alpha (RectTransform rectTransform, float to, float time)
	{
		rectTransform.GetComponent<Image> ().alpha = to;
		return new LTDescr ();
	}
}
