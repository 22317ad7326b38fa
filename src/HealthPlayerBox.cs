using Holoville.HOTween;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Player health bar, measured against Player.GetMaxHealth rather than the health at battle start.
/// </summary>
public class HealthPlayerBox : MonoBehaviour
{
   
    #region Variables.
	public Transform m_spriteBar;

    private UISprite m_Sprite;

    
    private int m_barMaxScale;

    private float m_healthInitialPlayer;

    private NVCharacterBehaviour nvPlayer;

    Queue<Tweener> scaleTweens;
    Queue<Tweener> colorTweens;

    private bool playing;

    private Vector3 m_initialPosition;

    private Vector3 m_red = new Vector3(1, 0, 0);
    private Vector3 m_green = new Vector3(0.028f, 0.99f, 0);
    private Vector3 m_yellow = new Vector3(1, 1, 0);
	#endregion

    #region Monobehaviour-Methods.
    /// <summary>
    /// Runs as a coroutine; setup finishes before the yield, and the bar is sized and the object
    /// hidden only after one frame.
    /// </summary>
    public IEnumerator Start()
    {
        this.nvPlayer = GameManager.s_current.m_BattleActions.m_player;
        this.m_Sprite = m_spriteBar.gameObject.GetComponent<UISprite>();
        this.m_barMaxScale = this.m_Sprite.width;
		this.m_healthInitialPlayer = Player.GetMaxHealth;
        scaleTweens = new Queue<Tweener>();
        colorTweens = new Queue<Tweener>();
        yield return 2;
        SetStartingHealth(nvPlayer.m_health);
		m_initialPosition = this.transform.position;
		this.gameObject.SetActive (false);

    }
	#endregion

	#region Public-Methods.
	public void Deactive(){
		this.transform.position = m_initialPosition;
        this.gameObject.SetActive (false);
    }

    /// <summary>
    /// Sets the starting health.
    /// </summary>
    /// <param name="health">Health.</param>
    public void SetStartingHealth(float health)
    {
        float percentage = health / m_healthInitialPlayer;

        float scale = Mathf.Lerp(0, this.m_barMaxScale, percentage);

        this.m_Sprite.width = (int)scale;

        SetColor(percentage);
    }

    /// <summary>
    /// Changes the health.
    /// </summary>
    /// <param name="values">Values.Item 1 for health Item 2f for duration.</param>
    public void ChangeHealth(float[] values)
    {
        float health = values[0];
        float duration = values[1];

		float percentage = health / m_healthInitialPlayer;

		// Lerp starts at 0.01, not 0, but the int cast below still gives width 0 at zero health;
		// unlike the enemy bar the sprite stays active.
		float scale = Mathf.Lerp(0.01f, this.m_barMaxScale, percentage);
        int actualScale = this.m_Sprite.width;

		// Scaled by the number of pixels lost times 1.5, as in the enemy bar; the result is passed
		// on but not used.
		duration = duration * ((actualScale - scale) * 1.5f);

        this.CreateScaleTween((int)scale, duration);
        this.CreateColorTween(InterpolateColor(percentage), duration);
    }

    /// <summary>
    /// Sets the color.
    /// </summary>
    /// <param name="percentage">Percentage to grab in Fuerte line color Lerp betewen colors</param>
    private void SetColor(float percentage)
    {
        this.m_Sprite.color = InterpolateColor(percentage);
    }


    /// <summary>
    /// Interpolates the color.
    /// </summary>
    /// <param name="percentage">Percentage to grab in Fuerte line color Lerp betewen colors</param>
    private Color InterpolateColor(float percentage)
    {
        Vector3 color;

        if (percentage > .5f)
        {
            percentage = percentage - .5f;
            percentage *= 2;
            color = Vector3.Lerp(m_yellow, m_green, percentage);
        }
        else
        {
            percentage *= 2;
            color = Vector3.Lerp(m_red, m_yellow, percentage);
        }

        return new Color(color.x, color.y, color.z, 1);
    }
    #endregion

	#region Private-Methods.
    /// <summary>
    /// Creates the scale tween.
    /// </summary>
    /// <param name="scale">Scale.</param>
    /// <param name="duration">Duration.</param>
    private void CreateScaleTween(int scale, float duration)
    {
        m_Sprite.width = scale;
    }

    /// <summary>
    /// Creates the color tween.
    /// </summary>
    /// <param name="color">Color.</param>
    /// <param name="duration">Duration.</param>
    private void CreateColorTween(Color color, float duration)
    {
        m_Sprite.color = color;
    }

    /// <summary>
    /// Tweens the ended.
    /// </summary>
    public void TweenEnded()
    {
        playing = false;
    }

    /// <summary>
    /// Plays the scale tween.
    /// </summary>
    private void PlayScaleTween()
    {
        Tweener tween = scaleTweens.Dequeue();
        tween.Play();
    }

    /// <summary>
    /// Plays the color tween.
    /// </summary>
    private void PlayColorTween()
    {
        Tweener tween = colorTweens.Dequeue();
        tween.Play();
    }

    /// <summary>
    /// Plays the tweens.
    /// </summary>
    private void PlayTweens()
    {
        // Only one tween pair runs at a time; both queues must hold an entry or Dequeue throws.
        if (!playing)
        {
            playing = true;
            PlayScaleTween();
            PlayColorTween();
        }
    }
	#endregion
}
