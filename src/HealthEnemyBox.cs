/*
 * Shows the current battle enemy's name, level and a health bar whose width and colour follow its
 * remaining health. Start caches the localised level prefix, the starting position and the bar's
 * full width, then hides the panel, so ActiveHealthEnemy must run after Start. ActiveHealthEnemy
 * reads the enemy from GameManager's battle actions, takes the full-bar health from the enemy's
 * ability data and draws the bar at the current health. ChangeHealth later applies a new width and
 * colour, and Deactive restores the start position and hides the panel.
 */
using Holoville.HOTween;
using System.Collections.Generic;
using UnityEngine;

public class HealthEnemyBox : MonoBehaviour
{
    #region Variables.
    public UILabel m_nameEnemyTextMesh;
	public UILabel m_levelEnemyTextMesh;
	public string m_LevelLanguageId;
	private string m_level;
	public Transform m_spriteBar;
    
    /// <summary>
    /// Full bar width in pixels, read from the sprite in Start; every width below is a fraction of
    /// it.
    /// </summary>
    private int m_barMaxScale;

    /// <summary>
    /// Health that counts as a full bar, which is the divisor for every percentage below.
    /// </summary>
    private float m_healthInitialEnemy;

    private NVCharacterBehaviour m_nvEnemy;
    
    private UISprite m_Sprite;

    Queue<Tweener> m_scaleTweens;
    Queue<Tweener> m_colorTweens;

    /// <summary>
    /// Set while a pair of queued tweens runs; TweenEnded clears it so PlayTweens can start the
    /// next pair.
    /// </summary>
    private bool m_playing;

	private Vector3 m_initialPosition;


    /// <summary>
    /// Colour ramp anchors as RGB: red at empty, yellow at half, green at full.
    /// </summary>
    private Vector3 m_red    = new Vector3(1, 0,    0);
    private Vector3 m_green  = new Vector3(0.028f, 0.99f,    0);
    private Vector3 m_yellow = new Vector3(1, 1,    0);
    #endregion

    private void Start()
    {
		this.m_level = LanguageManager.GetText (this.m_LevelLanguageId);
		m_initialPosition = this.transform.position;
		// Deactivating here does not stop the rest of Start, so the bar width below is still
		// captured.
		this.gameObject.SetActive (false);
        this.m_Sprite = this.m_spriteBar.gameObject.GetComponent<UISprite>();
        this.m_barMaxScale = this.m_Sprite.width;
    }

	public void Deactive(){
		this.transform.position = this.m_initialPosition;
		this.gameObject.SetActive (false);
	}

	public void ActiveHealthEnemy(){
		this.m_nvEnemy = GameManager.s_current.m_BattleActions.m_enemy;
		GameEnemy enemy = this.m_nvEnemy.gameObject.GetComponent<GameEnemy> ();
        m_healthInitialEnemy = this.m_nvEnemy.m_health;
		this.m_nameEnemyTextMesh.text = LanguageManager.GetText(enemy.enemyArchetype.m_languageId);
		this.m_levelEnemyTextMesh.text = m_level + " " + enemy.enemyDefinition.m_nLevel;
		// The full-bar value comes from the enemy's ability data, so the bar fraction is current
		// health over this maximum.
		m_healthInitialEnemy = enemy.enemyAbility.m_health;
        this.m_Sprite = this.m_spriteBar.gameObject.GetComponent<UISprite>();
        // Re-enables the bar, which CreateScaleTween hides when a previous width reached zero.
        this.m_Sprite.gameObject.SetActive(true);
		// Fresh queues drop any tweens left over from an earlier enemy.
		this.m_scaleTweens = new Queue<Tweener>();
		this.m_colorTweens = new Queue<Tweener>();
		this.SetStartingHealth(this.m_nvEnemy.m_health);
	}


	/// <summary>
	/// Sets the starting health.
	/// </summary>
	/// <param name="health">Health.</param>
    public void SetStartingHealth(float health)
    {
        // Example: health 45 of 60 gives 0.75, so a 200-pixel bar becomes 150 wide; Mathf.Lerp
        // clamps the fraction, so health above the maximum or below zero stays within 0 to full
        // width.
        float percentage = health / m_healthInitialEnemy;
        float scale = Mathf.Lerp(0, this.m_barMaxScale, percentage);
        // The cast truncates, so 149.9 becomes 149.
        this.m_Sprite.width = (int)scale;
        SetColor(percentage);
    }

	/// <summary>
	/// Changes the health.
	/// </summary>
	/// <param name="values">Values.Item 1 for health Item 2f for duration.</param>
    public void ChangeHealth(float[] values)
    {
        // values must hold at least two entries: the new health, then a factor that is scaled by
        // the pixels the bar changes.
        float health = values[0];
        float duration = values[1];

        float percentage = health / m_healthInitialEnemy;
        float scale = Mathf.Lerp(0, this.m_barMaxScale, percentage);
        int actualScale = this.m_Sprite.width;

        // Example: factor 0.01 and a width going from 150 to 100 gives 0.01 * 50 * 1.5 = 0.75; a
        // health gain makes the result negative.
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

        // Above half, 0.5..1 maps onto 0..1 between yellow and green; otherwise 0..0.5 maps onto
        // 0..1 between red and yellow. Example: 0.75 becomes 0.5, midway from yellow to green;
        // 0.25 becomes 0.5, midway from red to yellow.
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

        // Alpha is always fully opaque.
        return new Color(color.x, color.y, color.z, 1);
    }

	private void CreateScaleTween(int scale, float duration)
	{
        m_Sprite.width = scale;
        // A zero or negative width hides the bar's object, and ActiveHealthEnemy turns it back on.
        if(scale <= 0)
        {
            this.m_Sprite.gameObject.SetActive(false);
        }
    }

	private void CreateColorTween(Color color, float duration)
	{
        m_Sprite.color = color;
    }

	public void TweenEnded()
	{
		// Lets the next PlayTweens call start another pair.
		m_playing = false;
	}

	private void PlayScaleTween()
	{
		// Queue.Dequeue throws InvalidOperationException on an empty queue, so a tween must have
		// been queued first.
		Tweener tween = m_scaleTweens.Dequeue ();
		
		tween.Play ();
	}
	
	private void PlayColorTween()
	{
		Tweener tween = m_colorTweens.Dequeue ();
		
		tween.Play ();
	}

	private void PlayTweens()
	{
		// Starts the next scale and colour tween together only when no pair is running.
		if (! m_playing )
		{

			m_playing = true;
			
			PlayScaleTween();
			PlayColorTween();
		}
	}
}
