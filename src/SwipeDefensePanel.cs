/*
 * Runs a swipe-arrow defense. Active picks how many arrows to use, shuffles them onto pivots and
 * resets the counters; while Defending, Update then reveals one arrow per TimeBeetweenEachButton
 * seconds. SwipeScreen reports each correct swipe through MoveToNext, which advances the current
 * arrow. Clearing the last arrow, a failed swipe, a timeout or running out of energy all reach
 * SetPlayerDefense, where AlreadeyDefended lets only the first call turn the share of cleared
 * arrows into the enemy's defense result and deactivate the panel. TutoPartOf steps a tutorial
 * that nearly freezes time while hints are shown and holds back input until the player advances.
 */
using UnityEngine;

public class SwipeDefensePanel : MonoBehaviour
{
    public GameObject Button;
    public bool Defending = false;
    public Collider swipeCollider;
    public SwipeDefensePanel(float elapsedTime)
    {
        ElapsedTime = elapsedTime;
    }

    /// <summary>
    /// Set by Initialize; Active runs Initialize itself while this is still false.
    /// </summary>
    protected bool Initialized { get; set; }
    /// <summary>
    /// Spots where arrows are placed, reshuffled on each activation; ShuffleSwipeButtonsArray reads
    /// _pivots[i] for every arrow in use, so this needs at least as many entries as arrows shown.
    /// </summary>
    public GameObject[] _pivots;
    private GameObject[] _swipeButtons;
    /// <summary>
    /// Arrows in this defense, capped in Active at the button pool size.
    /// </summary>
    private int _swipeQuantity;
    /// <summary>
    /// Index of the arrow the player must swipe next, which is also the count of arrows cleared
    /// that SetPlayerDefense divides by _swipeQuantity.
    /// </summary>
    private int _currentSwipeButton;

    public float TimeBeetweenEachButton; 
    /// <summary>
    /// Count of arrows revealed so far; Update reveals the button at this index next.
    /// </summary>
    public int ButtonToShow;
    public float ElapsedTime;

    NVCharacterBehaviour _player;
    NVCharacterBehaviour _enemy;

    /// <summary>
    /// Button pool size, read from the defense config's m_MaxArrows.
    /// </summary>
    private int MAX_PIVOTS;

    #region Tutorial
    public GameObject TutoExpToShow;
    public GameObject TutoBlackSprite;
    public GameObject TutoGoBox;

    public string TutoTextDefPhaExp = "This is the defense phase";
    public string TutoTextNumberArrow = "Number of arrows will depend on stuff we made";
    public string TutoTextFirstArrow = "You need to swipe over the arrow";
    public string TutoTextSecondArrow = "You need to swipe in the direcction of the arrow";
    public string TutoTextThirdArrow = "You can swipe anyware in the screen in the same direcction of the arrow";

    public LabelLanguageSetter TutoLabelExp;

    public GameObject TutoArrowExpToShow;
    public LabelLanguageSetter TutoArrowLabelExp;
    
    public int TutoPartOf = 0;
    /// <summary>
    /// Near-zero rather than zero time scale used to pause play behind tutorial hints; Update and
    /// Active compare Time.timeScale with it to tell if the pause is already on.
    /// </summary>
    private float TutoTimeScale = 0.0000001f;

    
    #region Tuto
    /// <summary>
    /// Shows or hides the dim backdrop and the explanation box together, then points the label at
    /// textToShow and asks it to refresh.
    /// </summary>
    void TutoTextActive(bool doit, string textToShow = "", bool showGo = false)
    {
        TutoGoBox.SetActive(showGo);
        TutoBlackSprite.SetActive(doit);
        TutoExpToShow.SetActive(doit);
        TutoLabelExp.LabelID = textToShow;
        TutoLabelExp.SetNewText(string.Empty);
    }

    void TutoArrowTextActive(bool doit, string textToShow = "")
    {
        TutoBlackSprite.SetActive(doit);
        TutoArrowExpToShow.SetActive(doit);
        TutoArrowLabelExp.LabelID = textToShow;
        TutoArrowLabelExp.SetNewText(string.Empty);
    }

    /// <summary>
    /// True only in the first confrontation of mission01 with the tutorial on, and only while
    /// TutoPartOf is below 5, so the tutorial branches stop once step 4 is passed.
    /// </summary>
    public bool isTuto()
    {
        if (GameSettingsManager.TutorialActive && TutoPartOf < 5 && GameSettingsManager.currentMission == "mission01" && GameSettingsManager.currentConfrontation == 0)
        {
            return true;
        }
        return false;        
    }

