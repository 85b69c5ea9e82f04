/*
 * Each test gets a fresh temporary folder and writes session files there with BinaryFormatter. It
 * then points PERSISTENT_DATA_PATH at that folder, destroys every object left by earlier tests,
 * resets Settings.control and captures console output before building the start scene. Commands go
 * through Player.Run, which must accept each one, and the assertions read objects, their texts and
 * the captured output.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// the scripts keep static singletons
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// What the app does, through the player's own scenes and commands, then the rules it rests on.
public class JobTests
{
    /// <summary>
    /// Stored as selectAnswers in every session; a session's UserAnswers are scored against it.
    /// </summary>
    static readonly string[] Correct = { "B", "AF", "C", "AD", "E" };
    /// <summary>
    /// xUnit makes a new instance for each test, so every test gets its own folder.
    /// </summary>
    readonly string dir = Directory.CreateTempSubdirectory ().FullName;
    readonly StringWriter output = new StringWriter ();

    void Save (string name, object data)
    {
        using (var file = File.Create (Path.Combine (dir, name)))
            new BinaryFormatter ().Serialize (file, data);
    }

    /// <summary>
    /// One answer per question, and an empty string means the question is unanswered.
    /// </summary>
    static ExamData Session (int current, bool evaluated, params string[] answers)
    {
        return new ExamData { currentQuestion = current, IsEvaluated = evaluated, UserAnswers = answers, selectAnswers = Correct };
    }

    void Launch ()
    {
        // Set before Player.Start, since the data path reads this variable on every use.
        Environment.SetEnvironmentVariable ("PERSISTENT_DATA_PATH", dir);
        // Destroyed directly, so objects kept across scene loads go too.
        foreach (var gameObject in Engine.Objects.ToArray ())
            UnityEngine.Object.Destroy (gameObject);
        // Static fields outlive the destroyed objects, so the previous test's Settings has to be
        // cleared.
        Settings.control = null;
        Console.SetOut (output);
        Player.Start ();
    }

    // practice session Practice1 of three questions, opened at the given one
    void OpenPractice (int current)
    {
        Save ("Practice1", Session (current, false, "", "", ""));
        Launch ();
        // The click's own frame plus three more make four, at a quarter of load progress each.
        // That finishes the load and builds the practice scene.
        Run ("click Practice1 startE", "frames 3");
    }

    static void Run (params string[] lines)
    {
        foreach (var line in lines)
            Assert.True (Player.Run (line), line);
    }

    /// <summary>
    /// Finds inactive objects too, and throws when none has the name, unlike GameObject.Find.
    /// </summary>
    static GameObject Find (string name) { return Engine.Objects.First (o => o.name == name); }
    static string TextOf (string name) { return Find (name).GetComponent<Text> ().text; }
    static string ItemText (string name) { return Find (name).transform.GetChild (0).gameObject.GetComponent<Text> ().text; }
    static bool Active (string name) { return Find (name).activeInHierarchy; }

    [Fact]
    public void LaunchListsSavedSessionsAndWritesIAP ()
    {
        Save ("Practice1", Session (1, false, "B", "", ""));
        Save ("Exam1", Session (1, false, "B", "AF", ""));
        Launch ();
        Assert.Same (Find ("HistoryPanelPractice").transform, Find ("Practice1").transform.parent);
        Assert.Same (Find ("HistoryPanelExam").transform, Find ("Exam1").transform.parent);
        // Practice1 has one answer of three and Exam1 has two, hence 2 and 1 unanswered.
        Assert.StartsWith ("Practice1 (In progress)\nUnanswered: 2\n", ItemText ("Practice1"));
        Assert.StartsWith ("Exam1 (In progress)\nunanswered: 1\n", ItemText ("Exam1"));
        Assert.Equal ("CCNA Routing and Switching: 200-125", TextOf ("ExamTitle"));
        Assert.Equal ("200-125", TextOf ("TitlePractice"));
        Assert.True (Active ("StartUI") && !Active ("PracticeUI") && !Active ("ExamUI"));
        // With no IAP.data saved, UpgradePro is on and the file gets written.
        Assert.True (Settings.control.UpgradePro && File.Exists (Path.Combine (dir, "IAP.data")));
    }

    [Fact]
    public void SavedIAPIsReadBack ()
    {
        Save ("IAP.data", new IAPData { UpgradePro = false });
        Launch ();
        Assert.False (Settings.control.UpgradePro);
    }

    [Fact]
    public void EvaluatedSessionPassesFromThePassMarkUp ()
    {
        // Against Correct, Practice1 gets 4 of 5 right (80%, the pass mark) and Exam1 gets 3 of 5
        // (60%).
        Save ("Practice1", Session (1, true, "B", "AF", "C", "AD", "A"));
        Save ("Exam1", Session (1, true, "B", "AF", "C", "A", "A"));
        Launch ();
        Assert.StartsWith ("Practice1 (Completed)\nScore: 80%, Pass\n", ItemText ("Practice1"));
        Assert.StartsWith ("Exam1 (Completed)\nScore: 60%, Fail\n", ItemText ("Exam1"));
    }

    [Fact]
    public void PanelsShowOneAtATimeWithTheBannerOffOnStart ()
    {
        Launch ();
        Run ("click StartControl ShowPracticeUI");
        Assert.True (!Active ("StartUI") && Active ("PracticeUI") && !Active ("ExamUI"));
        // The text after the last "removed" must contain the banner being shown, so the latest
        // banner event is a showing.
        Assert.Contains ("[ad] banner defaultBanner shown", output.ToString ().Split ("removed").Last ());
        Run ("click StartControl ShowExamUI");
        Assert.True (!Active ("StartUI") && !Active ("PracticeUI") && Active ("ExamUI"));
        Run ("click StartControl ShowStartUI");
        Assert.True (Active ("StartUI") && !Active ("PracticeUI") && !Active ("ExamUI"));
        Assert.Contains ("[ad] banner defaultBanner removed", output.ToString ().Split ("shown").Last ());
    }

    [Fact]
    public void DeleteRemovesSessionOnlyWhenConfirmed ()
    {
        Save ("Practice1", Session (1, false, ""));
        Launch ();
        Run ("click StartControl ShowPracticeUI", "click Practice1 DeleteSavedHistory");
        Assert.True (Active ("Msg_DeleteConfirm"));
        Run ("click StartControl CancelDeleteSavedFile", "click StartControl DeleteSavedFile");
        Assert.True (File.Exists (Path.Combine (dir, "Practice1")) && GameObject.Find ("Practice1") != null);
        Run ("click Practice1 DeleteSavedHistory", "click StartControl DeleteSavedFile");
        Assert.False (File.Exists (Path.Combine (dir, "Practice1")) || GameObject.Find ("Practice1") != null);
    }

    [Fact]
    public void OpeningSessionShowsProgressThenItsSavedQuestion ()
    {
        Save ("Practice1", Session (2, false, "", "", ""));
        Launch ();
        var settings = Settings.control;
        Run ("click Practice1 startE");
        Assert.True (Active ("StatusBar"));
        // After one frame the load is at 0.25, and the bar is that fraction of 845 wide.
        Assert.Equal (0.25f * 845, Find ("StatusPrecess").GetComponent<RectTransform> ().sizeDelta.x);
        Run ("frames 3");
        Assert.Equal ("Question 2/3", TextOf ("QuestionNumber"));
        // The same Settings survives the load, while StartControl is gone along with the start
        // scene.
        Assert.Same (settings, GameObject.Find ("Settings").GetComponent<Settings> ());
        Assert.DoesNotContain (Engine.Objects, o => o.name == "StartControl");
    }

    [Fact]
    public void StoreLinksOpenTheMarket ()
    {
        Launch ();
        Run ("click StartControl Rate", "click StartControl MoreExam");
        Assert.Contains ("OpenURL: market://details?id=", output.ToString ());
        Assert.Contains ("OpenURL: market://search?q=", output.ToString ());
    }

    [Fact]
    public void ClosedInterstitialLoadsTheNext ()
    {
        Launch ();
        Assert.Contains ("handler onAdmobBannerEvent---onAdLoaded   defaultBanner", output.ToString ());
        Run ("click StartControl loadGoogleAd", "click StartControl showGoogleAd");
        // The ad library raises onAdClosed right after showing, and the app loads the next
        // interstitial in reply.
        Assert.Contains ("[ad] interstitial shown\n[ad] interstitial loaded\n", output.ToString ());
    }

    [Fact]
    public void ExamFactsComeFromSettings ()
    {
        Launch ();
        Run ("click StartControl ShowExamUI");
        Assert.Equal (new[] { "200-125", "70", "90 mins", "80%", "384" }, new[] { "Exam", "Questions", "Length", "Pass", "QuestionsPremium" }.Select (TextOf));
    }

    [Fact]
    public void SettingsPopupPutsFontSizeOnItsSliderEachTimeItOpens ()
    {
        Launch ();
        Run ("click SettingsPopup Open");
        Assert.Equal (50, Find ("FontSize").GetComponent<Slider> ().value);
        Settings.control.fontSize = 30;
        // After Close, checkEnable shows the popup again with the new size, and a second
        // checkEnable hides it.
        Run ("click SettingsPopup Close", "click SettingsPopup checkEnable");
        Assert.Equal (30, Find ("FontSize").GetComponent<Slider> ().value);
        Run ("click SettingsPopup checkEnable");
        Assert.False (Active ("SettingsPopup"));
    }

    [Fact]
    public void HideButtonInAndroidHidesItsObject ()
    {
        Launch ();
        Assert.False (Find ("ExitButton").activeSelf);
    }

    [Fact]
    public void ReadVCELogsEachInteger ()
    {
        using (var writer = new BinaryWriter (File.Create (Path.Combine (dir, "Isaca.vce"))))
        {
            // BinaryWriter writes each int as four little-endian bytes, and readVCE logs 5 and -2
            // each on its own line.
            writer.Write (5);
            writer.Write (-2);
        }
        Launch ();
        Assert.Contains ("\n5\n-2\n", output.ToString ());
    }

    [Fact]
    public void SwipeMovesOneQuestionWithinTheSession ()
    {
        OpenPractice (1);
        // A right swipe on question 1 stays put, and a 100-unit left swipe moves forward. 60 left
        // moves nothing, alone or with 100 up. Question 3 is the end, and a right swipe goes back.
        Run ("swipe PanelQuestion 500 500 600 500");
        Assert.Equal ("Question 1/3", TextOf ("QuestionNumber"));
        Run ("swipe PanelQuestion 500 500 400 500", "swipe PanelQuestion 500 500 460 500", "swipe PanelQuestion 500 500 440 600");
        Assert.Equal ("Question 2/3", TextOf ("QuestionNumber"));
        Run ("swipe PanelQuestion 500 500 400 500", "swipe PanelQuestion 500 500 400 500");
        Assert.Equal ("Question 3/3", TextOf ("QuestionNumber"));
        Run ("swipe PanelQuestion 500 500 600 500");
        Assert.Equal ("Question 2/3", TextOf ("QuestionNumber"));
    }

    [Fact]
    public void ShowMenuSlidesTheBarsUpAndBack ()
    {
        OpenPractice (1);
        Run ("click PanelQuestion showMenu", "frames 20");
        Assert.Equal ("downArrow", Find ("showMenu").GetComponent<Image> ().sprite.name);
        // Both bars rise by 350 from 860 and 700, and the panel's top offset rises by the same
        // 350, from -200 to 150.
        Assert.Equal (new[] { 1210f, 1050f }, new[] { "UI", "UI2" }.Select (name => Find (name).transform.localPosition.y));
        Assert.Equal (150, Find ("PanelQuestion").GetComponent<RectTransform> ().offsetMax.y);
        Run ("click PanelQuestion showMenu", "frames 20");
        Assert.Equal ("upArrow", Find ("showMenu").GetComponent<Image> ().sprite.name);
        Assert.Equal (860, Find ("UI").transform.localPosition.y);
    }

    [Fact]
    public void ReviewItemOpensItsQuestion ()
    {
        OpenPractice (1);
        // click reaches the hidden panel and calls the GameObject's own SetActive before GotoQ
        // runs.
        Run ("click ReviewPanel SetActive true", "click ReviewItem2 GotoQ");
        Assert.False (Active ("ReviewPanel"));
        Assert.Equal ("Question 3/3", TextOf ("QuestionNumber"));
    }

    [Fact]
    public void ChangedOptionIsNoted ()
    {
        OpenPractice (1);
        Run ("click Option optionChanged");
        Assert.True (GameControl.control.HasClickOption);
    }

    [Fact]
    public void PinchScalesTheImageWithinItsBounds ()
    {
        OpenPractice (1);
        // Each 100 of pinch adds 0.5 to the scale, taking it from 1 to 1.5. 400 more reaches 3.5,
        // a further 100 leaves it there, and -100 brings it back to 3.
        Run ("pinch 100");
        Assert.Equal (1.5f, Find ("EnlargeImage").transform.localScale.x);
        Run ("pinch 400", "pinch 100");
        Assert.Equal (3.5f, Find ("EnlargeImage").transform.localScale.x);
        Run ("pinch -100");
        Assert.Equal (3f, Find ("EnlargeImage").transform.localScale.x);
        // one touch, or two that do not move, is no pinch
        Input.touches = new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2 (9, 0) } };
        DetectTouchMovement.Calculate ();
        Assert.Equal (0, DetectTouchMovement.pinchDistanceDelta);
        // Both touches are in the default phase, Began, so neither counts as moving.
        Input.touches = new[] { new Touch { deltaPosition = new Vector2 (9, 0) }, new Touch { position = new Vector2 (1, 1) } };
        DetectTouchMovement.Calculate ();
        Assert.Equal (0, DetectTouchMovement.pinchDistanceDelta);
    }

    [Fact]
    public void AnswerIsCheckedWholeOrByGroup ()
    {
        // Created with new, outside any object, since checkIfAnswerCorrect needs no scene.
        var sc = new StartControl ();
        Assert.True (sc.checkIfAnswerCorrect ("AF", "AF"));
        // A whole answer must match in order, so FA is not AF.
        Assert.False (sc.checkIfAnswerCorrect ("FA", "AF"));
        // The same six letters pass as HBD then GEC but fail as BDC then HEG. So each
        // colon-separated group is matched against its own span of the answer, in any order within
        // that span.
        Assert.True (sc.checkIfAnswerCorrect ("HBDGEC", "BDH:CEG"));
        Assert.False (sc.checkIfAnswerCorrect ("BDCHEG", "BDH:CEG"));
        // An empty answer is wrong, whether the key is grouped or single.
        Assert.False (sc.checkIfAnswerCorrect ("", "BDH:CEG"));
        Assert.False (sc.checkIfAnswerCorrect ("", "B"));
    }
}
