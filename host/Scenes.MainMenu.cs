// scn_MainMenu: the start-up data (InitData), new game / continue, guest play, the sign-up, Facebook
// and password-recovery forms, log out, reset all, the options sliders and the debug confrontation picker.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    static partial void RegisterMainMenu() { Engine.RegisterScene("scn_MainMenu", MainMenu); }

    // A label child "Label" whose text LabelLanguageSetter fills from the language file.
    static UILabel TextLabel(GameObject parent, string labelId, string text)
    {
        UILabel label = Label("Label", parent, text);
        Add<LabelLanguageSetter>(label.gameObject).LabelID = labelId;
        return label;
    }

    static void MainMenu()
    {
        InitData init = Add<InitData>(Obj("InitData"));
        init.TypeOfTutorialBlock = new List<TypeOfBlock>();
        init.NumberOfTutorialBlock = new List<NumberOfBlock>();
        AddTutorialBlocks(init.TypeOfTutorialBlock, init.NumberOfTutorialBlock);
        init.dragAllScreen = true;

        GameObject root = Obj("UI Root");
        Add<Camera>(Obj("Camera", root));

        MainMenuBackground background = Add<MainMenuBackground>(Obj("MainMenuBackground", root));
        background.oldTexture = Add<UITexture>(Obj("Background", background.gameObject));
        background.texture = new Texture2D(2, 2);

        Add<ChangeUIPanel>(Obj("Overlay", root));
        GameObject loading = Obj("WebLoadingSprite", root, typeof(TweenScale));
        Add<UISpriteAnimation>(Obj("Loading", loading, typeof(UISprite)));

        // New game / continue: the code writes this label's text itself.
        GameObject newGame = Obj("NEW_GAME", root, typeof(ChangeToStartConfrontationScene));
        UILabel newGameLabel = Label("Label", newGame, "NEW GAME");

        // The buttons that show and hide the forms; Close_Button clicks ButtonLoginToggler.
        Obj("ButtonIntroFaceToggler", root, typeof(ToggleForms));
        Obj("ButtonLoginToggler", root, typeof(ToggleForms));
        Obj("FormsDisabler", root, typeof(ToggleForms));

        // The login form: its button plays as a guest.
        GameObject loginForm = Obj("LoginForm", root);
        LoginButton login = Add<LoginButton>(Obj("SignUp_Button", loginForm));
        login.userInput = Add<UIInput>(Obj("LoginUser", loginForm));
        login.passwordInput = Add<UIInput>(Obj("LoginPassword", loginForm));
        TextLabel(login.gameObject, "menu_login", "LOG IN");
        Obj("Close_Button", loginForm, typeof(ToggleForms));

        // The sign-up form (a Parse account).
        GameObject signupForm = Obj("SignupForm", root, typeof(TweenPosition));
        FacebookSignupButton signup = Add<FacebookSignupButton>(Obj("Signup_Button", signupForm));
        Add<UISprite>(Obj("Frame", signup.gameObject));
        signup.userInput = Add<UIInput>(Obj("UserInput", signupForm));
        signup.passwordInput = Add<UIInput>(Obj("PasswordInput", signupForm));
        signup.emailInput = Add<UIInput>(Obj("EmailInput", signupForm));
        signup.form = signupForm;
        TextLabel(signup.gameObject, "menu_signup", "SIGN UP");

        TextLabel(Obj("FacebookLogin_Button", root, typeof(FacebookLoginButton)), "menu_facebook", "FACEBOOK");

        GameObject recoverForm = Obj("RecoverForm", root);
        RecoverParsePass recover = Add<RecoverParsePass>(Obj("Recover_Button", recoverForm));
        recover.mailInput = Add<UIInput>(Obj("RecoverMail", recoverForm));
        TextLabel(recover.gameObject, "menu_recover", "RECOVER");

        ParseLogout logout = Add<ParseLogout>(Obj("Logout_Button", root));
        logout.newGameLabel = newGameLabel;
        TextLabel(logout.gameObject, "menu_logout", "LOG OUT");

        ResetAllStuff reset = Add<ResetAllStuff>(Obj("ResetAll_Button", root));
        reset.newGameLabel = newGameLabel;
        reset.FacebookLabel = GameObject.Find("FacebookLogin_Button");
        TextLabel(reset.gameObject, "menu_reset", "RESET");

        // Options: each slider moves on a drag and then sends its own name to OptionsPanel.
        OptionsMenu options = Add<OptionsMenu>(Obj("OptionsPanel", root));
        TextLabel(options.gameObject, "menu_options", "OPTIONS");
        options.sliderFx = Obj("SoundFX", options.gameObject, typeof(UISlider), typeof(SliderButton)).GetComponent<UISlider>();
        TextLabel(options.sliderFx.gameObject, "menu_sounds", "SOUNDS");
        options.sliderMusic = Obj("Music", options.gameObject, typeof(UISlider), typeof(SliderButton)).GetComponent<UISlider>();
        TextLabel(options.sliderMusic.gameObject, "menu_music", "MUSIC");

        // The debug jump to any confrontation.
        LoadConforntationPopup popup = Add<LoadConforntationPopup>(Obj("LoadConfrontationPopup", root));
        popup.missionList = Add<UIPopupList>(Obj("MissionList", popup.gameObject));
        popup.confrontationList = Add<UIPopupList>(Obj("ConfrontationList", popup.gameObject));
        popup.GoButton = Add<UIButton>(Obj("Go", popup.gameObject));
    }
}
