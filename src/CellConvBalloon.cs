using UnityEngine;

/// <summary>
/// One chat balloon: its text label and the box sized around it.
/// </summary>
public class CellConvBalloon : MonoBehaviour
{
	public UILabel	m_label;
	public UISprite	m_box;
	// Space between the text and the edge of the box, top and bottom together.
	public int		m_padding = 14;

	public bool		isNolan;
	public float	TotalHeight;

	/// <summary>
	/// Shows the message (a language key) and returns the balloon's height.
	/// </summary>
	public float SetMessage(CellphoneData.Conversation.Message msg, int index)
	{
		name = "Balloon" + index;

		m_label.text = LanguageManager.GetText(msg.message);

		int height = m_label.height + m_padding;
		m_box.height = height;

		TotalHeight = height;
		return TotalHeight;
	}
}
