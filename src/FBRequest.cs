/*
 * Drives the social help-request popups: the Facebook login flow, a step-by-step tutorial, a
 * scrolling list of pending friend requests, and sending or accepting health and stamina help.
 * Data comes from the RequestManager singleton's FBPlayerInfo lists. CreateFriendBoxes turns
 * matching entries into FriendBox rows, and OrganizeFriendBoxes stacks them. Each row acts on its
 * own request, or AcceptAll handles every list at once. When
 * GameSettingsManager.TutorialStoreActive and TutorialStoreSocial are both true, most entry points
 * take a scripted tutorial branch instead of touching Facebook, with TutoPartOf counting the
 * steps. AllFriendBoxes is shared with FriendBox, and HelathSended plus toHelpStaminaIDs order two
 * app-request dialogs so the stamina one opens only after the health one returns.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Facebook;


public class FBRequest : MonoBehaviour
{

    public bool isLair = false; //used to make sure we arnt triggering any fb things outside the game
    /// <summary>
    /// Set by the public DisplayLogInPopUp and read in OpenRequestPopUp: when true the popup is
    /// skipped and an ask request is sent instead, stamina if isStamina is true, health otherwise.
    /// The values persist until the next public call; the parameterless overload leaves them as
    /// they are.
    /// </summary>
    public bool isAskFriendsButtControl = false;
    public bool isStamina = false;

    public GameObject LogInPopUp;
    public GameObject LogInLoadingPopUp;
    public GameObject LogInLoadingDonePopUp;
    public GameObject Overlay;
    public GameObject RequestsPopUp;
    public GameObject RequestView;
    public GameObject OngoingView;
    public GameObject RequestButton;
    public GameObject OngoingButton;

    /// <summary>
    /// Tab frames; SetRequestsActive and SetOngoingActive swap SelectedColor and UnselectedColor
    /// between them to show which view is open.
    /// </summary>
    public UISprite RequestFrame;
    public UISprite OngoingFrame;
    public Color SelectedColor;
    public Color UnselectedColor;

    //tuto
    public string TutoTextSocialA = "Tutorial_Social_A";
    public string TutoTextSocialB = "Tutorial_Social_B";
    public string TutoTextSocialC = "Tutorial_Social_C";
    public string TutoTextSocialD = "Tutorial_Social_D";
    public string TutoTextSocialE = "Tutorial_Social_E";
    public string TutoTextSocialF = "Tutorial_Social_F";
    public string TutoTextSocialG = "Tutorial_Social_G";
    public string TutoTextSocialH = "Tutorial_Social_H";
    public string TutoTextSocialI = "Tutorial_Social_I";
    public string TutoTextSocialJ = "Tutorial_Social_J";
    public string TutoTextSocialK = "Tutorial_Social_K";
    //end tuto

    public GameObject MyGrid;
    /// <summary>
    /// Prefab instantiated once per matching request entry in CreateFriendBoxes.
    /// </summary>
    public GameObject Friend_box;
    /// <summary>
    /// Live rows in display order; OrganizeFriendBoxes positions them by index, and
    /// FriendBox.OnDeleteFriendBox removes its own entry before the relayout.
    /// </summary>
    public List<FriendBox> AllFriendBoxes;
    public UIPanel ScrollViewPanel;

    public GameObject TutorialAll = null;
    public GameObject TutoOverLay = null;

    public GameObject TutorialPopUp = null;
    /// <summary>
    /// Disabled while the tutorial runs so only the colliders each step enables can be clicked;
    /// Start's non-tutorial path and the last NextTuto step re-enable them.
    /// </summary>
    public Collider[] TutoExtraCoolPopUp;

    //to cycle tuto
    public int TutoPartOf;

    public GameObject TutoExpToShow;
    public Collider TutoCollForGo;
    public Collider TutoCollCloseReq;

    public LabelLanguageSetter TutoLabelExp;
    public GameObject TutoGoBox;
    public Transform TutoTextFirstParent;
    /// <summary>
    /// Slots indexed by TutoTextActive's posText (0 to 2 in this class) and arrows indexed by
    /// arrowShow (0 to 4).
    /// </summary>
    public Transform[] TutoTextBoxPos;
    public GameObject[] TutoTextBoxArrows;


    public Collider[] TutoColShowRequest;
    public Collider TutoColOncoming;
    public Collider TutoColSend;
    public Collider TutoColAccept;


    /// <summary>
    /// False only between AcceptAll starting a health send and that send's callback;
    /// SendStaminaIfHealthSended waits on it.
    /// </summary>
    private bool HelathSended;
    /// <summary>
    /// A field rather than a local because SendStaminaIfHealthSended reads the IDs later, after
    /// AcceptAll has returned.
    /// </summary>
    private List<string> toHelpStaminaIDs;


    /// <summary>
    /// First resets the shared tutorial widgets: Go box and its collider follow showGo, every arrow
    /// is hidden and the overlay is off. Only when doit is true is the explanation placed. posText
    /// -1 parents it under TutoTextFirstParent and shows the overlay; any other value uses that
    /// slot. Example: (true, TutoTextSocialE, 1, true, 2) puts the text in slot 1, shows Go and
    /// lights arrow 2.
    /// </summary>
    void TutoTextActive(bool doit, string textToShow = "", int posText = -1, bool showGo = false, int arrowShow = -1)
    {
        TutoGoBox.SetActive(showGo);
        TutoCollForGo.enabled = showGo;

        TutoExpToShow.SetActive(doit);
        TutoLabelExp.LabelID = textToShow;
        TutoLabelExp.SetNewText(string.Empty);
        TutoOverLay.SetActive(false);

        foreach (GameObject go in TutoTextBoxArrows)
        {
            go.SetActive(false);
        }

        if (doit)
        {
            if (posText <= -1)
            {
                TutoExpToShow.transform.parent = TutoTextFirstParent;
                TutoOverLay.SetActive(true);
            }
            else
            {
                TutoExpToShow.transform.parent = TutoTextBoxPos[posText];
            }

            // Reparenting keeps the world position, so the local position is zeroed to snap the
            // text to the new parent's origin.
            TutoExpToShow.transform.localPosition = Vector3.zero;

            if (arrowShow > -1)
                TutoTextBoxArrows[arrowShow].SetActive(true);
        }

    }

    /// <summary>
    /// Only acts while both tutorial flags are set, so outside the tutorial calls from
    /// SetOngoingActive do nothing. Each step enables the one collider the player must use next,
    /// shows its text and advances TutoPartOf.
    /// </summary>
    public void NextTuto()
    {
        if (GameSettingsManager.TutorialStoreActive && GameSettingsManager.TutorialStoreSocial)
        {
            if (TutoPartOf == 0)
            {
                TutoTextActive(true, TutoTextSocialE, 1, true, 2);
                TutoPartOf++;
            }
            else if (TutoPartOf == 1)
            {
                TutoColOncoming.enabled = true;

                TutoTextActive(true, TutoTextSocialG, 1, false, 3);

                TutoPartOf++;
            }
            else if (TutoPartOf == 2)
            {
                TutoColOncoming.enabled = false;
                TutoColAccept.enabled = false;
                TutoColSend.enabled = false;
                TutoTextActive(true, TutoTextSocialH, 2, true);

                TutoPartOf++;
            }
            else if (TutoPartOf == 3)
            {
                TutoColSend.enabled = true;
                TutoTextActive(true, TutoTextSocialI, 1, false, 4);

                TutoPartOf++;
            }
            else if (TutoPartOf == 4)
            {
                TutoColAccept.enabled = true;
                TutoTextActive(true, TutoTextSocialJ, 1, false, 4);

                TutoPartOf++;
            }
            else if (TutoPartOf == 5)
            {
                // Final step: shows the closing text, drops the list of tutorial rows and
                // re-enables every collider the tutorial blocked.
                TutoColAccept.enabled = false;
                TutoTextActive(true, TutoTextSocialK, 2);

                TutoPartOf++;

                AllFriendBoxes.Clear();

                TutoCollCloseReq.enabled = true;

                foreach (Collider col in TutoExtraCoolPopUp)
                {
                    col.enabled = true;
                }

                foreach (Collider col in TutoColShowRequest)
                {
                    col.enabled = true;
                }

                // Clearing both flags ends the tutorial for good; later calls here do nothing and
                // the other methods take their Facebook branches.
                GameSettingsManager.TutorialStoreActive = false;
                GameSettingsManager.TutorialStoreSocial = false;
            }
        }
    }

    /// <summary>
    /// Does nothing unless isLair is set. In the tutorial it shows the tutorial root and intro
    /// popup with the explanation hidden and the extra colliders blocked. Otherwise it hides the
    /// tutorial, unblocks all colliders and destroys any rows already in AllFriendBoxes.
    /// </summary>
    void Start()
    {
        if (isLair)
        {

            if (GameSettingsManager.TutorialStoreActive && GameSettingsManager.TutorialStoreSocial)
            {
                TutorialAll.SetActive(true);
                TutoTextActive(false);

                TutorialPopUp.SetActive(true);
                foreach (Collider col in TutoExtraCoolPopUp)
                {
                    col.enabled = false;
                }

                return;
            }
            else
            {
                TutorialAll.SetActive(false); 

                foreach (Collider col in TutoExtraCoolPopUp)
                {
                    col.enabled = true;
                }

                foreach (Collider col in TutoColShowRequest)
                {
                    col.enabled = true;
                }

                foreach (FriendBox box in AllFriendBoxes)
                {
                    NGUITools.Destroy(box.gameObject);
                }

                AllFriendBoxes.Clear();
            }
        }
    }


    /// <summary>
    /// Run by name through Invoke 0.8 s after Connect in tutorial mode. It stands in for a finished
    /// login, opening the request popup with no Facebook call, then blocks the show-request
    /// colliders and points the player at the list with text D.
    /// </summary>
    void TutorialRequestPopUp()
    {
        OpenRequestPopUp();

        foreach (Collider col in TutoColShowRequest)
        {
            col.enabled = false;
        }

        TutoTextActive(true, TutoTextSocialD, 0, true, 1);
    }


    /// <summary>
    /// Same flow as the public overload below, except the ask flags are not reassigned.
    /// </summary>
    void DisplayLogInPopUp()
    {
        if(GameSettingsManager.TutorialStoreActive && GameSettingsManager.TutorialStoreSocial)
        {
            LogInPopUp.SetActive(true);
            Overlay.SetActive(true);

            TutorialPopUp.SetActive(false);

            TutoTextActive(true, TutoTextSocialC, 0, false, 0);
            return;
        }

        if (!FB.IsLoggedIn)
        {
            LogInPopUp.SetActive(true);
            Overlay.SetActive(true);
        }
        else
        {
            // Unlike Connect, which hands these popups to RequestManager, this already-logged-in
            // path clears them before OnLoggedIn and opens the request popup itself at once.
            RequestManager.GetInstance().LoadingPopUp = null;
            RequestManager.GetInstance().LogInLoadingDonePopUp = null;
            RequestManager.GetInstance().OnLoggedIn();
            LogInLoadingDonePopUp.SetActive(false);
            OpenRequestPopUp();
        }

    }

    /// <summary>
    /// Stores the ask flags first so OpenRequestPopUp, reached now or after login, knows whether to
    /// send an ask request instead of showing the list.
    /// </summary>
    public void DisplayLogInPopUp(bool _isAskFriendsButtControl = false, bool _isStamina = false)
    {
        isAskFriendsButtControl = _isAskFriendsButtControl;
        isStamina = _isStamina;

        // In the tutorial the login popup is shown with text C and the intro popup hidden;
        // Facebook state is never checked.
        if (GameSettingsManager.TutorialStoreActive && GameSettingsManager.TutorialStoreSocial)
        {
            LogInPopUp.SetActive(true);
            Overlay.SetActive(true);

            TutorialPopUp.SetActive(false);

            TutoTextActive(true, TutoTextSocialC, 0, false, 0);
            return;
        }

        if (!FB.IsLoggedIn)
        {
            LogInPopUp.SetActive(true);
            Overlay.SetActive(true);
        }
        else
        {
            RequestManager.GetInstance().LoadingPopUp = null;
            RequestManager.GetInstance().LogInLoadingDonePopUp = null;
            RequestManager.GetInstance().OnLoggedIn();
            LogInLoadingDonePopUp.SetActive(false);
            OpenRequestPopUp();
        }

    }

    /// <summary>
    /// In the tutorial it only swaps the login popup for the loading popup and schedules
    /// TutorialRequestPopUp. Otherwise it gives RequestManager the loading, done and overlay
    /// objects, then logs in, or reports the existing session through OnLoggedIn.
    /// </summary>
    void Connect()
    {
        if (GameSettingsManager.TutorialStoreActive && GameSettingsManager.TutorialStoreSocial)
        {
            LogInPopUp.SetActive(false);
            LogInLoadingPopUp.SetActive(true);
            Invoke("TutorialRequestPopUp",0.8f);
        }
        else
        {
            LogInPopUp.SetActive(false);
            LogInLoadingPopUp.SetActive(true);
            RequestManager.GetInstance().LoadingPopUp = LogInLoadingPopUp;
            RequestManager.GetInstance().LogInLoadingDonePopUp = LogInLoadingDonePopUp;
            RequestManager.GetInstance().Overlay = Overlay;

            if (!FB.IsLoggedIn)
            {
                RequestManager.GetInstance().LogIn();
            }
            else
            {
                RequestManager.GetInstance().OnLoggedIn();
            }
        }



    }

    /// <summary>
    /// Ignored during the tutorial so clicking the backdrop can't leave a step; otherwise it closes
    /// only the login popup, and only while it is showing.
    /// </summary>
    void OverlayClicked()
    {
        if (GameSettingsManager.TutorialStoreActive && GameSettingsManager.TutorialStoreSocial)
        {
            return;
        }

        if (LogInPopUp.activeInHierarchy)
        {
            LogInPopUp.SetActive(false);
            Overlay.SetActive(false);
        }
    }

    /// <summary>
    /// Sends an ask request through RequestManager using its stamina ask message; AskForHealth
    /// below does the same with the health message.
    /// </summary>
    void AskForStamina()
    {
        RequestManager.GetInstance().FriendRequest(RequestManager.GetInstance().MensajeParaPedirStamina, "Help me");
    }

    void AskForHealth()
    {
        RequestManager.GetInstance().FriendRequest(RequestManager.GetInstance().MensajeParaPedirHealth, "Help me");
    }

    void SetRequestsActive()
    {
        RequestFrame.color = SelectedColor;
        RequestView.SetActive(true);

        OngoingFrame.color = UnselectedColor;
        OngoingView.SetActive(false);

    }

    /// <summary>
    /// Switches to the ongoing tab; the NextTuto call advances the tutorial when this tab is
    /// clicked during steps that expect it.
    /// </summary>
    void SetOngoingActive()
    {
        RequestFrame.color = UnselectedColor;
        RequestView.SetActive(false);

        OngoingFrame.color = SelectedColor;
        OngoingView.SetActive(true);

        NextTuto(); //tuto porpose
    }


    /// <summary>
    /// Hides both loading popups and registers this component as RequestManager.referenceFBRequest
    /// before branching. Ask mode closes the popup, which also clears the help lists, and sends the
    /// ask. Otherwise the popup opens on the request tab.
    /// </summary>
    void OpenRequestPopUp()
    {
        LogInLoadingDonePopUp.SetActive(false);
        LogInLoadingPopUp.SetActive(false);
        RequestManager.GetInstance().referenceFBRequest = this;
        RequestFrame.color = SelectedColor;

        if (isAskFriendsButtControl)
        {
            CloseRequestPopUp();

            if (isStamina)
            {
                AskForStamina();
            }
            else
            {
                AskForHealth();
            }
        }
        else
        {
            RequestsPopUp.SetActive(true);
            Overlay.SetActive(true);
            RequestView.SetActive(true);
            OngoingFrame.color = UnselectedColor;
        }
    }

    /// <summary>
    /// Hides every view and the tutorial root, destroys all rows, then empties each of the four
    /// FBPlayerInfo help lists. Each list is null-checked on its own, so a missing list is skipped.
    /// </summary>
    void CloseRequestPopUp()
    {
        RequestsPopUp.SetActive(false);
        Overlay.SetActive(false);
        RequestView.SetActive(false);
        OngoingView.SetActive(false);
        OngoingFrame.color = UnselectedColor;

        TutorialAll.SetActive(false);

        foreach (FriendBox box in AllFriendBoxes)
        {
            box.gameObject.SetActive(false);
            NGUITools.Destroy(box.gameObject);
        }

        AllFriendBoxes.Clear();

        if( RequestManager.GetInstance().FBPlayerInfo.FriendsWhoHelpMeHealth != null)
        {
            RequestManager.GetInstance().FBPlayerInfo.FriendsWhoHelpMeHealth.Clear();
        }

        if (RequestManager.GetInstance().FBPlayerInfo.FriendsWhoHelpMeStamina != null)
        {
            RequestManager.GetInstance().FBPlayerInfo.FriendsWhoHelpMeStamina.Clear();
        }

        if (RequestManager.GetInstance().FBPlayerInfo.FriendsToHelpHealth != null)
        {
            RequestManager.GetInstance().FBPlayerInfo.FriendsToHelpHealth.Clear();
        }

        if (RequestManager.GetInstance().FBPlayerInfo.FriendsToHelpStamina != null)
        {
            RequestManager.GetInstance().FBPlayerInfo.FriendsToHelpStamina.Clear();
        }

    }

    /// <summary>
    /// Builds one row per pairing of a RequestList entry with a friend-list entry that has the same
    /// RequestID. "Send" rows come from FriendsToHelpHealth and FriendsToHelpStamina, "Accept" rows
    /// from the FriendsWhoHelpMe lists. Rows follow RequestList order and, within each request, the
    /// four lists in code order. The Count logs need all four lists to be non-null.
    /// </summary>
    public void CreateFriendBoxes()
    {
        Debug.Log("creating friend boxes");

        Debug.Log("requests list size: " + RequestManager.GetInstance().FBPlayerInfo.RequestList.Count);
        Debug.Log("friends to help health size: " + RequestManager.GetInstance().FBPlayerInfo.FriendsToHelpHealth.Count);
        Debug.Log("friends to help stamina size: " + RequestManager.GetInstance().FBPlayerInfo.FriendsToHelpStamina.Count);
        Debug.Log("friends who help health size: " + RequestManager.GetInstance().FBPlayerInfo.FriendsWhoHelpMeHealth.Count);
        Debug.Log("friends who help stamina size: " + RequestManager.GetInstance().FBPlayerInfo.FriendsWhoHelpMeStamina.Count);



        foreach (RequestManager.FacebookRequest request in RequestManager.GetInstance().FBPlayerInfo.RequestList)
        {
            foreach (RequestManager.FacebookFriendInfo FriendInfo in RequestManager.GetInstance().FBPlayerInfo.FriendsToHelpHealth)
            {
                if (request.RequestID.Equals(FriendInfo.RequestID))
                {
                    // The row text is the request's RequestMessage, which
                    // FriendBox.OnDeleteFriendBox later compares against the RequestManager
                    // messages to decide what to do.
                    GameObject Friend_Box = (GameObject)Instantiate(Friend_box);
                    Friend_Box.GetComponent<FriendBox>().OnCreateFriendBox(FriendInfo.UserID, FriendInfo.RequestID,
                        FriendInfo.UserName, request.RequestMessage, FriendInfo.FriendProfilePic, "Send");
                    AllFriendBoxes.Add(Friend_Box.GetComponent<FriendBox>());
                    Debug.Log("friend box created friend to help healht");
                    // Assigning transform.parent keeps world scale, so local scale is reset to 1
                    // to match the grid's scale.
                    Friend_Box.transform.parent = MyGrid.transform;
                    Friend_Box.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    // Back-reference the row uses to reach AllFriendBoxes, the layout and the
                    // scroll panel.
                    Friend_Box.GetComponent<FriendBox>().ReferenceToRequest = this;
                }
            }

            foreach (RequestManager.FacebookFriendInfo FriendInfo in RequestManager.GetInstance().FBPlayerInfo.FriendsToHelpStamina)
            {
                if (request.RequestID.Equals(FriendInfo.RequestID))
                {
                    GameObject Friend_Box = (GameObject)Instantiate(Friend_box);
                    Friend_Box.GetComponent<FriendBox>().OnCreateFriendBox(FriendInfo.UserID, FriendInfo.RequestID,
                        FriendInfo.UserName, request.RequestMessage, FriendInfo.FriendProfilePic, "Send");
                    AllFriendBoxes.Add(Friend_Box.GetComponent<FriendBox>());
                    Debug.Log("friend box created friend to help stamina");
                    Friend_Box.transform.parent = MyGrid.transform;
                    Friend_Box.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    Friend_Box.GetComponent<FriendBox>().ReferenceToRequest = this;
                }
            }

            foreach (RequestManager.FacebookFriendInfo FriendInfo in RequestManager.GetInstance().FBPlayerInfo.FriendsWhoHelpMeHealth)
            {
                if (request.RequestID.Equals(FriendInfo.RequestID))
                {
                    GameObject Friend_Box = (GameObject)Instantiate(Friend_box);
                    Friend_Box.GetComponent<FriendBox>().OnCreateFriendBox(FriendInfo.UserID, FriendInfo.RequestID,
                        FriendInfo.UserName, request.RequestMessage, FriendInfo.FriendProfilePic, "Accept");
                    AllFriendBoxes.Add(Friend_Box.GetComponent<FriendBox>());
                    Debug.Log("friend box created friend who help health");
                    Friend_Box.transform.parent = MyGrid.transform;
                    Friend_Box.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    Friend_Box.GetComponent<FriendBox>().ReferenceToRequest = this;
                }
            }

            foreach (RequestManager.FacebookFriendInfo FriendInfo in RequestManager.GetInstance().FBPlayerInfo.FriendsWhoHelpMeStamina)
            {
                if (request.RequestID.Equals(FriendInfo.RequestID))
                {
                    GameObject Friend_Box = (GameObject)Instantiate(Friend_box);
                    Friend_Box.GetComponent<FriendBox>().OnCreateFriendBox(FriendInfo.UserID, FriendInfo.RequestID,
                        FriendInfo.UserName, request.RequestMessage, FriendInfo.FriendProfilePic, "Accept");
                    AllFriendBoxes.Add(Friend_Box.GetComponent<FriendBox>());
                    Debug.Log("friend box created friend who help stamina");
                    Friend_Box.transform.parent = MyGrid.transform;
                    Friend_Box.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                    Friend_Box.GetComponent<FriendBox>().ReferenceToRequest = this;
                }
            }
        }

        Debug.Log("friend boxes created");

        // Layout runs once after all rows exist so positions follow their final order.
        OrganizeFriendBoxes();

    }

    /// <summary>
    /// Stacks rows downward from y 0 in list order, 120 units apart: three rows land at 0, -120 and
    /// -240. x and z are always 0.
    /// </summary>
    public void OrganizeFriendBoxes()
    {
        Debug.Log("organizing FriendBoxes");

        int PosYsumator = 0;

        foreach (FriendBox box in AllFriendBoxes)
        {
            box.transform.localPosition = new Vector3(0.0f, PosYsumator, 0.0f);
            PosYsumator -= 120;
        }

        Debug.Log("friend Boxes Organized");

    }

    /// <summary>
    /// Opens one Facebook app-request dialog addressed to every ID at once, reporting through
    /// HelpAllStaminaCallBack.
    /// </summary>
    private void FriendRequestGiveStamina(string Message, string[] IDs)
    {
        print("Se ha enviado ayuda a:" + IDs.ToString());
        FB.AppRequest(
                    message: Message,
                    to: IDs,
                    title: "Enviar ayuda",
                    callback: HelpAllStaminaCallBack);
    }

    /// <summary>
    /// An error result returns without retrying; success only logs.
    /// </summary>
    public void HelpAllStaminaCallBack(FBResult result)
    {
        if (result.Error != null)
        {
            return;
        }

        Debug.Log("estamina sended");

    }

    /// <summary>
    /// Health counterpart of FriendRequestGiveStamina; its callback also releases any queued
    /// stamina send.
    /// </summary>
    private void FriendRequestGiveHealth(string Message, string[] IDs)
    {
        print("Se ha enviado ayuda a:" + IDs.ToString());
        FB.AppRequest(
                    message: Message,
                    to: IDs,
                    title: "Enviar ayuda",
                    callback: HelpAllHealthCallBack);
    }

    public void HelpAllHealthCallBack(FBResult result)
    {
        // Read by SendStaminaIfHealthSended to release the queued stamina request, also when the
        // health request failed. AcceptAll resets it to false before each health send.
        HelathSended = true;

        if (result.Error != null)
        {
           return;
        }

        Debug.Log("health sended");
    }

    /// <summary>
    /// Polled by InvokeRepeating from AcceptAll. Once the health callback has run it sends the
    /// stamina dialog to the saved IDs and cancels the polling, so the two dialogs never open
    /// together.
    /// </summary>
    void SendStaminaIfHealthSended()
    {
        if (HelathSended)
        {
            FriendRequestGiveStamina(RequestManager.GetInstance().MensajeParaEnviarStamina, toHelpStaminaIDs.ToArray());
            CancelInvoke("SendStaminaIfHealthSended");

            Debug.Log("cancel invoke SendStaminaIfHealthSended");
        }
    }

    /// <summary>
    /// Handles every pending entry in four passes. Received health, then stamina help: delete each
    /// request and call Player.BuyConsumable once per entry. Then asks to answer: collect the
    /// askers' IDs and send one dialog per kind. Example: two health asks and three stamina asks
    /// open a health dialog for 2 IDs now and a stamina dialog for 3 IDs after the health callback.
    /// Finally deletes and destroys the remaining rows.
    /// </summary>
    void AcceptAll()
    {

        if (RequestManager.GetInstance().FBPlayerInfo.FriendsWhoHelpMeHealth.Count > 0)
        {

            foreach (RequestManager.FacebookFriendInfo FB_FriendReq in RequestManager.GetInstance().FBPlayerInfo.FriendsWhoHelpMeHealth)
            {
                RequestManager.GetInstance().DeleteRequests(FB_FriendReq.RequestID);

                Player.BuyConsumable(ConsumableBuyButton.ItemType.Health, DataCombatItems.CombatItemsType.Individual_Distraction, 0, 1, false);
                Debug.Log("me dieron vida");
            }

            // Cleared after the loop, since changing a List while foreach enumerates it throws.
            RequestManager.GetInstance().FBPlayerInfo.FriendsWhoHelpMeHealth.Clear();
            Debug.Log("borrando FriendsWhoHelpMeHealth, ya se dieron todas las vidas");

        }

        if (RequestManager.GetInstance().FBPlayerInfo.FriendsWhoHelpMeStamina.Count > 0)
        {

            foreach (RequestManager.FacebookFriendInfo FB_FriendReq in RequestManager.GetInstance().FBPlayerInfo.FriendsWhoHelpMeStamina)
            {
                RequestManager.GetInstance().DeleteRequests(FB_FriendReq.RequestID);

                Player.BuyConsumable(ConsumableBuyButton.ItemType.Stamina, DataCombatItems.CombatItemsType.Individual_Distraction, 0, 1, false);
                Debug.Log("me dieron stamina");
            }

            RequestManager.GetInstance().FBPlayerInfo.FriendsWhoHelpMeStamina.Clear();
            Debug.Log("borrando FriendsWhoHelpMeStamina, ya se dieron todas las staminas");

        }

        bool healthEntry = false;

        if (RequestManager.GetInstance().FBPlayerInfo.FriendsToHelpHealth.Count > 0)
        {
            List<string> toHelpHealthIDs = new List<string>();

            foreach (RequestManager.FacebookFriendInfo FB_FriendReq in RequestManager.GetInstance().FBPlayerInfo.FriendsToHelpHealth)
            {
                RequestManager.GetInstance().DeleteRequests(FB_FriendReq.RequestID);

                toHelpHealthIDs.Add(FB_FriendReq.UserID);
                Debug.Log("id to send health " + FB_FriendReq.UserID);
            }

            RequestManager.GetInstance().FBPlayerInfo.FriendsToHelpHealth.Clear();

            // healthEntry tells the stamina pass a health dialog is in flight; HelathSended is
            // reset here so the stamina poll waits for this send's callback.
            if(toHelpHealthIDs.Count > 0)
            {
                healthEntry = true;
                HelathSended = false;
                Debug.Log("health entry true");
                FriendRequestGiveHealth(RequestManager.GetInstance().MensajeParaEnviarHealth, toHelpHealthIDs.ToArray());
            }

        }

        if (RequestManager.GetInstance().FBPlayerInfo.FriendsToHelpStamina.Count > 0)
        {
            // A new list replaces the field, so a poll still pending from a previous call would
            // send these IDs.
            toHelpStaminaIDs = new List<string>();

            foreach (RequestManager.FacebookFriendInfo FB_FriendReq in RequestManager.GetInstance().FBPlayerInfo.FriendsToHelpStamina)
            {
                RequestManager.GetInstance().DeleteRequests(FB_FriendReq.RequestID);

                toHelpStaminaIDs.Add(FB_FriendReq.UserID);
                Debug.Log("id to send stamina " + FB_FriendReq.UserID);
            }

            RequestManager.GetInstance().FBPlayerInfo.FriendsToHelpStamina.Clear();

            // IDs were just collected from a non-empty list, so the else branch runs only when a
            // health dialog is pending.
            if (toHelpStaminaIDs.Count > 0 && !healthEntry)
            {
                FriendRequestGiveStamina(RequestManager.GetInstance().MensajeParaEnviarStamina, toHelpStaminaIDs.ToArray());
                Debug.Log("no entry health so just send stamina");
            }
            else
            {
                Debug.Log("activate invoke");
                // Polls every 0.1 s until HelathSended is true, which the health callback sets
                // whether or not the request succeeded.
                InvokeRepeating("SendStaminaIfHealthSended", 0.1f, 0.1f);
            }
        }

        foreach (FriendBox box in AllFriendBoxes)
        {
            // Each row's request is deleted as the row is destroyed, so no row outlives the pass.
            RequestManager.GetInstance().DeleteRequests(box.RequestID);
            NGUITools.Destroy(box.gameObject);
        }

        AllFriendBoxes.Clear();

    }

}

/// <summary>
/// One row in the request list, holding its request and sender IDs and text labels, plus a link
/// back to the FBRequest that built it.
/// </summary>
public class FriendBox : MonoBehaviour
{

    public string RequestID;
    public UILabel UserName;
    public string StrUserID;
    public UILabel Message;
    public UITexture UserPic;
    public UILabel SendOrAcceptLabel;

    public FBRequest ReferenceToRequest;

    /// <summary>
    /// A null picture is only logged; it is still assigned to UserPic.
    /// </summary>
    public void OnCreateFriendBox(string UserID, string _RequestID, string _UserName, string _Message, Texture2D _UserPic, string _SendOrAccept)
    {

        if (_UserPic == null)
        {
            Debug.Log("texture is null");
        }

        StrUserID = UserID;
        RequestID = _RequestID;
        UserName.text = _UserName;
        Message.text = _Message;
        UserPic.mainTexture = _UserPic;
        SendOrAcceptLabel.text = _SendOrAccept;

    }

    /// <summary>
    /// Removes this row with no request action, relays out the list, then toggles the scroll
    /// panel's object off and on so NGUI re-runs its enable logic for the panel.
    /// </summary>
    public void TutorialMessage()
    {
        NGUITools.Destroy(gameObject);
        ReferenceToRequest.OrganizeFriendBoxes();

        NGUITools.SetActive(ReferenceToRequest.ScrollViewPanel.gameObject, false);
        NGUITools.SetActive(ReferenceToRequest.ScrollViewPanel.gameObject, true);
    }

    /// <summary>
    /// Picks the action by comparing the shown message with RequestManager's four texts. Received
    /// health or stamina help calls Player.BuyConsumable. A friend's stamina or health ask answers
    /// that sender with FriendRequestGiveHelp. Text matching none of them has no game effect, but
    /// the row is still removed.
    /// </summary>
    public void OnDeleteFriendBox()
    {
        if (Message.text.Equals(RequestManager.GetInstance().MensajeParaEnviarHealth))
        {
            Player.BuyConsumable(ConsumableBuyButton.ItemType.Health, DataCombatItems.CombatItemsType.Individual_Distraction, 0, 1, false);
            Debug.Log("me dieron vida");
        }
        else if (Message.text.Equals(RequestManager.GetInstance().MensajeParaEnviarStamina))
        {
            Player.BuyConsumable(ConsumableBuyButton.ItemType.Stamina, DataCombatItems.CombatItemsType.Individual_Distraction, 0, 1, false);
            Debug.Log("me dieron stamina");
        }
        else if (Message.text.Equals(RequestManager.GetInstance().MensajeParaPedirStamina))
        {
            RequestManager.GetInstance().FriendRequestGiveHelp(RequestManager.GetInstance().MensajeParaEnviarStamina, StrUserID, "Facebook_AskPill");
            Debug.Log("mande Stamina a " + StrUserID + "  name: " + UserName.text);
        }
        else if (Message.text.Equals(RequestManager.GetInstance().MensajeParaPedirHealth))
        {
            RequestManager.GetInstance().FriendRequestGiveHelp(RequestManager.GetInstance().MensajeParaEnviarHealth, StrUserID, "Facebook_AskHealth");
            Debug.Log("mande vida a " + StrUserID + "  name: " + UserName.text);
        }


        // Removed from the list before OrganizeFriendBoxes so the gap closes: rows at 0, -120 and
        // -240 lose the middle one and the rest sit at 0 and -120.
        ReferenceToRequest.AllFriendBoxes.Remove(this);
        RequestManager.GetInstance().DeleteRequests(RequestID);
        NGUITools.Destroy(gameObject);
        ReferenceToRequest.OrganizeFriendBoxes();

        NGUITools.SetActive(ReferenceToRequest.ScrollViewPanel.gameObject, false);
        NGUITools.SetActive(ReferenceToRequest.ScrollViewPanel.gameObject, true);
    }
}
