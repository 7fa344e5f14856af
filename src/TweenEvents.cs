using UnityEngine.Events;
using System;

/// <summary>
/// Serializable wrappers so tween events can be wired in the inspector.
/// </summary>
public static class TweenEvents
{
    /// <summary>
    /// Unity event that is called when a tween updates.
    /// </summary>
    [Serializable]
    public class OnUpdateEvent : UnityEvent<UnityEngine.GameObject> {}

    /// <summary>
    /// Unity event that is called when a tween completes.
    /// </summary>
    [Serializable]
    public class OnCompleteEvent : UnityEvent<UnityEngine.GameObject> {}
}
