/*
 * Shows a start and end panel for a randomly chosen challenge in a fight and reports whether it
 * was won. SetStartingWindow has to run first: it spawns both panels from prefabs, picks the
 * challenge for the mission and fills in the reward icon, amount, title and description, then
 * hides the end panel. Afterwards, entering the "Anim_Victory" state checks the challenge's
 * completion flag and shows the won or failed result, while "Anim_Defeat" always shows failure.
 * Until SetStartingWindow has run, the end panel and challenge fields are null, so those states
 * cannot be handled.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChallengeWindow : MonoBehaviour
{
	GameObject StartChallengeWindow;
	GameObject EndChallengeWindow;
	private Challenge MyChallenge;

	private static Dictionary<string, int> lk;

	void Start()
	{
		// Registers this object with the state node manager; the state-name handlers below depend
		// on that registration.
		GameManager.s_current.m_stateNodeManager.AddListener(gameObject);
	}

	void OnEnterState(string _statename)
	{
		switch (_statename)
		{
			case "Action_Arrive":
				break;

			case "Anim_Victory":
				// A victory animation does not by itself win the challenge; the challenge's
				// completion flag decides between won and failed.
				CheckEndChallenge();
				break;

			case "Anim_Defeat":
				FailedChallenge();
				break;
		}
	}

	void OnExitState(string _statename)
	{
	}

	void FailedChallenge()
	{
		EndChallengeWindow.SetActive(true);
		EndChallengeWindow.transform.Find("WonOrFailed").gameObject.GetComponent<UILabel>().text = "You failed the challenge.";
		// The reward text stays hidden on failure, since no reward is given.
		EndChallengeWindow.transform.Find("TextReward").gameObject.SetActive(false);
	}

	void WonChallenge()
	{
		// The reward is granted before the panel appears, and each call grants it again.
		MyChallenge.GiveReward();
		EndChallengeWindow.SetActive(true);
		EndChallengeWindow.transform.Find("WonOrFailed").gameObject.GetComponent<UILabel>().text = "You beat the challenge!";

		// Every type other than Item, such as money or gems, uses the money icon and the quantity
		// label.
		if (MyChallenge.Reward.Type == Reward.RewardType.Item)
		{
			EndChallengeWindow.transform.Find("RewardItem").gameObject.SetActive(true);
		}
		else
		{
			EndChallengeWindow.transform.Find("RewardMoney").gameObject.SetActive(true);
			EndChallengeWindow.transform.Find("RewardMoneyQuantity").gameObject.SetActive(true);
		}
	}

	void CheckEndChallenge()
	{
		if (MyChallenge.IsCompleted)
			WonChallenge();
		else
			FailedChallenge();
	}

	public void SetStartingWindow(Confrontation _conf)
	{
		// Both panels are created at the same position; the end panel is hidden at the end of this
		// method until a result is known.
		StartChallengeWindow = (GameObject)Instantiate(Resources.LoadAssetAtPath<GameObject>("Assets/Game/Prefabs/DebugHUD/ChallengeStart.prefab"), new Vector3(2300, 350, 0), Quaternion.identity);
		EndChallengeWindow = (GameObject)Instantiate(Resources.LoadAssetAtPath<GameObject>("Assets/Game/Prefabs/DebugHUD/ChallengeEnd.prefab"), new Vector3(2300, 350, 0), Quaternion.identity);


		// The challenge depends on the mission number, so _conf.Mission must not be null.
		MyChallenge = ChallengeManager.Instance.RandomChallenge(_conf.Mission.m_nMissionNumber);

		if (MyChallenge.Reward.Type == Reward.RewardType.Item)
		{
			StartChallengeWindow.transform.Find("RewardItem").gameObject.SetActive(true);

			UISprite startSprite = StartChallengeWindow.transform.Find("RewardItem").gameObject.GetComponent<UISprite>();
			startSprite.spriteName = CustomItem.GetItemFromId(MyChallenge.Reward.RewardItem).m_ArmorWeaponsDatabase.m_imageIcon;

			UISprite endSprite = EndChallengeWindow.transform.Find("RewardItem").gameObject.GetComponent<UISprite>();
			endSprite.spriteName = CustomItem.GetItemFromId(MyChallenge.Reward.RewardItem).m_ArmorWeaponsDatabase.m_imageIcon;

			// Both sprites are sized to their atlas sprite's own width and height so the item icon
			// keeps its proportions.
			startSprite.width = startSprite.GetAtlasSprite().width;
			startSprite.height = startSprite.GetAtlasSprite().height;
			endSprite.width = endSprite.GetAtlasSprite().width;
			endSprite.height = endSprite.GetAtlasSprite().height;
		}
		else
		{
			StartChallengeWindow.transform.Find("RewardMoney").gameObject.SetActive(true);
			StartChallengeWindow.transform.Find("RewardMoneyQuantity").gameObject.SetActive(true);

			// Money shows the bills icon and any other non-item type shows gems; only the start
			// sprite is resized, while the end sprite just gets its name.
			if (MyChallenge.Reward.Type == Reward.RewardType.Money)
			{
				UISprite startSprite = StartChallengeWindow.transform.Find("RewardMoney").gameObject.GetComponent<UISprite>();
				startSprite.spriteName = "store_bills";
				startSprite.width = startSprite.GetAtlasSprite().width;
				startSprite.height = startSprite.GetAtlasSprite().height;
				EndChallengeWindow.transform.Find("RewardMoney").gameObject.GetComponent<UISprite>().spriteName = "store_bills";
			}
			else
			{
				UISprite startSprite = StartChallengeWindow.transform.Find("RewardMoney").gameObject.GetComponent<UISprite>();
				startSprite.spriteName = "store_gems";
				startSprite.width = startSprite.GetAtlasSprite().width;
				startSprite.height = startSprite.GetAtlasSprite().height;
				EndChallengeWindow.transform.Find("RewardMoney").gameObject.GetComponent<UISprite>().spriteName = "store_gems";
			}
			StartChallengeWindow.transform.Find("RewardMoneyQuantity").GetComponent<UILabel>().text = MyChallenge.Reward.Quantity.ToString();
			EndChallengeWindow.transform.Find("RewardMoneyQuantity").GetComponent<UILabel>().text = MyChallenge.Reward.Quantity.ToString();
		}

		StartChallengeWindow.transform.Find("TextTitle").gameObject.GetComponent<UILabel>().text = LanguageManager.GetText(MyChallenge.TitleId);
		EndChallengeWindow.transform.Find("TextTitle").gameObject.GetComponent<UILabel>().text = LanguageManager.GetText(MyChallenge.TitleId);
		StartChallengeWindow.transform.Find("TextDescription").gameObject.GetComponent<UILabel>().text = LanguageManager.GetText(MyChallenge.MessageId);
		// The end panel stays hidden until FailedChallenge or WonChallenge turns it on.
		EndChallengeWindow.SetActive(false);
	}
}
