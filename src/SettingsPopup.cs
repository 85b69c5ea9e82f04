using UnityEngine;

public class SettingsPopup : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}

    public void Open ()
    {
        gameObject.SetActive (true);
    }

    public void Close ()
    {
        gameObject.SetActive (false);
    }

    /// <summary>
    /// Switches the popup between shown and hidden, the same as calling Open or Close.
    /// </summary>
    public void checkEnable ()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive (false);
        }
        else
        {
            gameObject.SetActive (true);
        }
    }
}
