using UnityEngine;

public class HasOptionChanged : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

    public void optionChanged ()
    {
        // This method only sets the flag and never clears it.
        GameControl.control.HasClickOption = true;
    }

    
}
