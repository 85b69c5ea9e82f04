// The two scenes, built from code as their scene files would build them; sprites are blank placeholders.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Any name but "practice" builds the start scene. Player.Start hands this method to
    /// Engine.BuildScene, so finished scene loads come here.
    /// </summary>
    public static void Build (string scene)
    {
        if (scene == "practice")
            BuildPractice ();
        else
            BuildStart ();
    }

    static GameObject Make (string name, Transform parent = null, bool active = true)
    {
        var gameObject = new GameObject (name);
        // The parent is set first, then the active flag. An object made inactive wakes none of the
        // scripts added to it later until it is shown.
        gameObject.transform.SetParent (parent, false);
        gameObject.SetActive (active);
        return gameObject;
    }

    static Text Label (string name, Transform parent)
    {
        return Make (name, parent).AddComponent<Text> ();
    }

    static RectTransform Rect (GameObject gameObject)
    {
        return gameObject.GetComponent<RectTransform> ();
    }

    static void BuildStart ()
    {
        // Added first, so its Awake and OnEnable run before any other script of the scene exists.
        Make ("Settings").AddComponent<Settings> ();
        // Its fields are filled after AddComponent, so its Awake and OnEnable see them null. Its
        // Start, on the first frame, sees them set.
        var sc = Make ("StartControl").AddComponent<StartControl> ();
        var canvas = Make ("Canvas").transform;

        sc.StartUI = Make ("StartUI", canvas);
        sc.ExamTitle = Label ("ExamTitle", sc.StartUI.transform);
        sc.ExamFullName = Label ("ExamFullName", sc.StartUI.transform);
        sc.PremiumVersion = Make ("PremiumVersion", sc.StartUI.transform);
        Label ("QuestionsPremium", sc.PremiumVersion.transform).gameObject.AddComponent<GetValue_QuestionsPremium> ();

        sc.PracticeUI = Make ("PracticeUI", canvas);
        sc.TitlePractice = Label ("TitlePractice", sc.PracticeUI.transform);
        sc.HistoryPanelPractice = Rect (Make ("HistoryPanelPractice", sc.PracticeUI.transform));
        sc.PracticeBackground = new Sprite { name = "PracticeBackground" };

        sc.ExamUI = Make ("ExamUI", canvas);
        sc.TitleExam = Label ("TitleExam", sc.ExamUI.transform);
        sc.HistoryPanelExam = Rect (Make ("HistoryPanelExam", sc.ExamUI.transform));
        sc.ExamBackground = new Sprite { name = "ExamBackground" };
        var examStart = Make ("Msg_ExamStart", sc.ExamUI.transform).AddComponent<Msg_ExamStart> ();
        examStart.Exam = Label ("Exam", examStart.transform);
        examStart.Questions = Label ("Questions", examStart.transform);
        examStart.Length = Label ("Length", examStart.transform);
        examStart.Pass = Label ("Pass", examStart.transform);

        sc.Msg_DeleteConfirm = Make ("Msg_DeleteConfirm", canvas, false);
        sc.StatusBar = Make ("StatusBar", canvas, false);
        sc.StatusPrecess = Make ("StatusPrecess", sc.StatusBar.transform);
        // The progress bar starts 0 wide and 40 high. The tests expect it to be 0.25 × 845 wide
        // one frame after a session is opened.
        Rect (sc.StatusPrecess).sizeDelta = new Vector2 (0, 40);

        // Hidden, so its two scripts stay asleep until something activates the popup.
        var popup = Make ("SettingsPopup", canvas, false);
        popup.AddComponent<SettingsPopup> ();
        popup.AddComponent<SetFontSlideValue> ();
        Make ("FontSize", popup.transform).AddComponent<Slider> ();

        Make ("ExitButton", canvas).AddComponent<HideButtonInAndroid> ();
        Make ("readVCE").AddComponent<readVCE> ();

        // the prefab asset, kept out of the scene's view
        sc.prefabHistory = Make ("prefabHistory", Make ("Prefabs", null, false).transform);
        sc.prefabHistory.AddComponent<Image> ();
        sc.prefabHistory.AddComponent<startExam> ();
        Label ("Text", sc.prefabHistory.transform);
        Make ("delete", sc.prefabHistory.transform).AddComponent<Image> ();
    }

    static void BuildPractice ()
    {
        // GameControl.Awake publishes the instance at once. Its Start, which reads the session,
        // runs in the same frame that built this scene.
        var gc = Make ("GameControl").AddComponent<GameControl> ();
        var canvas = Make ("Canvas").transform;

        var ui = Make ("UI", canvas);
        // Resting heights of the two bars; in the tests, showMenu raises them to 1210 and 1050.
        ui.transform.localPosition = new Vector3 (0, 860, 0);
        var menu = Make ("showMenu", ui.transform).AddComponent<Image> ();
        Make ("UI2", canvas).transform.localPosition = new Vector3 (0, 700, 0);

        var panel = Make ("PanelQuestion", canvas);
        // A top offset of -200, which the menu turns into 150.
        Rect (panel).offsetMax = new Vector2 (0, -200);
        var tap = panel.AddComponent<TapDetect> ();
        // One Sprite serves as both the up arrow and the menu's first picture, so the menu starts
        // out showing upArrow.
        tap.upArrow = menu.sprite = new Sprite { name = "upArrow" };
        tap.downArrow = new Sprite { name = "downArrow" };
        gc.QuestionNumber = Label ("QuestionNumber", panel.transform);
        Make ("Option", panel.transform).AddComponent<HasOptionChanged> ();

        gc.ReviewPanel = Make ("ReviewPanel", canvas, false);
        // Their scripts stay asleep until the hidden panel is shown. In the tests, ReviewItem2
        // opens question 3.
        for (int i = 0; i < 3; i++)
            Make ("ReviewItem" + i, gc.ReviewPanel.transform).AddComponent<GoToQuestion> ();

        var enlarge = Make ("EnlargeImage", canvas);
        enlarge.AddComponent<Image> ();
        enlarge.AddComponent<UIZoomImage> ();
    }
}
