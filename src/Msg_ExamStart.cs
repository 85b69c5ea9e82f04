/*
 * Fills the exam intro message from Settings when it starts: name, question count, ExamTime in
 * whole minutes (5400 gives "90 mins") and the pass percentage (800 of 1000 gives "80%").
 */
using UnityEngine;
using UnityEngine.UI;

public class Msg_ExamStart : MonoBehaviour {

    public Text Exam;
    public Text Questions;
    public Text Length;
    public Text Pass;

    // Use this for initialization
    void Start () {
        Exam.text = Settings.control.ExamName;
        Questions.text = Settings.control.ExamQuestions.ToString();
        Length.text = ((int)(Settings.control.ExamTime / 60)).ToString() + " mins";
        Pass.text = System.Math.Round((float)Settings.control.PassScores / Settings.control.TotalScores * 100, 2, System.MidpointRounding.AwayFromZero).ToString() + "%"; 
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