    /// <summary>
    /// Step 0 to 1 shows the arrow-count hint with the go box; step 1 to 2 hides it, restores
    /// normal time and enables the swipe collider, which lets Update start revealing arrows.
    /// </summary>
    public void TutoNextText()
    {
        TutoPartOf++;
        if (TutoPartOf == 1)
        {
            TutoTextActive(true, TutoTextNumberArrow, true);            
        }
        else if ( TutoPartOf == 2)
        {
            TutoTextActive(false);
            Time.timeScale = 1f;
            swipeCollider.GetComponent<Collider>().enabled = true;
        }
    }
    #endregion

    #endregion
    /// <summary>
    /// Valid only while _currentSwipeButton is below _swipeButtons.Length.
    /// </summary>
    public GameObject CurrentButton { get { return _swipeButtons[_currentSwipeButton]; } }
    public SwipeButton CurrentSwipeButton { get { return _swipeButtons[_currentSwipeButton].GetComponent<SwipeButton>(); } }

    /// <summary>
    /// Returns false in tutorial steps 0 to 2, so SwipeScreen then counts an off-angle swipe as
    /// good; from step 3 on, and outside the tutorial, misses count as bad.
    /// </summary>
    public bool TutoShowBadMessage()
    {
        if (isTuto())
        {
            if (TutoPartOf > 2)
                return true;
            else
                return false;
        }
        return true;
    }
    public bool TutoShowGoodMessage()
    {
        return true;
    }

    void Start()
    {
        Initialize();
    }

    /// <summary>
    /// Builds the pool of MAX_PIVOTS buttons as children, each moved 5000 units up so it stays off
    /// view until ShuffleSwipeButtonsArray puts it on a pivot.
    /// </summary>
    void Initialize()
    {
        TutoTextActive(false);
        TutoArrowTextActive(false);
        MAX_PIVOTS = AttackAndDefense.m_AttackDefense.m_Defense.m_MaxArrows;
        _swipeButtons = new GameObject[MAX_PIVOTS];
        for (int i = 0; i < MAX_PIVOTS; i++)
        {
            _swipeButtons[i] = NGUITools.AddChild(gameObject, Button);            
            _swipeButtons[i].GetComponent<SwipeButton>().Initialize(this);
            _swipeButtons[i].transform.position += Vector3.up * 5000;
        }
        TimeBeetweenEachButton = AttackAndDefense.m_AttackDefense.m_Defense.m_TimeBetweenEachOther;

        // In full-screen mode swipes are read by the SwipeScreen on swipeCollider instead of only
        // over the arrows.
        if (InitData.DragAllScreen)
        {
            MySwipeScreen = swipeCollider.GetComponent<SwipeScreen>();
            MySwipeScreen.Initialize(this);
        }
        
        Initialized = true;
    }

