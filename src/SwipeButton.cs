/*
 * One button of a swipe-defense sequence. A drag counts only when its direction is within
 * ErrorThreshold degrees of the button's up axis and the button is the panel's CurrentButton; then
 * the panel advances, and otherwise it is told the swipe failed. Enabling plays the button's scale
 * tween and disabling resets it.
 */
using UnityEngine;

public class SwipeButton : MonoBehaviour {
	
	private const int ErrorThreshold = 30;
	
	private SwipeDefensePanel _defensePanel;
	
	public SwipeButtonMessage SwipeButtonMessage;


    /// <summary>
    /// The collider is enabled here only when drags are not taken over the whole screen.
    /// </summary>
    public void Initialize(SwipeDefensePanel swipeDefensePanel)
    {
		if(!InitData.DragAllScreen)
			gameObject.GetComponent<Collider>().enabled = true;
        ReTweenScale();
        _defensePanel = swipeDefensePanel;
    }
    

    /// <summary>
    /// Angle lies between 0 and 180 degrees; for an upward button, a drag straight to the right
    /// gives 90 and fails.
    /// </summary>
    private void OnDrag(Vector2 delta)
    {
        float l_angle = Vector3.Angle(transform.up, delta);

		// The energy update runs before any check, so failing drags call it too.
		GameManager.s_current.m_panelsManager.m_Energy.GetComponent<Energy>().UpdateBar(-10);
		
		if (l_angle > ErrorThreshold)
        {
			_defensePanel.FailedSwipe ();
			return;
        }
        
        if (_defensePanel.CurrentButton.GetInstanceID().Equals(gameObject.GetInstanceID()))
        {
        	_defensePanel.MoveToNext();
            return;
        }

		Debug.Log (" Wrong swipe ");
		
		_defensePanel.FailedSwipe ();
    }
    
    private void OnEnable ()
	{
		Tween();
	}
	
	void OnDisable ()
	{
		ReTweenScale();
	}
	
	public void Tween()
	{
		
		TweenScale t = gameObject.GetComponent<TweenScale>();
        if (t != null)
        {
            t.enabled = true;
            t.PlayForward ();
        }
	}
	
	private void ReTweenScale ()
    {
        TweenScale scale = gameObject.GetComponent<TweenScale>();
        if (scale != null)
            scale.ResetToBeginning();
    }
}
