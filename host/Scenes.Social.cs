// The lair's social corner: the Facebook like button and the friend-requests panel (FBRequest) with its
// login, loading and request pop-ups, its tutorial text, and the friend box that shows each request
// RequestManager reads. The lair's SocialTab and AskFriends buttons open it.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    // A button under parent that sends functionName to target when clicked (NGUI's UIButtonMessage), with a label.
    static GameObject MessageButton(string name, GameObject parent, GameObject target, string functionName, string text)
    {
        GameObject button = Obj(name, parent, typeof(BoxCollider));
        UIButtonMessage message = Add<UIButtonMessage>(button);
        message.target = target;
        message.functionName = functionName;
        Label("Label", button, text);
        return button;
    }

    static GameObject Popup(string name, GameObject parent, string text)
    {
        GameObject popup = Obj(name, parent);
        Label("Text", popup, text);
        popup.SetActive(false);
        return popup;
    }

    // The like button and the friend-requests panel, under root.
    public static FBRequest AddSocial(GameObject root)
    {
        GameObject like = Obj("FacebookLike_Button", root, typeof(BoxCollider), typeof(FacebookLikeButton));
        Add<UISprite>(Obj("Frame", like));
        Label("Label", like, "LIKE US");

        GameObject social = Obj("Social", root);
        FBRequest fb = Add<FBRequest>(social);
        fb.isLair = true;
        fb.SelectedColor = Color.white;
        fb.UnselectedColor = Color.gray;

        fb.Overlay = MessageButton("Overlay", social, social, "OverlayClicked", "");
        fb.Overlay.SetActive(false);

        fb.LogInPopUp = Popup("LogInPopUp", social, "Connect with Facebook to ask your friends for help.");
        MessageButton("Connect_Button", fb.LogInPopUp, social, "Connect", "CONNECT");
        fb.LogInLoadingPopUp = Popup("LogInLoadingPopUp", social, "Connecting...");
        fb.LogInLoadingDonePopUp = Popup("LogInLoadingDonePopUp", social, "Connected.");
        MessageButton("Done_Button", fb.LogInLoadingDonePopUp, social, "DisplayLogInPopUp", "OK");

        // The requests popup: the ask tab (RequestView) and the tab of requests received (OngoingView).
        fb.RequestsPopUp = Obj("RequestsPopUp", social);
        fb.RequestButton = MessageButton("Request_Tab", fb.RequestsPopUp, social, "SetRequestsActive", "ASK FRIENDS");
        fb.RequestFrame = Add<UISprite>(Obj("Frame", fb.RequestButton));
        fb.OngoingButton = MessageButton("Ongoing_Tab", fb.RequestsPopUp, social, "SetOngoingActive", "REQUESTS");
        fb.OngoingFrame = Add<UISprite>(Obj("Frame", fb.OngoingButton));
        GameObject close = MessageButton("CloseRequests_Button", fb.RequestsPopUp, social, "CloseRequestPopUp", "CLOSE");
        fb.RequestView = Obj("RequestView", fb.RequestsPopUp);
        MessageButton("AskStamina_Button", fb.RequestView, social, "AskForStamina", "ASK FOR STAMINA");
        MessageButton("AskHealth_Button", fb.RequestView, social, "AskForHealth", "ASK FOR HEALTH");
        fb.OngoingView = Obj("OngoingView", fb.RequestsPopUp);
        fb.ScrollViewPanel = Add<UIPanel>(Obj("ScrollView", fb.OngoingView));
        fb.MyGrid = Obj("Grid", fb.ScrollViewPanel.gameObject, typeof(UIGrid));
        GameObject acceptAll = MessageButton("AcceptAll_Button", fb.OngoingView, social, "AcceptAll", "ACCEPT ALL");
        fb.OngoingView.SetActive(false);
        fb.RequestView.SetActive(false);
        fb.RequestsPopUp.SetActive(false);

        fb.Friend_box = Engine.BuildAsset(() => FriendBoxPrefab("Friend_box", "OnDeleteFriendBox"));
        fb.AllFriendBoxes = new List<FriendBox>();

        // The social tutorial's text box, its places and arrows, and two sample boxes (removed outside the tutorial).
        fb.TutorialAll = Obj("TutorialAll", social);
        fb.TutoOverLay = Obj("TutoOverLay", fb.TutorialAll);
        fb.TutorialPopUp = Popup("TutorialPopUp", fb.TutorialAll, "");
        Add<LabelLanguageSetter>(fb.TutorialPopUp.transform.Find("Text").gameObject).LabelID = fb.TutoTextSocialA;
        MessageButton("Tuto_Button", fb.TutorialPopUp, social, "DisplayLogInPopUp", "FRIENDS");
        fb.TutoTextFirstParent = Obj("TutoTextFirstParent", fb.TutorialAll).transform;
        fb.TutoExpToShow = Obj("TutoText", fb.TutoTextFirstParent.gameObject);
        Add<UILabel>(fb.TutoExpToShow);
        fb.TutoLabelExp = Add<LabelLanguageSetter>(fb.TutoExpToShow);
        fb.TutoGoBox = MessageButton("TutoGo_Button", fb.TutorialAll, social, "NextTuto", "GO");
        fb.TutoCollForGo = fb.TutoGoBox.GetComponent<BoxCollider>();
        fb.TutoTextBoxPos = new Transform[3];
        for (int i = 0; i < 3; i++) fb.TutoTextBoxPos[i] = Obj("TutoTextPos" + i, fb.TutorialAll).transform;
        fb.TutoTextBoxArrows = new GameObject[5];
        for (int i = 0; i < 5; i++) fb.TutoTextBoxArrows[i] = Obj("TutoArrow" + i, fb.TutorialAll);
        fb.TutoColShowRequest = new Collider[0];
        fb.TutoExtraCoolPopUp = new Collider[] { fb.RequestButton.GetComponent<BoxCollider>(), fb.Overlay.GetComponent<BoxCollider>() };
        fb.TutoColOncoming = fb.OngoingButton.GetComponent<BoxCollider>();
        fb.TutoColSend = fb.RequestButton.GetComponent<BoxCollider>();
        fb.TutoColAccept = acceptAll.GetComponent<BoxCollider>();
        fb.TutoCollCloseReq = close.GetComponent<BoxCollider>();
        for (int i = 0; i < 2; i++)
        {
            GameObject sample = FriendBoxPrefab("TutoFriend_box" + i, "TutorialMessage");
            sample.transform.parent = fb.MyGrid.transform;
            FriendBox box = sample.GetComponent<FriendBox>();
            box.ReferenceToRequest = fb;
            box.UserName.text = "Friend";
            box.SendOrAcceptLabel.text = i == 0 ? "Send" : "Accept";
            fb.AllFriendBoxes.Add(box);
        }
        return fb;
    }

    // One request received: the friend's name, picture and message, and a button that answers it.
    static GameObject FriendBoxPrefab(string name, string answer)
    {
        GameObject go = Obj(name);
        FriendBox box = Add<FriendBox>(go);
        box.UserName = Label("UserName", go);
        box.Message = Label("Message", go);
        box.UserPic = Add<UITexture>(Obj("UserPic", go));
        GameObject button = Obj("Answer_Button", go, typeof(BoxCollider));
        UIButtonMessage message = Add<UIButtonMessage>(button);
        message.target = go;
        message.functionName = answer;
        box.SendOrAcceptLabel = Label("Label", button);
        return go;
    }
}
