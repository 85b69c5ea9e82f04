/*
 * Drives the start scene: on Start it sets up AdMob, builds one history entry per saved session in
 * persistent storage, fills titles from Settings and opens the practice, exam or start panel by
 * Settings' return flags. Each history file is deserialized by Load into shared fields, which the
 * loop then scores with checkIfAnswerCorrect before writing the entry's label. Deletion flows
 * through Settings.tmpdeleteFileName: a history item sets it and the confirm dialog then calls
 * DeleteSavedFile or CancelDeleteSavedFile. startGame shows the status bar and loads the practice
 * scene asynchronously while Update stretches a progress bar.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.IO;
using System.Collections.Generic;
using System;
using System.Runtime.Serialization.Formatters.Binary;

using UnityEngine.UI;
using admob;

public class StartControl : MonoBehaviour {

    /// <summary>
    /// Assigned in Start, so startExam and other callers can use it only after this Start has run.
    /// </summary>
    public static StartControl control;

	public GameObject StartUI;
    public GameObject PracticeUI;
    public GameObject ExamUI;
    public GameObject Msg_DeleteConfirm;
    public GameObject PremiumVersion;

    public Text ExamTitle;
    public Text ExamFullName;
    public Text TitlePractice;
    public Text TitleExam;

    public Sprite PracticeBackground;
    public Sprite ExamBackground;

    public GameObject prefabHistory;
    public RectTransform HistoryPanelPractice;
    public RectTransform HistoryPanelExam;

    //exam data
    public string[] UserAnswers;
    /// <summary>
    /// Together with UserAnswers, overwritten by Load for each history file in turn; element i of
    /// selectAnswers is passed as the key argument of checkIfAnswerCorrect for UserAnswers[i].
    /// </summary>
    public string[] selectAnswers;
    public bool IsEvaluated;
    public float leftTime; //剩餘時間

    /// <summary>
    /// Delete buttons of every history item, gathered so detectDeleteButtonVisible can switch them
    /// all on.
    /// </summary>
    private List<GameObject> deleteItems = new List<GameObject>();
    
    public Admob ad;

    /// <summary>
    /// Stays null until the coroutine started by startGame assigns it; Update draws the progress
    /// bar only while it is set.
    /// </summary>
    private AsyncOperation async = null;
    public GameObject StatusBar;
    public GameObject StatusPrecess;

    // Use this for initialization
    void Start () {
        control = this;

        // The banner is shown here and ShowStartUI removes it again, so it stays only while the
        // practice or exam panel is open.
        initAdmob();
        ShowBannerAD();

        PremiumVersion.SetActive(true);

		// GetFiles returns full paths, so the Contains tests below run on the whole path and the
		// IndexOf cuts keep the name from the first "Practice" or "Exam" onward, e.g. a path
		// ending in /Practice2 gives Practice2.
		string[] history = Directory.GetFiles (Application.persistentDataPath);

        foreach (var fileName in history)
        {
            // Reset before each file so its results start from defaults; Load then overwrites all
            // four.
            UserAnswers = null;
            selectAnswers = null;
            IsEvaluated = false;
            leftTime = 0;
            
            // Practice is tested first, so a path holding both words is listed only as practice.
            if (fileName.Contains("Practice"))
            {
                GameObject item1 = Instantiate(prefabHistory);
                item1.transform.SetParent(HistoryPanelPractice, false);
                // The item takes the file's name so DeleteSavedFile can find it with
                // GameObject.Find and build the file path from the same string.
                item1.name = fileName.Substring(fileName.IndexOf("Practice"));
                item1.GetComponent<Image>().sprite = PracticeBackground;
                // GetComponentsInChildren also returns the item's own Image; any Image object
                // named "delete" in the item is kept.
                Image[] images1 = item1.GetComponentsInChildren<Image>();
                foreach (Image image in images1)
                {
                    if (image.gameObject.name == "delete")
                        deleteItems.Add(image.gameObject);
                }

                Load(fileName.Substring(fileName.IndexOf("Practice")));
                int unanswer1 = 0;
                int correct1 = 0;
                // Empty entries count as unanswered and are never scored; every other entry is
                // checked against selectAnswers at the same index.
                for (int i = 0; i < UserAnswers.Length; i++)
                {
                    if (UserAnswers[i] == string.Empty)
                    {
                        unanswer1++;
                    }
                    else if (checkIfAnswerCorrect(UserAnswers[i], selectAnswers[i]))
                    {
                        correct1++;
                    }
                }
                if (IsEvaluated)
                {
                    // Percentage of all questions answered correctly, rounded to 2 places; e.g. 56
                    // correct of 70 gives 80.
                    double score = System.Math.Round((float)correct1 / UserAnswers.Length * 100, 2, System.MidpointRounding.AwayFromZero);
                    string TrueOrFalse = string.Empty;
                    // The threshold is PassScores / TotalScores * 100, which is 80 with Settings'
                    // 800 and 1000, so the 80 above passes.
                    if (score >= (float)Settings.control.PassScores / Settings.control.TotalScores * 100)
                    {
                        TrueOrFalse = "Pass";
                    }
                    else
                    {
                        TrueOrFalse = "Fail";
                    }
                    // Completed sessions show score and Pass or Fail; the time shown is the file's
                    // creation time.
                    item1.GetComponentInChildren<Text>().text = fileName.Substring(fileName.IndexOf("Practice")) + " (Completed)" + "\nScore: " + score + "%, " + TrueOrFalse + "\nupdated:" + File.GetCreationTime(fileName).ToString();
                }
                else
                {
                  
                    // Unfinished sessions show only the unanswered count.
                    item1.GetComponentInChildren<Text>().text = fileName.Substring(fileName.IndexOf("Practice")) + " (In progress)" + "\nUnanswered: " + unanswer1 + "\nupdated:" + File.GetCreationTime(fileName).ToString();
                }
            }
            else if (fileName.Contains("Exam"))
            {
                // Same listing as practice, but placed in the exam panel with the exam background.
                GameObject item2 = Instantiate(prefabHistory);
                item2.transform.SetParent(HistoryPanelExam, false);
                item2.name = fileName.Substring(fileName.IndexOf("Exam"));
                item2.GetComponent<Image>().sprite = ExamBackground;
                Image[] images2 = item2.GetComponentsInChildren<Image>();
                foreach (Image image in images2)
                {
                    if (image.gameObject.name == "delete")
                        deleteItems.Add(image.gameObject);
                }
                Load(fileName.Substring(fileName.IndexOf("Exam")));
                int unanswer2 = 0;
                int correct2 = 0;
                for (int i = 0; i < UserAnswers.Length; i++)
                {
                    if (UserAnswers[i] == string.Empty)
                    {
                        unanswer2++;
                    }
                    else if (checkIfAnswerCorrect(UserAnswers[i], selectAnswers[i]))
                    {
                        correct2++;
                    }

                }
                if (IsEvaluated)
                {
                    double score = System.Math.Round((float)correct2 / UserAnswers.Length * 100, 2, System.MidpointRounding.AwayFromZero);
                    string TrueOrFalse = string.Empty;
                    if (score >= (float)Settings.control.PassScores / Settings.control.TotalScores * 100)
                    {
                        TrueOrFalse = "Pass";
                    }
                    else
                    {
                        TrueOrFalse = "Fail";
                    }
                    item2.GetComponentInChildren<Text>().text = fileName.Substring(fileName.IndexOf("Exam")) + " (Completed)" + "\nScore: " + score + "%, " + TrueOrFalse + "\nupdated:" + File.GetCreationTime(fileName).ToString();
                }
                else
                {
                    item2.GetComponentInChildren<Text>().text = fileName.Substring(fileName.IndexOf("Exam")) + " (In progress)" + "\nunanswered: " + unanswer2 + "\nupdated:" + File.GetCreationTime(fileName).ToString();
                }
            }
        }

        ExamTitle.text = Settings.control.BrandName + ": " + Settings.control.ExamName;
        ExamFullName.text = Settings.control.ExamFullName;
        TitlePractice.text = Settings.control.ExamName;
        TitleExam.text = Settings.control.ExamName;
        Settings.control.isExamStart = false;

        detectDeleteButtonVisible();

        // Return flags are one-shot: each is cleared before its panel opens, so the next load
        // shows the start panel unless a flag is set again.
        if (Settings.control.isFromPractice)
        {
            Settings.control.isFromPractice = false;
            ShowPracticeUI();
        }
        else if (Settings.control.isFromExam)
        {
            Settings.control.isFromExam = false;
            ShowExamUI();
        }
        else
        {
            ShowStartUI();
        }
    }

    /// <summary>
    /// Without a colon in correctAnswer the strings must match exactly, so "AD" against "DA" fails.
    /// With a colon, each group is matched against the userAnswer slice of the same length at a
    /// running offset, and every letter of the group must appear in that slice; e.g. key "BDH:CEG"
    /// with "DBHGEC" checks "DBH" for B, D, H, then "GEC" for C, E, G, and returns true.
    /// </summary>
    public bool checkIfAnswerCorrect(string userAnswer, string correctAnswer)
    {
        if (correctAnswer.Contains(":"))//for multiple choice and correct answers
        {
            // An empty answer fails at once, before any slicing.
            if (userAnswer == string.Empty)
                return false;
            string[] answers = correctAnswer.Split(':');
            int index = 0;
            for (int o = 0; o < answers.Length; o++)
            {
                for (int p = 0; p < answers[o].Length; p++)
                {
                    if (userAnswer.Substring(index, answers[o].Length).Contains(answers[o][p].ToString()) == false)
                        return false;
                    
                }
                // Moves the offset past this group so the next group reads the next slice.
                index = index + answers[o].Length;
            }
            return true;
        }
        else
        {
            if (userAnswer == correctAnswer)
                return true;
        }
        return false;
    }

    public void Rate()
    {
        Application.OpenURL("market://details?id=com.pridabex.ITCertifications.Cisco.C200_125");
    }
    public void MoreExam()
    {
        Application.OpenURL("market://search?q=pub:Pridabex+Corp.");
    }

    //when app re-enter, detect the delete button is visible or not
    private void detectDeleteButtonVisible()
    {
        // Switches every collected delete button on, whatever state the prefab left it in.
        for (int i = 0; i < deleteItems.Count; i++)
        {
            deleteItems[i].SetActive(true);
        }
    }

    
    // Update is called once per frame
    void Update ()
    {
        // Bar width follows load progress from 0 to 845, e.g. 0.5 gives 422.5, while its height is
        // kept.
        if (async != null)
        {
            var rt = StatusPrecess.GetComponent<RectTransform>();
            rt.sizeDelta = new Vector2(async.progress * 845, rt.sizeDelta.y);
        }
    }

	public void ShowStartUI ()
	{
        StartUI.SetActive (true);
        PracticeUI.SetActive (false);
        ExamUI.SetActive (false);

        // The start panel carries no banner.
        RemoveBannerAD();
	}

    public void ShowPracticeUI ()
    {
        StartUI.SetActive (false);
        PracticeUI.SetActive (true);
        ExamUI.SetActive (false);

        ShowBannerAD();//we remove from exam
    }

    public void ShowExamUI ()
    {
        StartUI.SetActive (false);
        PracticeUI.SetActive (false);
        ExamUI.SetActive (true);
        ShowBannerAD();
    }

    public void ShowDeleteSavedFileConfirm ()
    {
        Msg_DeleteConfirm.SetActive (true);
    }

    public void DeleteSavedFile ()
    {
        // Empty means no pending choice, so nothing happens; otherwise the file, the history item
        // of the same name and the pending name are all removed.
        if (Settings.control.tmpdeleteFileName != string.Empty)
        {
            File.Delete (Application.persistentDataPath + "/" + Settings.control.tmpdeleteFileName);
            Destroy (GameObject.Find (Settings.control.tmpdeleteFileName));
            Settings.control.tmpdeleteFileName = string.Empty;
        }
    }

    public void CancelDeleteSavedFile ()
    {
        // Drops the pending choice so a later confirm deletes nothing.
        Settings.control.tmpdeleteFileName = string.Empty;
    }

    /// <summary>
    /// Reads persistentDataPath/fileName as ExamData and copies four of its fields;
    /// currentQuestion, markQuestions and selectQuestions are not kept.
    /// </summary>
    public void Load (string fileName)
    {
        BinaryFormatter bf = new BinaryFormatter ();
        FileStream file = File.Open (Application.persistentDataPath + "/" + fileName, FileMode.Open);
        ExamData data = (ExamData)bf.Deserialize (file);
        UserAnswers = data.UserAnswers;
        IsEvaluated = data.IsEvaluated;
        selectAnswers = data.selectAnswers;
        leftTime = data.leftTime;
        file.Close ();
    }

    /// <summary>
    /// Handlers are attached before initialising, using the Android unit ids from Settings.
    /// </summary>
    private void initAdmob ()
    {
        ad = Admob.Instance ();
        ad.bannerEventHandler += onBannerEvent;
        ad.interstitialEventHandler += onInterstitialEvent;
        ad.initAdmob (Settings.control.admobBanner_Android, Settings.control.admobInterstitial_Android);//for Android
        Debug.Log ("admob inited -------------");
    }

    /// <summary>
    /// Detaches the handlers so the ad object no longer calls into this destroyed component.
    /// </summary>
    void OnDestroy ()
    {
        if (ad != null)
        {
            ad.bannerEventHandler -= onBannerEvent;
            ad.interstitialEventHandler -= onInterstitialEvent;
        }
    }

    public void ShowBannerAD ()
    {
        // ad is null until initAdmob runs, so earlier calls do nothing.
        if (ad != null)
        {
            ad.showBannerRelative (AdSize.Banner, AdPosition.BOTTOM_CENTER, 0, "defaultBanner");//show banner at the bottom of screen
        }
    }

    public void RemoveBannerAD ()
    {
        if (ad != null)
        {
            ad.removeBanner ("defaultBanner");//remove banner
        }
    }

    public void showGoogleAd ()
    {
        // Shows an interstitial only when one is loaded; ad has no null check here, so initAdmob
        // must have run.
        if (ad.isInterstitialReady ())
        {
            ad.showInterstitial ();
        }
    }
    public void loadGoogleAd ()
    {
        // Requests an interstitial only when none is ready, so repeated calls don't start extra
        // loads.
        if (!ad.isInterstitialReady ())
        {
            ad.loadInterstitial ();
        }
    }

    private void onInterstitialEvent (string eventName, string msg)
    {
        // A new interstitial is requested right after each one closes.
        if (eventName == AdmobEvent.onAdClosed)
        {
            Admob.Instance ().loadInterstitial ();
        }
    }

    private void onBannerEvent (string eventName, string msg)
    {
        Debug.Log ("handler onAdmobBannerEvent---" + eventName + "   " + msg);
    }

    public void startGame ()
    {
        // Makes the bar visible; the coroutine then sets async, from which Update grows the bar.
        StatusBar.SetActive (true);
        StartCoroutine (LoadALevel ());
    }

    IEnumerator LoadALevel ()
    {
        // The scene name is fixed; the chosen file name travels separately in
        // Settings.startFileName.
        async = SceneManager.LoadSceneAsync ("practice");
        yield return async;
    }
    
}
