using UnityEngine;
using UnityEngine.UI;

public class GetValue_QuestionsPremium : MonoBehaviour {

    // Use this for initialization
    void Start ()
	{
        // Needs a Text on this object and Settings.control already set by the Settings object's
        // Awake.
        gameObject.GetComponent<Text> ().text = Settings.control.TotalQuestionsPro.ToString ();
    }
	
	// Update is called once per frame
	void Update () {

	}
}
