/*
 * Shows the player's soft (Bills) or hard (Gems) currency on a UILabel and rereads it every frame,
 * so the label follows any balance change.
 */
using UnityEngine;

public class CharBarCurrencyLabel : MonoBehaviour
{
    public enum TYPE
    {
        Bills,
        Gems
    }

    public string LabelID;
    public TYPE Type;

    UILabel MyLabel;

	// Use this for initialization
	void Start ()
	{
        MyLabel = gameObject.transform.GetComponent<UILabel>();

        UpdateQuantity();
	}

    void Update()
    {
        UpdateQuantity();
    }

    private void UpdateQuantity()
    {
        switch(Type)
        {
            case TYPE.Bills:
                // N0 formats with group separators and no decimals; for example, 1234567 becomes
                // 1,234,567 in an en-US culture.
                MyLabel.text = Player.GetSoftCurrency().ToString("N0");
                break;
            case TYPE.Gems:
                MyLabel.text = Player.GetHardCurrency().ToString("N0");
                break;
        }
    }
	
}
