/*
 * Routes comic navigation input to a ComicMaster and, at start, sets the text of the Label child
 * under each of the back and skip colliders from LanguageManager.
 */
using UnityEngine;

public class ComicInput : MonoBehaviour {

    public ComicMaster daMaster;
    public Collider back, skip;

    private bool stillDown;

    public string m_IDSkip;
    public string m_IDBack;


    void Start()
    {
        back.transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetText(m_IDBack);
        skip.transform.Find("Label").GetComponent<UILabel>().text = LanguageManager.GetText(m_IDSkip);
    }

    public void SkipToNextPanel ()
    {
        // Next-panel requests are ignored while the master is paused, for example during its
        // one-second opening delay.
        if (!daMaster.paused)
        {

            daMaster.SkipToNextPanel();
        }
    }

    public void SkipComic ()
    {
        daMaster.SkipComic();
    }


    public void ReturnOnePanel()
    {
        daMaster.ReturnOnePanel();
    }
}
