/*
 * Keeps one Settings object alive across scene loads and holds the exam constants, navigation
 * flags and premium flag that other scripts read through Settings.control. Awake claims the static
 * slot for the first instance, keeps it with DontDestroyOnLoad and destroys later duplicates, then
 * restores UpgradePro from IAP.data in persistent storage. LoadIAP reads that file if present;
 * otherwise it writes one holding the default true through SaveIAP, so later launches find it.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class Settings : MonoBehaviour {

    /// <summary>
    /// Read and cleared by StartControl.Start, which then opens the practice panel instead of the
    /// start panel.
    /// </summary>
    public bool isFromPractice = false;
    /// <summary>
    /// Same as isFromPractice but for the exam panel; practice wins when both are true.
    /// </summary>
    public bool isFromExam = false;
    /// <summary>
    /// StartControl.Start sets this back to false each time the start scene loads.
    /// </summary>
    public bool isExamStart = false;
    /// <summary>
    /// Only a default: Awake calls LoadIAP, which replaces it with the stored value when IAP.data
    /// exists.
    /// </summary>
    public bool UpgradePro = true;
    /// <summary>
    /// Set by startExam.startE to its GameObject's name just before StartControl.startGame loads
    /// the practice scene.
    /// </summary>
    public string startFileName;

    /// <summary>
    /// SetFontSlideValue copies this into its child Slider each time it is enabled.
    /// </summary>
    public int fontSize = 50;

    /// <summary>
    /// Name of the saved file picked for deletion; startExam.DeleteSavedHistory fills it,
    /// StartControl.DeleteSavedFile and CancelDeleteSavedFile clear it, and empty means nothing is
    /// pending.
    /// </summary>
    public string tmpdeleteFileName = string.Empty;


    /// <summary>
    /// StartControl.initAdmob passes only the two Android ids to the ad plugin.
    /// </summary>
    public string admobBanner_Android = "ca-app-pub-0000000000000000/0000000000";
    public string admobInterstitial_Android = "ca-app-pub-0000000000000000/0000000001";
    public string admobBanner_iOS = "ca-app-pub-0000000000000000/0000000002";
    public string admobInterstitial_iOS = "ca-app-pub-0000000000000000/0000000003";

    public string BrandName = "CCNA Routing and Switching";
    public string ExamName = "200-125";
    public string ExamFullName = "Interconnecting Cisco Networking Devices: Accelerated (CCNAX)";
    /// <summary>
    /// Shown as the premium question count by GetValue_QuestionsPremium.
    /// </summary>
    public int TotalQuestionsPro = 384;
    public int ExamQuestions = 70;
    /// <summary>
    /// Msg_ExamStart divides this by 60 and truncates to an int for its minutes label.
    /// </summary>
    public float ExamTime = 5400;
    /// <summary>
    /// PassScores / TotalScores * 100 is the pass percentage, 800 / 1000 giving 80; StartControl
    /// marks a completed session Pass when its rounded score reaches it.
    /// </summary>
    public int TotalScores = 1000;
    /// <summary>
    /// In the answer key below, each entry is the letters for one question, and a colon splits
    /// groups that StartControl.checkIfAnswerCorrect checks one after another.
    /// </summary>
    public int PassScores = 800;
    //here is all correct Answers
    public string[] QuestionAnswers =
    {
        "B", "AF", "C", "AD", "E",  //1-5
        "E", "A", "D", "BDH:CEG", "A",  //6-10
        "EGHBAD", "D", "AD","CF","D",   //11-15
        "ADE", "FHAK", "A", "BDE", "AE",//16-20
        "CD", "ACF", "BDE", "B", "CD",  //21-25
        "HFKA", "CAD", "C", "D", "B",//26-30
        "B","B", "ABF", "C", "C",  //31-35
        "C", "A", "D", "C", "AEF",  //36-40
        "B", "C", "B", "C", "B",  //41-45
        "A", "ACE", "BD", "BE", "BCD",  //46-50
        "DF", "C", "C", "C", "A",  //51-55
        "C", "AC", "F", "BE", "F",  //56-60
        "B", "AE", "B", "C", "D",  //61-65
        "BE", "A", "D", "ABD", "B",  //66-70
        "B", "B", "C", "AD", "AD",  //71-75
        "A", "C", "ACE", "C", "BCD",  //76-80
        "ACD", "C", "A", "D", "BCE",  //81-85
        "BCD", "B", "B", "B", "D",  //86-90
        "BCD", "D", "C", "BG", "B",  //91-95
        "D", "E", "B", "D", "BD",  //96-100
        "B", "ACD", "CF:BE:AD", "C", "C",  //101-105
        "AC", "A", "C", "GFBDA", "A", "D",  //106-111
        "D", "AD", "CE", "B", "ACE",  //112-116
        "A", "C", "E", "FDBAEC", "AD",  //117-121
        "CF", "A", "C", "B", "D",  //122-126
        "DF", "BD", "D", "A", "D",  //127-131
        "BCD", "BE", "ACE", "BDE", "A",  //132-136
        "AC", "D", "C", "B", "C",  //137-141
        "E", "C", "BC", "CE", "A",  //142-146
        "C", "C", "CD", "CD", "C",  //147-151
        "E", "B", "C", "BD", "B",  //152-156
        "A", "C", "BE", "A", "C",  //157-161
        "B", "B", "E", "D", "ADE",  //162-166
        "A", "A", "ACD", "CEDG","C",  //167-171
        "D", "D", "C", "D", "AC",  //172-176
        "B", "B", "D", "B", "BC",  //177-181
        "BD", "C", "BC", "E", "C",  //182-186
        "A", "B", "C", "D", "ACF",  //187-191
        "ABF", "AC", "ACDE", "C", "A",  //192-196
        "AB", "BDE", "C", "B", "CF",  //197-201
        "D", "B", "AC", "BC", "C",  //202-206
        "ACD", "D", "B", "BCF", "ACD",  //207-211
        "C", "D", "C", "B", "AD",  //212-216
        "C", "D", "ABD", "D", "C",  //217-221
        "A", "A", "D", "B", "A",  //222-226
        "A", "ACE", "C", "AB", "D",  //227-231
        "A", "B", "B", "D", "B",  //232-236
        "BCE", "AE", "AE", "B", "C",  //237-241
        "C", "C", "BEF", "D", "CDF",  //242-246
        "ABF", "D", "D", "C", "B",  //247-251
        "BE", "D", "BCE", "A", "BDF",  //252-256
        "B", "ABCD", "BD", "BF", "B",  //257-261
        "BD", "B", "CD", "C", "BD",  //262-266
        "CD", "AC", "D", "C", "B",  //267-271
        "DE", "EBAFC", "A", "C", "D",  //272-276
        "D", "D", "A", "ABC", "B",  //277-281
        "A", "B", "A", "C" , "D",  //282-286
        "B", "EF", "DBCA", "D", "B",  //287-291
        "D", "A", "A", "ADE", "D",  //292-296
        "D", "C", "E", "C", "ACD",  //297-301
        "BDF", "BC", "DBAE", "A", "ADF", //302-306
        "ABC", "ACD", "AB", "D", "ADF",  //307-311
        "A", "A", "A", "BD", "ABC",  //312-316
        "A", "D", "AB", "BC", "A",  //317-321
        "A", "ABC", "A", "BC", "A",  //322-326
        "DE", "ABC", "DE", "A", "BE",  //327-331
        "BCD", "A", "AB", "CD", "C",  //332-336
        "AB", "AC", "C", "AB", "A",  //337-341
        "BC", "D", "A", "A", "ABC",  //342-346
        "A", "A", "D", "A", "C",  //347-351
        "A", "A", "C", "C", "A",  //352-356
        "ACD", "ABC", "AE", "D", "A",  //357-361
        "A", "A", "AB", "D", "B",  //362-366
        "A", "D", "A", "A", "AB",  //367-371
        "AB", "A", "A", "A", "A",  //372-376
        "ABC", "D", "D", "AB", "B",  //377-381
        "AB", "BCE", "A"             //382-385
        
    };
        
    public string saveFileName = "Exam";
    /// <summary>
    /// Set by the first Awake; every other script reaches the settings through it, so this object
    /// must be awake before they use it.
    /// </summary>
    public static Settings control;

    void Awake ()
    {
        // The first instance to wake keeps the slot and survives scene changes.
        if (Settings.control == null)
        {
            DontDestroyOnLoad (gameObject);
            Settings.control = this;
        }
        else if (Settings.control != this)
        {
            // A Settings object in a later-loaded scene finds the slot taken and removes itself,
            // so only one instance remains.
            Destroy (gameObject);
        }

        // Cleared on each Awake, so a fresh launch opens the start panel; LoadIAP below then
        // replaces the UpgradePro default.
        isFromPractice = false;
        isFromExam = false;
        UpgradePro = true;
        //read date from file
        LoadIAP ();
    }

    // Use this for initialization
    void Start ()
    {
        
    }

    // Update is called once per frame
    void Update ()
    {
    }
    
    public void SaveIAP ()
    {
        // File.Create overwrites any existing IAP.data, so the file holds only the latest
        // UpgradePro.
        BinaryFormatter bf = new BinaryFormatter ();
        //Application.persistentDataPath is a string, so if you wanted you can put that into debug.log if you want to know where save games are located
        FileStream file = File.Create (Application.persistentDataPath + "/IAP.data");//you can call it anything you want
        IAPData data = new IAPData ();//我給的資料。data是什麼都可以，是自行建立的類別
        data.UpgradePro = UpgradePro;
        bf.Serialize (file, data);
        file.Close ();//關閉file
    }
    public void LoadIAP ()
    {
        // File present: its UpgradePro replaces the field; file absent: the default true is saved,
        // so the file exists from then on.
        if (File.Exists (Application.persistentDataPath + "/IAP.data"))
        {
            //exists == 東西存在
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/IAP.data", FileMode.Open);
            //讀檔file
            IAPData data = (IAPData)bf.Deserialize(file);
            UpgradePro = data.UpgradePro;
            file.Close();
        }
        else
        {
            // Written immediately so the next LoadIAP takes the file branch.
            UpgradePro = true;
            SaveIAP();
        }
    }
}

/// <summary>
/// Serializable wrapper written to IAP.data; its one field mirrors Settings.UpgradePro.
/// </summary>
[System.Serializable]
class IAPData
{
    public bool UpgradePro;
}
