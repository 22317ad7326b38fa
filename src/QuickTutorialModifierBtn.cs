using UnityEngine;

/// <summary>
/// Temp class. Script used to advance in the tutorial quickly. Don't apply this script to any working game object!
/// </summary>
public class QuickTutorialModifierBtn : MonoBehaviour {

    /// <summary>
    /// If set to true, when btn is clicked the player wil advance to stage '10' in the tutorial.
    /// </summary>
    public bool bFinishTutorial;

	void OnClick () 
	{
        if (bFinishTutorial)
        {           
            // Jumps straight to tutorial stage 10 and sets the cellphone status object to fully
            // unlocked.
            GameSettingsManager.TutorialSection = 10;
            GameSettingsManager.CellphoneStatus NewStatus = new GameSettingsManager.CellphoneStatus(2);
            NewStatus.UnlockPorcentage = 100;

            //Test code, gives the player lots of both currencies.
            GameSettingsManager.SoftCurrency = 999999;
            // Credits the "Diamonds" currency through Unibill on every click while the flag is
            // set, so repeated clicks add up.
            Unibiller.CreditBalance("Diamonds", 500);


        }
	}
}