    void Update()
    {
        if (!Defending)
            return;

        // In the tutorial nothing is revealed until TutoNextText reaches step 2.
        if (isTuto() && TutoPartOf < 2)
        {
            return;
        }

        // Running out of energy ends the defense with the arrows cleared so far.
        if (GameManager.s_current.m_panelsManager.m_CurrentEnergy <= 0)
        {
            SetPlayerDefense();
        }

        // ResetValues sets ElapsedTime equal to the interval, and the test is strict, so the first
        // arrow appears one frame after activation once deltaTime has been added; later ones
        // follow every interval until _swipeQuantity are shown.
        if(ElapsedTime > TimeBeetweenEachButton && ButtonToShow < _swipeQuantity)
        {
            _swipeButtons[ButtonToShow].gameObject.SetActive(true);

            #region Tutorial
            // In tutorial steps 2 to 4 each revealed arrow shows its hint and pauses time;
            // MoveToNext restores speed after the swipe.
            if (isTuto() && TutoPartOf >= 2)
            {
                if (Time.timeScale != TutoTimeScale)
                {
                    TutoBlackSprite.SetActive(true);
                    if (TutoPartOf == 2)
                    {
                        TutoArrowTextActive(true, TutoTextFirstArrow);
                    }
                    else if (TutoPartOf == 3)
                    {
                        TutoArrowTextActive(true, TutoTextSecondArrow);
                    }
                    else if (TutoPartOf == 4)
                    {
                        TutoArrowTextActive(true, TutoTextThirdArrow);
                    }

                    Time.timeScale = TutoTimeScale;
                }
            }
            #endregion

            ButtonToShow++;
            ElapsedTime = 0;
        }
        else
        {
            // deltaTime shrinks with timeScale, so during a tutorial pause the timer barely moves
            // and no further arrows appear.
            ElapsedTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// Called for each correct swipe. With 3 arrows, clearing index 0 or 1 hides that arrow and
    /// moves on; at index 2 the test 3 &lt; 3 fails, so the index becomes 3 and PerfectDefense
    /// gives a share of 1.
    /// </summary>
    public void MoveToNext()
    {
        Debug.Log("Succesfull swipes " + (_currentSwipeButton + 1) + " out of " + _swipeQuantity);

        if(_currentSwipeButton+1 < _swipeQuantity)
        {
            _swipeButtons[_currentSwipeButton++].SetActive(false);
            // Energy is checked after each swipe too, ending the defense at the current count.
            if (GameManager.s_current.m_panelsManager.m_CurrentEnergy <= 0)
            {
                SetPlayerDefense();
            }

            #region Tutorial
            // A successful swipe advances tutorial steps 2, 3 and 4 and unpauses time; step 4 also
            // closes the hints, which ends the tutorial at step 5.
            if (TutoPartOf == 2)
            {
                TutoPartOf++;
                Time.timeScale = 1f;
            }
            else if (TutoPartOf == 3)
            {
                TutoPartOf++;
                Time.timeScale = 1f;
            }
            else if (TutoPartOf == 4)
            {
                TutoArrowTextActive(false);
                TutoTextActive(false);
                TutoPartOf++;
                Time.timeScale = 1f;
            }
            #endregion
        }
        else
        {
            _currentSwipeButton++;
            PerfectDefense();
        }
    }

    public void PerfectDefense()
    {
        SetPlayerDefense();
    }

    public void FailedSwipe()
    {
        // In tutorial steps 3 and 4 a miss doesn't end the defense, so the player can try again.
        if (isTuto() && TutoPartOf > 2)
            return;
        SetPlayerDefense();
    }

    public void DefenseTimeup()
    {
        SetPlayerDefense();
    }

    public bool AlreadeyDefended = false;
    /// <summary>
    /// Maps the cleared share to an outcome: above 0 up to 0.5 blocks with ProtectDefense damage,
    /// e.g. 2 of 5 gives 0.4; above 0.5 evades with no damage; 1 evades and sets a counter; 0 falls
    /// to the last branch.
    /// </summary>
    void SetPlayerDefense()
    {
        if (AlreadeyDefended)
            return;
        AlreadeyDefended = true;//no more swipe for now

        if (_enemy == null)
        {
            _enemy = GameManager.s_current.m_BattleActions.m_enemy;
        }
        // Example: 3 of 5 arrows gives 0.6, an evade, and 0.85 is an evade too. If _swipeQuantity
        // is 0 the result is NaN, which ends in Defense_Fail.
        float DefensePercentage = ((float)_currentSwipeButton) / _swipeQuantity;
        if (DefensePercentage > 0 && DefensePercentage <= 0.5f)
        {
            _enemy.DamageToApply = CombatResolutions.ProtectDefense(_enemy);
            _enemy.SetPlayerDefense(ChooseDefencePanel.DefenceType.Defense_Sccs);
        }
        else if (DefensePercentage > 0.5f && DefensePercentage < 1)
        {
            _enemy.DamageToApply = 0;
            _enemy.SetPlayerDefense(ChooseDefencePanel.DefenceType.Evade_Sccs);

        }
        else if (DefensePercentage >= 1)
        {
            _enemy.DamageToApply = 0;
            _enemy.SetPlayerDefense(ChooseDefencePanel.DefenceType.Evade_Sccs);
            GameManager.s_current.m_BattleActions.goingToCounter = true;

        }
        else
        {
            AudioManager.GetInstance().PlayAudioFX("nolan_steel"); //sounds of attacks here
            _enemy.DamageToApply = CombatResolutions.NothingDefense(_player, _enemy);
            _enemy.SetPlayerDefense(ChooseDefencePanel.DefenceType.Defense_Fail);
        }
        // Deactive also sets AlreadeyDefended, so no late swipe or timeout can reach this method
        // again until ResetValues.
        ResetCharactersSpeed();

        Deactive();
    }

    /// <summary>
    /// Fetches player and enemy from BattleActions if not cached yet, since this can run before
    /// Active has set them.
    /// </summary>
    public void ResetCharactersSpeed()
    {
        if (_player == null)
        {
            _player = GameManager.s_current.m_BattleActions.m_player;
        }
        _player.RestoreSpeed();

        if (_enemy == null)
        {
            _enemy = GameManager.s_current.m_BattleActions.m_enemy;
        }
        _enemy.RestoreSpeed();
    }

    void DeactivateButtons()
    {
        for (int i = 0; i < _swipeButtons.Length; i++)
        {
            _swipeButtons[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only the first min(_swipeQuantity, pool size) buttons are placed, each given a random turn
    /// about the panel's forward axis; its up vector is the direction SwipeScreen expects. All are
    /// then hidden so Update can reveal them one by one.
    /// </summary>
    void ShuffleSwipeButtonsArray()
    {
        ShufflePivotsPositions();
        int LimitToShufle = (_swipeQuantity > _swipeButtons.Length) ? _swipeButtons.Length : _swipeQuantity;
        for (int i = 0; i < LimitToShufle; i++)
        {
            _swipeButtons[i].transform.RotateAround(transform.position, transform.forward, Random.Range(0, 359));
            _swipeButtons[i].transform.position = _pivots[i].transform.position;
        }
        DeactivateButtons();
    }

    void ShufflePivotsPositions()
    {
        this.ShuffleArray(ref _pivots);
    }

    /// <summary>
    /// Fisher-Yates shuffle: for each i from Length down to 1, element i-1 swaps with a random j in
    /// [0, i), since the int Random.Range excludes its max; a length-3 array takes swaps at i=3, 2
    /// and 1, the last always with itself.
    /// </summary>
    void ShuffleArray<T>(ref T[] array)
    {
        for (int i = array.Length; i > 0; i--)
        {
            int j = Random.Range(0, i);
            T temp = array[j];
            array[j] = array[i - 1];
            array[i - 1] = temp;
        }
    }

    /// <summary>
    /// Hides all arrows and stops Update; in full-screen mode it also disables the swipe collider.
    /// </summary>
    public void Deactive()
    {
        isActive = false;
        DeactivateButtons();
        Defending = false;
        AlreadeyDefended = true;
        if (InitData.DragAllScreen)
        {
            swipeCollider.GetComponent<Collider>().enabled = false;
        }
    }

    public bool isActive = false;
    public bool WasActive = false;
    /// <summary>
    /// Caches the combatants, sets the arrow count to ArrowSpawnQuantity capped by the pool, then
    /// resets and reshuffles. In the tutorial the collider stays off until TutoNextText, and step 0
    /// shows the opening hint and pauses time.
    /// </summary>
    public void Active()
    {
        isActive = true;
        WasActive = true;
        if (!Initialized)
            Initialize();

        SwipeTrail.ShowTrail = true;
        _player = GameManager.s_current.m_BattleActions.m_player;
        _enemy = GameManager.s_current.m_BattleActions.m_enemy;
        _swipeQuantity = Mathf.Min(CombatResolutions.ArrowSpawnQuantity(_player, _enemy), _swipeButtons.Length);
        ResetValues();

        if (InitData.DragAllScreen)
        {
            swipeCollider.GetComponent<Collider>().enabled = true;
        }

        #region Tutorial
        if (isTuto())
        {
            swipeCollider.GetComponent<Collider>().enabled = false;
            SwipeTrail.ShowTrail = false;
            if (TutoPartOf == 0)
            {
                TutoTextActive(true, TutoTextDefPhaExp);
                if (Time.timeScale != TutoTimeScale)
                    Time.timeScale = TutoTimeScale;
            }
        }
        #endregion
    }

    public SwipeScreen MySwipeScreen;

    /// <summary>
    /// Restarts the counters and clears AlreadeyDefended so a new defense can produce a result.
    /// </summary>
    void ResetValues()
    {
        Defending = true;

        ShuffleSwipeButtonsArray();

        ElapsedTime = TimeBeetweenEachButton;

        _currentSwipeButton = 0;
        ButtonToShow = 0;
        AlreadeyDefended = false;
    }
}
