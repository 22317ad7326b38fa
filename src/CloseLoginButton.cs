using UnityEngine;

/// <summary>
/// Closes parse forms.
/// </summary>
public class CloseLoginButton : MonoBehaviour
{

    #region constructors

    //---------------------------------
    public CloseLoginButton()
    {
    }

    #endregion

    #region API
    //---------------------------------
    void OnClick()
    {
    }

    #endregion

}
