/*
 * Makes a sprite, and optionally its children, blink by ping-ponging alpha between 1 and 0 with
 * iTween. A count of completed half-cycles decides when to stop. When it stops, a named method is
 * messaged on a target object. The iTween callbacks are bound by method name strings, so renaming
 * OnAlphaUpdated or OnComplete breaks them.
 */
using UnityEngine;

public class BlinkSprite : MonoBehaviour
{
	SpriteRenderer spriteRenderer;
	float duration;
	int blinkTimes;
	bool includeChildren;
	string onCompleteCallback;
	GameObject onCompleteTarget;

	int tweenTimes;

	void Start()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	/// <summary>
	/// Blink the specified duration, blinkTimes, includeChildren and onCompleteMethod.
	/// </summary>
	/// <param name="duration">Duration.</param>
	/// <param name="blinkTimes">Blink times.</param>
	/// <param name="includeChildren">If set to <c>true</c> include children.</param>
	/// <param name="onCompleteCallback">On complete callback.</param>
	/// <param name="onCompleteTarget">On complete target.</param>
	public void Blink(float duration, int blinkTimes, bool includeChildren, string onCompleteCallback = null, GameObject onCompleteTarget = null)
	{
		// Cancels any tween still running on this object before starting a new one.
		Stop();

		this.duration = duration;
		this.blinkTimes = blinkTimes;
		this.includeChildren = includeChildren;
		this.onCompleteCallback = onCompleteCallback;
		this.onCompleteTarget = onCompleteTarget != null ? onCompleteTarget : gameObject;

		tweenTimes = 0;
		// Each half-cycle lasts duration / blinkTimes / 2. With duration 2 and blinkTimes 4, that
		// is 0.25 s, so eight completions take 2 s.
		iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "time", this.duration/this.blinkTimes/2, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong, "onupdate", "OnAlphaUpdated", "oncomplete", "OnComplete"));

	}

	public void Stop()
	{
		iTween.Stop(gameObject);
	}

	void OnAlphaUpdated(float alpha)
	{
		if(spriteRenderer != null)
		{
			spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, alpha);
		}

		if(includeChildren)
		{
			SpriteRenderer[] spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
			foreach(SpriteRenderer sr in spriteRenderers)
			{
				sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, alpha);
			}
		}
	}

	void OnComplete()
	{
		// Stops after blinkTimes * 2 completions, treating each completion as one fade out or fade
		// in.
		if(++tweenTimes >= blinkTimes * 2)
		{
			if(onCompleteCallback != null)
				onCompleteTarget.SendMessage(onCompleteCallback, SendMessageOptions.DontRequireReceiver);
			Stop();
		}
	}
}
