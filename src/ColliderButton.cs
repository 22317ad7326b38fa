/*
 * Turns a click into a named message carrying the id string, sent to target, or to this object
 * when target is unset, and also to secondTarget, after playing soundId if one is set and an
 * AudioManager exists. After each accepted click CanTouch drops to false and ReturnEnable restores
 * it 0.5 s later, so repeat clicks inside that window are ignored. The collider methods fetch and
 * cache the BoxCollider on first use.
 */
using UnityEngine;

public class ColliderButton : MonoBehaviour
{
    public GameObject target;
    public GameObject secondTarget;
    public string messageName = "OnButtonPress";
    public string id = "id";
    public string soundId = string.Empty;
    public bool m_IsEnableButton = true;
    public bool CanTouch = true;
    private BoxCollider m_BoxCollider;
    public GameObject ArrowTutorial;

    void Start()
    {
        // An object named "Overlay" fires its click once on start, without user input.
        if (string.Equals(gameObject.name, "Overlay"))
        {
            OnClick();
        }
    }

    void OnClick()
    {
        // The Overlay turns both flags back on once the tutorial arrow is hidden and its parent's
        // x scale is exactly 1.
        if (this.name == "Overlay" && this.ArrowTutorial != null && !this.ArrowTutorial.activeInHierarchy)
        {
            Vector3 localSize = this.transform.parent.transform.localScale;
            if (localSize.x == 1f)
            {
                this.CanTouch = this.m_IsEnableButton = true;
            }
        }
        if (!this.CanTouch)
        {
            return;
        }
        if (!this.m_IsEnableButton)
        {
            return;
        }
        if ((soundId != string.Empty) && (AudioManager.GetInstance() != null))
        {
            AudioManager.GetInstance().PlayAudioFX(soundId);
        }

        if (target != null)
        {
            target.SendMessage(messageName, id, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            SendMessage(messageName, id, SendMessageOptions.DontRequireReceiver);
        }
        if (secondTarget != null)
        {
            secondTarget.SendMessage(messageName, id, SendMessageOptions.DontRequireReceiver);
        }
        CanTouch = false;
        Invoke("ReturnEnable", 0.5f);

        if (messageName == "SkipComic")
        {
            LorlabexPlugins.GetInstance().FlurryTrackEvent(messageName);
        }
    }

    private void ReturnEnable()
    {
        this.CanTouch = true;
    }

    public void DisableCollider()
    {
        if (m_BoxCollider == null)
        {
            m_BoxCollider = gameObject.GetComponent<BoxCollider>();
        }
        m_BoxCollider.enabled = false;
    }

    public void EnabledCollider()
    {
        if (m_BoxCollider == null)
        {
            m_BoxCollider = gameObject.GetComponent<BoxCollider>();
        }
        m_BoxCollider.enabled = true;
    }
}
