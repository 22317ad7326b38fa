/*
 * Opens the bank on MyBtn or MyGemsBtn, chosen by the isDiamonds flag of the
 * QuickButtonEnablerDisabler on this object, and logs a BankOpened event either way.
 */
using UnityEngine;

public class CurrencyActivatorBtn : MonoBehaviour {
    public CurrencyBarButton MyBtn;
    public CurrencyBarButton MyGemsBtn;

    void OnClick()
    {
        if (!this.gameObject.GetComponent<QuickButtonEnablerDisabler>().isDiamonds)
        {
            MyBtn.StartOrange = true;
            MyGemsBtn.StartOrange = false;
            // OnEnable is called directly so the highlight shows at once.
            MyBtn.OnEnable();
        }
        else
        {
            MyBtn.StartOrange = false;
            MyGemsBtn.StartOrange = true;
            MyGemsBtn.OnEnable();
        }
        LorlabexPlugins.GetInstance().FlurryTrackEvent("BankOpened");
  }
}
