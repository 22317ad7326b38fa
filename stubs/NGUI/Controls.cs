// Stand-in for the NGUI interface kit's controls, input relay and helpers: inputs, lists, bars, buttons, drag, EventDelegate, UICamera, NGUITools.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    // The inspector form: a method on a target, called by name.
    public MonoBehaviour target;
    public string methodName;
    Callback callback;

    public EventDelegate() { }
    public EventDelegate(Callback call) { callback = call; }
    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

    public void Execute()
    {
        // In this stub the named method is reached through SendMessage, so every component on the
        // target's object with that method runs. NGUI invokes the method on the target component
        // itself.
        if (callback != null) callback();
        else if (target != null && !string.IsNullOrEmpty(methodName)) target.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray()) if (d != null) d.Execute();
    }
}

public class UIInput : MonoBehaviour
{
    string text = "";

    public string value { get { return text; } set { text = value ?? ""; } }
}

public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    string selected;

    public string value
    {
        get { return selected; }
        set { selected = value; EventDelegate.Execute(onChange); }
    }
}

public class UIProgressBar : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    float current = 1f;

    public float value
    {
        get { return current; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == current) return;
            current = v;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UISlider : UIProgressBar
{
    // A drag moves the thumb along the bar, which is 100 pixels long.
    void OnDrag(Vector2 delta) { value += delta.x / 100f; }
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick() { if (enabled) EventDelegate.Execute(onClick); }
}

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        if (!enabled || string.IsNullOrEmpty(functionName)) return;
        GameObject receiver = target != null ? target : gameObject;
        receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIScrollView : MonoBehaviour
{
    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    /// <summary>
    /// Does nothing in this stub, whereas NGUI's ResetPosition moves the content back to its
    /// starting scroll position.
    /// </summary>
    public void ResetPosition() { }
    /// <summary>
    /// Only the transform moves in this stub. NGUI also shifts the panel's clip offset the opposite
    /// way, so the visible area stays in place.
    /// </summary>
    public void MoveRelative(Vector3 relative) { transform.localPosition = transform.localPosition + relative; }
}

public class UIDragScrollView : MonoBehaviour { }

public class UICenterOnChild : MonoBehaviour { }

public class UIGrid : MonoBehaviour
{
    public int maxPerLine;

    /// <summary>
    /// Does nothing in this stub, whereas NGUI's grid lays out its children in cells.
    /// </summary>
    public void Reposition() { }
}

// Moves its target (its own transform if none) by each drag, scaled per axis by dragMovement.
public class UIDragObject : MonoBehaviour
{
    public Transform target;
    public Vector3 dragMovement = Vector3.one;

    void OnDrag(Vector2 delta)
    {
        if (!enabled) return;
        Transform t = target != null ? target : transform;
        t.localPosition = t.localPosition + Vector3.Scale(new Vector3(delta.x, delta.y, 0f), dragMovement);
    }
}

// A looping animation: it plays while enabled.
public class UISpriteAnimation : MonoBehaviour
{
    public bool isPlaying { get { return enabled; } }
}

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 delta;
        public Vector2 totalDelta;
    }

    public static RaycastHit lastHit;
    public static MouseOrTouch currentTouch = new MouseOrTouch();

    // The host's input: sends one event to an object, keeping the current touch's drag total.
    public static void Notify(GameObject go, string funcName, object obj)
    {
        // The touch hits the pressed object at its position and then moves with each drag (one unit a pixel).
        if (funcName == "OnPress" && obj is bool && (bool)obj)
        {
            currentTouch.totalDelta = Vector2.zero;
            if (go != null) lastHit = new RaycastHit { collider = go.GetComponent<Collider>(), point = go.transform.position };
        }
        if (funcName == "OnDrag" && obj is Vector2)
        {
            Vector2 d = (Vector2)obj;
            currentTouch.delta = d;
            currentTouch.totalDelta = new Vector2(currentTouch.totalDelta.x + d.x, currentTouch.totalDelta.y + d.y);
            lastHit = new RaycastHit { collider = lastHit.collider, point = lastHit.point + new Vector3(d.x, d.y, 0f) };
        }
        if (go != null) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    public static void Destroy(Object obj) { if (obj != null) Object.Destroy(obj); }

    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        if (go == null) return null;
        BoxCollider box = go.GetComponent<BoxCollider>();
        if (box == null) box = go.AddComponent<BoxCollider>();
        UIWidget w = go.GetComponent<UIWidget>();
        if (w != null) box.size = new Vector3(w.width, w.height, 0f);
        return box;
    }

    // Both ends included.
    public static int RandomRange(int min, int max)
    {
        if (min >= max) return min;
        return Random.Range(min, max + 1);
    }
}
