// Stand-in for the NGUI interface kit's tweens: a tween jumps at once to its end (to when played forward, from in reverse) and then fires its finish callbacks.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public GameObject eventReceiver;
    public string callWhenFinished;

    bool forward = true;
    bool pending = true;

    protected abstract void Sample(bool atEnd);

    // An enabled tween plays in its next Update, as when the scene starts with it on.
    protected void OnEnable() { pending = true; }
    protected void Update() { if (pending) Finish(); }

    public void Play(bool forward)
    {
        this.forward = forward;
        enabled = true;
        Finish();
    }

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }
    public void Toggle() { Play(!forward); }

    public void ResetToBeginning()
    {
        Sample(!forward);
        pending = enabled;
    }

    void Finish()
    {
        pending = false;
        Sample(forward);
        if (style != Style.Once) return;
        enabled = false;
        EventDelegate.Execute(onFinished);
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(bool atEnd) { transform.localScale = atEnd ? to : from; }
}

public class TweenPosition : UITweener
{
    public Vector3 from = Vector3.zero;
    public Vector3 to = Vector3.zero;

    protected override void Sample(bool atEnd) { transform.localPosition = atEnd ? to : from; }
}
