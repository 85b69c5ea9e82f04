using UnityEngine;

public class startExam : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void startE ()
    {
        // The button's object name is the saved file name. Settings keeps it across the scene load
        // that starts next.
        Settings.control.startFileName = gameObject.name;
        
        StartControl.control.startGame ();
        
    }
    public void DeleteSavedHistory ()
    {
		// The file is deleted only after confirmation, in StartControl.DeleteSavedFile.
		Settings.control.tmpdeleteFileName = gameObject.name;
        StartControl.control.ShowDeleteSavedFileConfirm ();
    }
}
