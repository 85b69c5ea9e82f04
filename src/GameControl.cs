/*
 * Tracks which question the practice scene shows. Awake publishes the instance in the static
 * control, and Start reads the saved position and the question count from the file
 * Settings.control.startFileName names. back, forward and backFromReview then move within 1..count
 * or close the review panel before rewriting the "Question n/count" label.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class GameControl : MonoBehaviour {

    public static GameControl control;

    public int currentQuestion = 1; //1-based
    public bool HasClickOption = false;

    public GameObject ReviewPanel;
    public Text QuestionNumber;

    private int totalQuestions;

    void Awake ()
    {
        control = this;
    }

    // Use this for initialization
    void Start ()
    {
        //open the saved session chosen in the start scene
        BinaryFormatter bf = new BinaryFormatter ();
        FileStream file = File.Open (Application.persistentDataPath + "/" + Settings.control.startFileName, FileMode.Open);
        ExamData data = (ExamData)bf.Deserialize (file);
        file.Close ();
        currentQuestion = data.currentQuestion;
        // The count is the number of stored answers, so three answers give "Question n/3".
        totalQuestions = data.UserAnswers.Length;
        ShowQuestion ();
    }

    public void back ()
    {
        // At the first or last question the number stays put, but the label is still redrawn.
        if (currentQuestion > 1)
            currentQuestion--;
        ShowQuestion ();
    }

    public void forward ()
    {
        if (currentQuestion < totalQuestions)
            currentQuestion++;
        ShowQuestion ();
    }

    public void backFromReview ()
    {
        ReviewPanel.SetActive (false);
        ShowQuestion ();
    }

    private void ShowQuestion ()
    {
        QuestionNumber.text = "Question " + currentQuestion + "/" + totalQuestions;
    }
}
