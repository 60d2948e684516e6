// Stand-in for the NGUI add-on: widgets, panels, input field, buttons and tweens, holding values and
// printing what a player would see change.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public float alpha { get => color.a; set => color.a = value; }
}

public class UILabel : UIWidget
{
	string value = string.Empty;
	public string text
	{
		get => value;
		set { if (this.value != value && gameObject.activeInHierarchy) Engine.Say(name + " = \"" + value + "\""); this.value = value ?? string.Empty; }
	}
}

public class UISprite : UIWidget { public float fillAmount = 1f; }

public class UI2DSprite : UIWidget { }

public class UIPanel : MonoBehaviour
{
	float alphaValue = 1f;
	public bool visible => enabled && alphaValue > 0f && gameObject.activeInHierarchy;
	public float alpha { get => alphaValue; set { bool was = visible; alphaValue = value; Report(was); } }
	// Before the change enabled was the opposite; a panel at alpha 0 shows nothing either way.
	internal override void OnEnabledChanged() { Report(!enabled && alphaValue > 0f && gameObject.activeInHierarchy); }
	void Report(bool was) { if (was != visible) Engine.Say("Panel " + name + (visible ? " shown" : " hidden")); }
}

/// <summary>A text field; Return submits it and leaves it unselected until it is selected again.</summary>
public class UIInput : MonoBehaviour
{
	string content = string.Empty;
	public bool isSelected;
	public readonly List<Action> onSubmit = new List<Action>();
	public string value { get => content; set { if (content != value) Engine.Say(name + " = \"" + value + "\""); content = value; } }

	void Update()
	{
		if (isSelected && Input.GetKeyDown(KeyCode.Return))
		{
			isSelected = false;
			foreach (var handler in onSubmit) handler();
		}
	}
}

public class UIButton : MonoBehaviour
{
	public readonly List<Action> onClick = new List<Action>();
	public void Click() { foreach (var handler in onClick) handler(); }
}

/// <summary>Moves its factor from 0 to 1 (forward) or back over half a second, in real time, and calls onFinished at either end.</summary>
public abstract class UITweener : MonoBehaviour
{
	const float Duration = 0.5f;
	public readonly List<Action> onFinished = new List<Action>();
	public float tweenFactor;
	int direction = 1;

	protected UITweener() { enabledField = false; }

	public void PlayForward() { direction = 1; enabled = true; }
	public void PlayReverse() { direction = -1; enabled = true; }
	public void ResetToBeginning() { tweenFactor = direction > 0 ? 0f : 1f; Apply(); }

	void Update()
	{
		tweenFactor = Mathf.Clamp01(tweenFactor + direction * Time.frameTime / Duration);
		Apply();
		if (tweenFactor == 0f || tweenFactor == 1f)
		{
			enabled = false;
			foreach (var handler in onFinished.ToArray()) handler();
		}
	}

	protected abstract void Apply();
}

/// <summary>Fades from 0 to 1.</summary>
public class TweenAlpha : UITweener
{
	protected override void Apply()
	{
		float a = tweenFactor;
		var panel = GetComponent<UIPanel>();
		if (panel != null) panel.alpha = a;
		else if (GetComponent<UIWidget>() is UIWidget w) w.alpha = a;
	}
}

/// <summary>The scene gives it no sizes, so the scale stays as it is.</summary>
public class TweenScale : UITweener
{
	protected override void Apply() { }
}

/// <summary>Turns from white to its colour.</summary>
public class TweenColor : UITweener
{
	public Color to = Color.white;
	protected override void Apply()
	{
		var w = GetComponent<UIWidget>();
		if (w != null) w.color = new Color(Mathf.Lerp(1f, to.r, tweenFactor), Mathf.Lerp(1f, to.g, tweenFactor), Mathf.Lerp(1f, to.b, tweenFactor), Mathf.Lerp(1f, to.a, tweenFactor));
	}
}
