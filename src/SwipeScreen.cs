/*
 * Grades a drag across the full-screen swipe collider against the current arrow of a
 * SwipeDefensePanel. Each drag leaving the collider spends energy, then the angle between the
 * drag's total delta and the arrow's up vector picks a grade and a sound before telling the panel
 * to advance or fail.
 */
using UnityEngine;

public class SwipeScreen : MonoBehaviour
{
    /// <summary>
    /// Degrees of deviation allowed before a swipe counts as a miss.
    /// </summary>
    const int ErrorThreshold = 30;
    
    SwipeDefensePanel _defensePanel;
    Vector2 _delta;
    public bool ShowDragOut = true;
    public void Initialize(SwipeDefensePanel swipeDefensePanel)
    {
        // Starts disabled in full-screen mode; SwipeDefensePanel.Active enables it.
        if(InitData.DragAllScreen)
        {
            GetComponent<Collider>().enabled = false;
        }

        _defensePanel = swipeDefensePanel;
    }

    /// <summary>
    /// NGUI calls this when a drag leaves the collider; energy is charged by m_ReducedBySwipe on
    /// every swipe, hit or miss.
    /// </summary>
    void OnDragOut()
    {
        if (!ShowDragOut)
            return;
        GameManager.s_current.m_panelsManager.m_Energy.GetComponent<Energy>().UpdateBar(AttackAndDefense.m_AttackDefense.m_Defense.m_ReducedBySwipe);
        _delta = UICamera.currentTouch.totalDelta;
        
        // The 2D delta becomes a Vector3 with z 0; e.g. a drag along the arrow gives 0 degrees and
        // Excellent, one 25 degrees off gives Good.
        float DeltaAngle = Vector3.Angle(_defensePanel.CurrentButton.transform.up, _delta);
        if(DeltaAngle > ErrorThreshold)
        {
            

            if (_defensePanel.TutoShowBadMessage() )
            {

                Debug.Log("FailSwipe");

                _defensePanel.CurrentSwipeButton.SwipeButtonMessage.ActiveSwipe(SwipeMessageType.Bad);
                AudioManager.GetInstance().PlayAudioFX("btn_4");

                _defensePanel.FailedSwipe();
            }
            else
            {
                
                // Only reached when DeltaAngle is above 30, so these first two tests never pass
                // and a tutorial-forgiven miss always shows Good.
                if (DeltaAngle < 3)
                {
                    _defensePanel.CurrentSwipeButton.SwipeButtonMessage.ActiveSwipe(SwipeMessageType.Excellent);
                }
                else if (DeltaAngle < 21)
                {
                    _defensePanel.CurrentSwipeButton.SwipeButtonMessage.ActiveSwipe(SwipeMessageType.Great);
                }
                else
                {
                    _defensePanel.CurrentSwipeButton.SwipeButtonMessage.ActiveSwipe(SwipeMessageType.Good);
                }

                AudioManager.GetInstance().PlayAudioFX("fistswing");

                _defensePanel.MoveToNext();
            }
        }
        else
        {
            if (DeltaAngle < 3)
            {
                _defensePanel.CurrentSwipeButton.SwipeButtonMessage.ActiveSwipe(SwipeMessageType.Excellent);
            }
            else if (DeltaAngle < 21)
            {
                _defensePanel.CurrentSwipeButton.SwipeButtonMessage.ActiveSwipe(SwipeMessageType.Great);
            }
            else
            {
                _defensePanel.CurrentSwipeButton.SwipeButtonMessage.ActiveSwipe(SwipeMessageType.Good);
            }

            AudioManager.GetInstance().PlayAudioFX("fistswing");

            _defensePanel.MoveToNext();
        }
    }
}
