/*
 * Runs the lair tutorial as numbered steps saved in GameSettingsManager.TutorialSection. Start
 * looks up child objects and applies the saved step; SwitchLairTutorialPart shows or hides the
 * lair buttons and props for a step and writes the step back; Update advances step 0 to step 1 on
 * a timer. TutoAugment switches one store tutorial slot by shifting its widgets' draw depth, its
 * collider, its message and a flag. Steps 3 and 4 call it with the store flags in
 * GameSettingsManager to pick which slot to highlight.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
	public enum SCENE { LAIR, CITYVIEW };

	public SCENE MyScene;

	public GameObject LairMyGearButton;
	public GameObject LairCityviewButton;
	public GameObject LairVigilanteButton;
	public GameObject LairCellphoneObj;
	public GameObject LairPlaneObj;
	public GameObject LairCellOnTableObj;
	public GameObject LairCellOnTableRingObj;
	public GameObject LairTutorialInfoPanel;
	public GameObject LairMainMenuBtn;
	public GameObject LairComicBtn;

	public GameObject MyGearGroup;

	/// <summary>
	/// Seconds counted by Update; reset on every step change and when a phone message appears.
	/// </summary>
	float Timer = 0;

	private	bool IsDoingSomething = true;
	
	GameObject LairCellOverlay;
	GameObject LairRecordsLight;

	/// <summary>
	/// Start fills only indices 0 and 1, the two messages used by DoLairAutoAction.
	/// </summary>
	GameObject[] LairCellMessage = new GameObject[5];

    public UITexture[] TutorialTexture;
    public UISprite[] TutorialButtons;
    public UILabel[] TutorialLabels;
	public Collider[] TutoColliders;
	public GameObject[] TutoMessage;
	public LabelLanguageSetter[] TutoLabelMessage;
	public string[] TutoLabelStr;

	/// <summary>
	/// TutoAugment sets these on enable and clears them on disable: slot 0 drives
	/// TutoEquipmentAugment, 1 weapons and 2 items; it never touches TutoSocialAugment.
	/// </summary>
	public bool TutoWeaponsAugment = true;
	public bool TutoItemsAugment = true;
	public bool TutoEquipmentAugment = false;
	public bool TutoSocialAugment = true;

	public Collider[] TutoSocialColliders;

	/// <summary>
	/// Static, so it survives scene reloads for the rest of the run; both branches in Start apply
	/// the saved step the same way.
	/// </summary>
	static bool TempFlag = false;
	/// <summary>
	/// Slot arrays are indexed in parallel: only slots 0 to 2 use buttons, textures and labels,
	/// which need three entries, while colliders, messages, label setters and strings need four; a
	/// missing entry throws IndexOutOfRangeException.
	/// </summary>
	public void TutoAugment(int i, bool doit, bool Message = false)
	{
		if(i == 0)
		{
			if(doit)
			{
				if(Message)
				{
					// Depth changes are relative to the current value: a highlighted enable adds
					// 10 and a disable subtracts 5, so a widget at depth 3 goes to 13 and then to
					// 8.
					TutorialButtons[0].depth += 10;
					TutorialTexture[0].depth += 10;
                    TutorialLabels[0].depth += 10;
				}
				TutoColliders[0].enabled = true;
				TutoMessage[0].SetActive(Message);
				TutoLabelMessage[0].LabelID = TutoLabelStr[0];
                TutoLabelMessage[0].SetNewText(string.Empty);
                TutoEquipmentAugment = true;
			}
			else
			{
				TutorialButtons[0].depth -= 5;
				TutorialTexture[0].depth -= 5;
				TutorialLabels[0].depth -= 5;
				TutoColliders[0].enabled = false;
				TutoMessage[0].SetActive(Message);
				TutoEquipmentAugment = false;
			}
		}
		else if(i == 1)
		{
			if(doit)
			{
				if(Message)
				{
					TutorialButtons[1].depth += 10;
					TutorialTexture[1].depth += 10;
					TutorialLabels[1].depth += 10;
				}
				TutoColliders[1].enabled = true;
				TutoMessage[1].SetActive(Message);
				TutoLabelMessage[1].LabelID = TutoLabelStr[1];
				TutoLabelMessage[1].SetNewText(string.Empty);
				TutoWeaponsAugment = true;
			}
			else
			{
				TutorialButtons[1].depth -= 5;
				TutorialTexture[1].depth -= 5;
				TutorialLabels[1].depth -= 5;
				TutoColliders[1].enabled = false;
				TutoMessage[1].SetActive(Message);
				TutoWeaponsAugment = false;
			}
		}
		else if(i == 2)
		{
			if(doit)
			{
				if(Message)
				{
					TutorialButtons[2].depth += 10;
					TutorialTexture[2].depth += 10;
					TutorialLabels[2].depth += 10;
				}
				TutoColliders[2].enabled = true;
				TutoMessage[2].SetActive(Message);
				TutoLabelMessage[2].LabelID = TutoLabelStr[2];
				TutoLabelMessage[2].SetNewText(string.Empty);
				TutoItemsAugment = true;
			}
			else
			{
				TutorialButtons[2].depth -= 5;
				TutorialTexture[2].depth -= 5;
				TutorialLabels[2].depth -= 5;
				TutoColliders[2].enabled = false;
				TutoMessage[2].SetActive(Message);
				TutoItemsAugment = false;
			}
		}
		else if(i == 3)
		{
			if(doit)
			{
				TutoMessage[3].SetActive(Message);
				TutoLabelMessage[3].LabelID = TutoLabelStr[3];
				TutoLabelMessage[3].SetNewText(string.Empty);
				TutoColliders[3].enabled = true;
			}
			else
			{
				TutoMessage[3].SetActive(Message);
				TutoColliders[3].enabled = false;
			}
		}
		else if(i == 4)
		{
			// Slot 4 works inversely: doit true disables every social collider and false enables
			// them; it has no message, label or flag.
			if(doit)
			{
				foreach(Collider c in TutoSocialColliders)
					c.enabled = false;
			}
			else
			{
				foreach(Collider c in TutoSocialColliders)
					c.enabled = true;
			}
		}

	}

	// Use this for initialization
	void Start ()
	{
		if(MyScene == SCENE.LAIR)
		{
			Player.SetCurrentWeaponStoreIndex(-1);
			// Transform.Find searches only direct children by name, so these names must match the
			// hierarchy or .gameObject throws NullReferenceException.
			LairCellOverlay = LairCellphoneObj.transform.Find("CellOverlay").gameObject;
			LairRecordsLight = LairPlaneObj.transform.Find("Plane_Lair_LUZAZUL").gameObject;
			LairCellMessage[0] = LairCellphoneObj.transform.Find("Msg0").gameObject;
			LairCellMessage[1] = LairCellphoneObj.transform.Find("Msg1").gameObject;
			if(!TempFlag)
			{
				SwitchLairTutorialPart(GameSettingsManager.TutorialSection);
				TempFlag = true;
			}
			else
			{
				SwitchLairTutorialPart(GameSettingsManager.TutorialSection);
			}
		}
	}
	
	/// <summary>
	/// Step -1 shows the phone on the table, 0 the phone in hand, 1 and 2 only the city view
	/// button, 3 and 4 the store tutorial, and any other value the full lair with menu and comic
	/// buttons.
	/// </summary>
	public void SwitchLairTutorialPart(int _part)
	{
		// A one-shot request from Player to show the gear group is consumed here, before the step
		// sets the other objects.
		if(Player.ShowGearInLair)
		{
			MyGearGroup.SetActive(true);
			Player.ShowGearInLair = false;
		}
		Timer = 0;
		switch(_part)
		{
		case -1:
			GameSettingsManager.TutorialStoreActive = false;
			TutoAugment(0, true);
			TutoAugment(1, true);
			TutoAugment(2, true);
			TutoAugment(3, true);
			LairCellOnTableObj.SetActive(true);
			LairCellOnTableRingObj.SetActive(true);
			LairCellphoneObj.SetActive(false);
			LairCityviewButton.SetActive(false);
			LairVigilanteButton.SetActive(false);
			LairMyGearButton.SetActive(false);
			LairTutorialInfoPanel .SetActive(false);
			LairRecordsLight.SetActive(false);
			LairMainMenuBtn.SetActive(false);
			LairComicBtn.SetActive(false);
			break;
		case 0:
			GameSettingsManager.TutorialStoreActive = false;
			TutoAugment(0, true);
			TutoAugment(1, true);
			TutoAugment(2, true);
			TutoAugment(3, true);
			LairCellphoneObj.SetActive(true);
			LairCityviewButton.SetActive(false);
			LairVigilanteButton.SetActive(false);
			LairMyGearButton.SetActive(false);
			LairTutorialInfoPanel .SetActive(false);
			LairRecordsLight.SetActive(false);
			LairCellOnTableObj.SetActive(false);
			LairCellOnTableRingObj.SetActive(false);
			LairMainMenuBtn.SetActive(false);
			LairComicBtn.SetActive(false);
			break;
		case 1:
			GameSettingsManager.TutorialStoreActive = false;
			TutoAugment(0, true);
			TutoAugment(1, true);
			TutoAugment(2, true);
			TutoAugment(3, true);
			LairCityviewButton.SetActive(true);
			LairVigilanteButton.SetActive(false);
			LairMyGearButton.SetActive(false);
			LairTutorialInfoPanel .SetActive(false);
			LairRecordsLight.SetActive(false);
			LairCellOnTableObj.SetActive(false);
			LairCellOnTableRingObj.SetActive(false);
			LairMainMenuBtn.SetActive(false);
			LairComicBtn.SetActive(false);
			break;
		case 2:
			GameSettingsManager.TutorialStoreActive = false;
			TutoAugment(0, true);
			TutoAugment(1, true);
			TutoAugment(2, true);
			TutoAugment(3, true);
			LairCityviewButton.SetActive(true);
			LairMyGearButton.SetActive(false);
			LairVigilanteButton.SetActive(false);
			LairTutorialInfoPanel .SetActive(false);
			LairRecordsLight.SetActive(false);
			LairCellOnTableObj.SetActive(false);
			LairCellOnTableRingObj.SetActive(false);
			LairMainMenuBtn.SetActive(false);
			LairComicBtn.SetActive(false);
			break;
		case 3:
		case 4:
			TutoAugment(0, true);
			TutoAugment(1, true);
			TutoAugment(2, true);
			TutoAugment(3, true);
			LairCityviewButton.SetActive(true);
			LairVigilanteButton.SetActive(true);
			LairMyGearButton.SetActive(true);
			LairTutorialInfoPanel .SetActive(true);
			LairRecordsLight.SetActive(false);
			LairCellOnTableObj.SetActive(false);
			LairCellOnTableRingObj.SetActive(false);
			LairMainMenuBtn.SetActive(false);
			LairComicBtn.SetActive(false);
			GameSettingsManager.TutorialStoreActive = true;
			// Only one store slot is highlighted per call: equipment first, marked shown on the
			// way, otherwise weapons, items or social by the first set flag; if none is set all
			// four stay enabled and the step is unchanged.
			if(!GameSettingsManager.TutorialStoreEquipment)
			{
				GameSettingsManager.TutorialStoreEquipment = true;
				TutoAugment(0, true, true);
				TutoAugment(1, false);
				TutoAugment(2, false);
				TutoAugment(3, false);
			}
			else if(GameSettingsManager.TutorialStoreWeapon)
			{
				TutoAugment(0, false);
				TutoAugment(1, true, true);
				TutoAugment(2, false);
				TutoAugment(3, false);
			}
			else if(GameSettingsManager.TutorialStoreItem)
			{
				TutoAugment(0, false);
				TutoAugment(1, false);
				TutoAugment(2, true, true);
				TutoAugment(3, false);

			}
			else if(GameSettingsManager.TutorialStoreSocial)
			{
				TutoAugment(0, true);
				TutoAugment(1, true);
				TutoAugment(2, true);
				TutoAugment(3, true);

				LairTutorialInfoPanel .SetActive(false);
				MyGearGroup.SetActive(false);
				GameSettingsManager.TutorialGranade = true;
				// The social part promotes the step to 5, so the write below saves 5 and the next
				// call lands in the default full-lair branch.
				_part = 5;
			}
			break;
		default:
			GameSettingsManager.TutorialStoreActive = false;
			TutoAugment(0, true);
			TutoAugment(1, true);
			TutoAugment(2, true);
			TutoAugment(3, true);
			// Turning an active gear group off and on makes Unity run its OnDisable and OnEnable
			// again; a hidden group stays hidden.
			if(MyGearGroup.activeSelf)
			{
				MyGearGroup.SetActive(false);
				MyGearGroup.SetActive(true);
			}
			LairCityviewButton.SetActive(true);
			LairVigilanteButton.SetActive(true);
			LairMyGearButton.SetActive(true);
			LairRecordsLight.SetActive(true);
			LairMainMenuBtn.SetActive(true);
			LairComicBtn.SetActive(true);
			LairCellOnTableObj.SetActive(false);
			LairCellOnTableRingObj.SetActive(false);
			LairTutorialInfoPanel .SetActive(false);
			break;
		}
		
		// Written after the switch so the step-5 promotion is saved; otherwise the argument is
		// stored as given.
		GameSettingsManager.TutorialSection = _part;
	}

	void Update()
	{
		Timer += Time.deltaTime;
		if(IsDoingSomething && MyScene == SCENE.LAIR)
		{
			DoLairAutoAction();
		}
	}

	void DoLairAutoAction()
	{
		switch(GameSettingsManager.TutorialSection)
		{
		// The first frame shows message 0 and restarts the timer; once Timer passes 1 second,
		// message 1 appears and the tutorial moves to step 1, e.g. roughly 60 frames later at 60
		// fps.
		case 0:
			if(!LairCellMessage[0].activeSelf)
			{
				Timer = 0;
				LairCellMessage[0].SetActive(true);
			}
			else
			{
				if(Timer>1f)
				{
					Timer = 0;
					LairCellMessage[1].SetActive(true);
					GameSettingsManager.TutorialSection = 1; 
					SwitchLairTutorialPart(1);
				}
			}
			break;
		}
	}
}
