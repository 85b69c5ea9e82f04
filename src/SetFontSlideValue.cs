using UnityEngine;

public class SetFontSlideValue : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable ()
    {
        // Resyncs the slider with the saved font size each time this object is enabled.
        if(gameObject.GetComponentInChildren<UnityEngine.UI.Slider>().value != Settings.control.fontSize)
            gameObject.GetComponentInChildren<UnityEngine.UI.Slider>().value = Settings.control.fontSize;
    }
}
