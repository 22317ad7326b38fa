/*
 * Fills an end-of-battle panel with the player's level, experience earned, experience to the next
 * level, a currency reward and an experience bar, then scales the panel into view. Start records
 * the bar's full x scale, hides the panel and plays its scale tween backwards. Init must come
 * after Start, because the bar scale and the label suffixes depend on values captured there and in
 * Init itself. Each property setter stores its number and writes its label at once.
 */
using UnityEngine;

public class InfoEndPanel : MonoBehaviour {

	public UILabel currentLevel;
	public UILabel expToNextLevel;
	public UILabel expEarned;
    private int _currentLevel;
	private int _expToNextLevel;
	private int _expEarned;
	private int _billsEarned;

    public UILabel m_expDescText;
    public string m_expDescId;

    public UILabel m_billsLabel;
    public string m_billsId;
    private string m_billsText;

    private string m_experience;
    public string m_experienceId;

    public Transform m_spriteStamina;
    /// <summary>
    /// Full x scale of the bar, captured in Start.
    /// </summary>
    float barMaxScale;

    public int CurrentLevel
    {
        set { _currentLevel = value; currentLevel.text = value.ToString(); }
        get { return _currentLevel; }
    }

	public int ExpToNextLevel
	{
		set { _expToNextLevel = value; expToNextLevel.text = value.ToString(); }
		get { return _expToNextLevel; }
	}

	public int ExpEarned
	{
		set {
			_expEarned = value;
            // Example: 120 gives "+ 120 " followed by the localised word loaded in Init.
            expEarned.text = "+ " + value.ToString() + " " + this.m_experience;
		}
		get { return _expEarned; }
	}

    public int BillsEarned
    {
        set
        {
            _billsEarned = value;
            m_billsLabel.text = "+ " + value.ToString() + " " + this.m_billsText;
        }
        get { return _billsEarned; }
    }

    private void UpdateBar()
    {
		// Example: normalised XP 0.4 with a full scale of 2 gives 0.01 + 1.99 * 0.4 = 0.806; the
		// bar never goes below 0.01.
		float scale = Mathf.Lerp( 0.01f, barMaxScale, Player.GetCurrentXpNormalized() );
		m_spriteStamina.localScale = new Vector3( scale, m_spriteStamina.localScale.y, m_spriteStamina.localScale.z );
    }

    private void Start()
    {
        this.barMaxScale = this.m_spriteStamina.localScale.x;
        gameObject.SetActive(false);
        this.GetComponent<TweenScale>().PlayReverse();
    }

	
	public void Init(int reward)
    {
        m_expDescText.text = LanguageManager.GetText(m_expDescId);
        // These strings must be loaded before the setters below, which append them to the labels.
        m_experience = LanguageManager.GetText(m_experienceId);
        this.m_billsText = LanguageManager.GetText(m_billsId);
		CurrentLevel = Player.GetPlayerLevel();
		// Experience gained this battle is the current total minus the previous total.
		ExpEarned = Player.CurrentExperience - Player.LastExperience;
		ExpToNextLevel = Player.GetCurrentXpToNextLevel;
		BillsEarned = reward;

		UpdateBar();

		gameObject.GetComponent<TweenScale>().PlayForward();

	}
}
