using UnityEngine;

public class GoToQuestion : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

    public void GotoQ ()
    {
        // The parent's name must have an integer from character 10 on, and one is added. A tail of
        // "4" opens question 5.
        GameControl.control.currentQuestion = int.Parse (gameObject.GetComponentInParent<RectTransform> ().name.Substring (10)) + 1;
        GameControl.control.backFromReview ();
    }
}
