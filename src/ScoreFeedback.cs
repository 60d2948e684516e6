/*
 * Replays the alpha and scale tweens from the beginning on every pickup event, and listens only
 * while enabled.
 */
using UnityEngine;

public class ScoreFeedback : MonoBehaviour
{
	public TweenAlpha tweenAlpha;
	public TweenScale tweenScale;


	void OnEnable()
	{
		PlayerBlockInteractionModel.OnPickUp += StartFeedbackAnimation;
	}


	void OnDisable()
	{
		PlayerBlockInteractionModel.OnPickUp -= StartFeedbackAnimation;
	}


	void OnDestroy()
	{
		// Unsubscribing a handler that is not attached has no effect, so doing it in both
		// OnDisable and OnDestroy does no harm.
		PlayerBlockInteractionModel.OnPickUp -= StartFeedbackAnimation;
	}


	void StartFeedbackAnimation()
	{
		tweenAlpha.ResetToBeginning();
		tweenAlpha.PlayForward();

		tweenScale.ResetToBeginning();
		tweenScale.PlayForward();
	}
}
