/*
 * Base for iTween-driven components. Play waits playDelay in a coroutine, then calls the subclass
 * PlayNow, which starts iTween with OnUpdate and OnComplete as callbacks. OnComplete fires
 * onComplete and either destroys a non-looping tween or counts loops until loopTimes and then
 * stops. Stop, Pause and Resume act on every iTween of this object that matches the Type string.
 */
using UnityEngine;
using System.Collections;

public abstract class Tween : MonoBehaviour
{
    #region Private Fields

    /// <summary>
    /// Counts finished loops for loopTimes; Start and Stop set it back to zero.
    /// </summary>
    private int playTimes = 0;

    #endregion

    #region Public Fields

    public bool playOnStart = true;

    public bool destroyOnComplete = false;

    public float delay = 0f;

    public float playDelay = 0f;

    public float time = 1f;

    public iTween.EaseType easeType = iTween.EaseType.linear;

    public iTween.LoopType loopType = iTween.LoopType.none;

    /// <summary>
    /// Zero means a looping tween never stops on its own.
    /// </summary>
    public int loopTimes = 0;

    public TweenEvents.OnUpdateEvent onUpdate;

    public TweenEvents.OnCompleteEvent onComplete;

    public TweenEvents.OnCompleteEvent onAllComplete;

    #endregion

    #region Unity Methods

    void Start ()
    {
        if (playOnStart)
        {
            this.playTimes = 0;
            this.Play();
        }
    }

    IEnumerator PlayDelayed()
    {
        yield return new WaitForSeconds(this.playDelay);
        this.PlayNow();
    }

    #endregion

    #region Public Methods

    public virtual void Play()
    {
        // playDelay waits before iTween starts, while delay is passed on to iTween itself.
        if (this.playDelay > 0)
        {
            this.StartCoroutine(this.PlayDelayed());
        }
        else
        {
            this.PlayNow();
        }
    }

    /// <summary>
    /// Stops this tween.
    /// </summary>
    public void Stop()
    {
        this.playTimes = 0;
        iTween.Stop(this.gameObject, this.Type());
    }

    /// <summary>
    /// Pauses this tween.
    /// </summary>
    public void Pause()
    {
        iTween.Pause(this.gameObject, this.Type());
    }

    /// <summary>
    /// Resumes this tween.
    /// </summary>
    public void Resume()
    {
        iTween.Resume(this.gameObject, this.Type());
    }

    /// <summary>
    /// Called on update.
    /// </summary>
    protected virtual void OnUpdate()
    {
        this.onUpdate.Invoke(gameObject);
    }

    /// <summary>
    /// Called on complete.
    /// </summary>
    protected virtual void OnComplete()
    {
        this.onComplete.Invoke(gameObject);

        if (this.loopType == iTween.LoopType.none)
        {
            if (this.destroyOnComplete)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            // Example: with loopTimes 3, the third completion stops the tween and fires
            // onAllComplete.
            if (this.loopTimes > 0 && ++this.playTimes >= this.loopTimes)
            {
                this.Stop();
                this.onAllComplete.Invoke(gameObject);
            }
        }
    }

    /// <summary>
    /// Plays this tween.
    /// </summary>
    public abstract void PlayNow();

    /// <summary>
    /// Returns the type of this tween.
    /// </summary>
    public abstract string Type();

    #endregion
}
