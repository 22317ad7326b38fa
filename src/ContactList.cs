/*
 * Builds a vertical list of cellphone contacts from prefab rows. When a row is pressed, it
 * switches the cell panel to the chat for that contact. Each AddContact call places the new row
 * below the earlier ones and tags its button with its list index, which OnButtonPress uses to look
 * the contact up.
 */
using UnityEngine;
using System.Collections.Generic;

public class ContactList : MonoBehaviour
{
	public UILabel m_MessageLabel;
	public string m_MessageID;
	

	public CellPanelManager m_cellPanelManager;
	
	public GameObject m_contact;
	
	public Transform m_contactPanel;
	
	private List<Contacts> m_ContactsList = new List<Contacts>();
	
	/// <summary>
	/// Rows start at y 130 in panel-local units and step down 72 each; the third contact (index 2)
	/// sits at 130 - 2*72 = -14.
	/// </summary>
	private float m_ContactStartingY = 130;
	private float m_ContactHeight = 72;
	
	private void Start()
	{
		m_MessageLabel.text = LanguageManager.GetText(m_MessageID);
	}
	
	public class Contacts
	{
		public CellphoneData m_cellData;
		
		public GameObject m_Object;
		
		public Contacts(CellphoneData _cellData, GameObject _object)
		{
			m_cellData = _cellData;
			m_Object = _object;
		}
	}
	
	public void Clear()
	{
		for(int i = m_ContactsList.Count - 1; i >= 0; i--)
		{
			Destroy(m_ContactsList[i].m_Object);
		}
		
		m_ContactsList.Clear();
	}
	
	public void AddContact(CellphoneData _cellphoneData)
	{
		GameObject contact = (GameObject) Instantiate(m_contact);
		contact.transform.parent = m_contactPanel;
		contact.transform.localScale = Vector3.one;
		
		// Uses the count before this contact is added, so the first row sits at the starting y.
		contact.transform.localPosition =  new Vector3(0, m_ContactStartingY - (m_ContactsList.Count * m_ContactHeight), 0);
		
		ColliderButton button = contact.GetComponent<ColliderButton>();
		button.target = this.gameObject;
		button.id = (m_ContactsList.Count).ToString();
		
		UILabel label= contact.GetComponentInChildren<UILabel>();
		label.text = _cellphoneData.character;
			
		// The prefab needs a child named "Icon" with a UISprite. Its sprite name is the character
		// name in lower case.
		UISprite sprite = contact.transform.FindChild("Icon").gameObject.GetComponent<UISprite>();

		sprite.spriteName = _cellphoneData.character.ToLower();

		Contacts contacts = new Contacts(_cellphoneData ,contact);
		
		m_ContactsList.Add(contacts);
	}
	
	public void OnButtonPress(string id)
	{
		int index = int.Parse(id);
		m_cellPanelManager.SetState(CellPanelManager.CellphoneState.Chat, m_ContactsList[index].m_cellData.id);
	}
}
