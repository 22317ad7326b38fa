/*
 * On click, blanks the text of every listed label.
 */
using UnityEngine;

public class LabelClearer : MonoBehaviour {

    public UILabel[] labels;

    void OnClick()
    {
        for (int i = 0; i < labels.Length; i++)
        {
            labels[i].text = string.Empty;
        }
    }
}
