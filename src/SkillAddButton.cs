/*
 * One button per skill on the stat screen: a click spends one pending skill point from a shared
 * pool and raises that skill in CharacterStatWindow. The pool, per-skill counts and reset flag are
 * static, so every button sees the same values. SkillButtonController calls Reset to drop pending
 * spends or SavePoints to commit them. Each Update greys the button when the pool is empty.
 */
using UnityEngine;
using System.Collections;

public class SkillAddButton : MonoBehaviour {

    public Player.E_SKILLS SkillType;

    /// <summary>
    /// Set by every button's Start from two parents up; all buttons share whichever was assigned
    /// last.
    /// </summary>
    private static CharacterStatWindow CharStatWindow;

    private static int Vitality = 0, Endurance = 0, Strength = 0, Resistance = 0, Dexterity = 0, Intelligence = 0;
    /// <summary>
    /// Pending points per skill, indexed by SkillType cast to int; a value of 6 or more would
    /// throw.
    /// </summary>
    private static int [] Skills = new int [6];

    /// <summary>
    /// Working copy of GameSettingsManager.AvailableSkillPoints; clicks lower only this copy until
    /// SavePoints writes it back.
    /// </summary>
    public static int AvailableSkillPoints = 0;


    private UISprite MyButton;
    private UILabel MyLabel;

	/// <summary>
	/// Raised by Reset and read in every button's Update, which then redraws its label.
	/// </summary>
	private static bool isReset = false;
	
    IEnumerator Start()
    {
        CharStatWindow = transform.parent.parent.GetComponent<CharacterStatWindow>();
        MyButton = transform.Find("Frame").GetComponent<UISprite>();
        MyLabel = transform.Find("Label").GetComponent<UILabel>();
        
		// Yielding a number waits one frame, not four, so the rest runs after the other Start
		// calls of that frame.
		yield return 4;		
        
        ResetParams();
        
        if (GameSettingsManager.AvailableSkillPoints > 0)
            MyButton.color = new Color(1, 1, 1);
        else
            MyButton.color = new Color(0.3254f, 0.3254f, 0.3254f);
    }
	
    /// <summary>
    /// Reloads the pool from settings and zeroes the pending counts, dropping unsaved spends.
    /// </summary>
    public static void Reset()
    {
        AvailableSkillPoints = GameSettingsManager.AvailableSkillPoints;
        System.Array.Clear(Skills, 0, Skills.Length);
        ResetStats();
        isReset = true;
        
        if (CharStatWindow)
            CharStatWindow.ResetEverything();
    }
	
	public static void ResetStats()
	{
		Stats.current.CancelChangeStats();
	}
	
    /// <summary>
    /// Adds zero to the matching stat, which only redraws MyLabel; SKILL_START maps to vitality.
    /// </summary>
    public void ResetParams()
    {
        switch (this.SkillType)
        {
            case Player.E_SKILLS.SKILL_START:
                CharStatWindow.AddVitality(MyLabel, 0);
                break;
            case Player.E_SKILLS.SKILL_ENDURANCE:
                CharStatWindow.AddEndurance(MyLabel, 0);
                break;
            case Player.E_SKILLS.SKILL_STRENGTH:
                CharStatWindow.AddStrength(MyLabel, 0);
                break;
            case Player.E_SKILLS.SKILL_RESISTANCE:
                CharStatWindow.AddResistance(MyLabel, 0);
                break;
            case Player.E_SKILLS.SKILL_DEXTERITY:
                CharStatWindow.AddDexterity(MyLabel, 0);
                break;
            case Player.E_SKILLS.SKILL_INTELLIGENCE:
                CharStatWindow.AddIntelligence(MyLabel, 0);
                break;
        }
    }

    public static void SavePoints()
    {
        Stats.current.SaveToSettings();
        GameSettingsManager.AvailableSkillPoints = AvailableSkillPoints;
    }
	
	
    void OnClick()
    {
		Debug.Log("Click: " + this.name);
		
        if (!MyButton.gameObject.activeSelf)
            return;

        if (AvailableSkillPoints > 0)
        {
            // Moves one point from the pool to the skill; e.g. 3 available becomes 2 after one
            // click.
            Skills[(int)this.SkillType]++;
            AvailableSkillPoints--;

            switch (this.SkillType)
            {
                case Player.E_SKILLS.SKILL_START:
                    CharStatWindow.AddVitality(MyLabel, 1);
                    break;
                case Player.E_SKILLS.SKILL_ENDURANCE:
                    CharStatWindow.AddEndurance(MyLabel, 1);
                    break;
                case Player.E_SKILLS.SKILL_STRENGTH:
                    CharStatWindow.AddStrength(MyLabel, 1);
                    break;
                case Player.E_SKILLS.SKILL_RESISTANCE:
                    CharStatWindow.AddResistance(MyLabel, 1);
                    break;
                case Player.E_SKILLS.SKILL_DEXTERITY:
                    CharStatWindow.AddDexterity(MyLabel, 1);
                    break;
                case Player.E_SKILLS.SKILL_INTELLIGENCE:
                    CharStatWindow.AddIntelligence(MyLabel, 1);
                    break;
            }
        }
    }

    public void Update()
    {
        if (AvailableSkillPoints <= 0)
            MyButton.color = new Color(0.3254f, 0.3254f, 0.3254f);
        else
            MyButton.color = new Color(1, 1, 1);
		
		if(isReset)
		{
			// Clearing is delayed 0.01 s so the other buttons' Update calls in this frame also see
			// the flag.
			Invoke("ChangeIsReset", 0.01f);
			ResetParams();
		}
    }
	
	public void ChangeIsReset()
	{
		isReset = false;
	}
}
