/*
 * Pinch-zooms the object named EnlargeImage each LateUpdate, adding 0.005 to its x and y scale per
 * unit of DetectTouchMovement.pinchDistanceDelta, e.g. 20 gives +0.1.
 */
using UnityEngine;

public class UIZoomImage : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {

    }

    void LateUpdate ()
    {
        float scale = 0;
        DetectTouchMovement.Calculate ();
        if (Mathf.Abs (DetectTouchMovement.pinchDistanceDelta) > 0)
            scale = DetectTouchMovement.pinchDistanceDelta;

        // Scaling runs freely between 0.5 and 3; outside that range only a pinch back toward it is
        // applied.
        if ((GameObject.Find ("EnlargeImage").GetComponent<RectTransform> ().localScale.x < 3 && GameObject.Find ("EnlargeImage").GetComponent<RectTransform> ().localScale.x > 0.5f)
              || (GameObject.Find ("EnlargeImage").GetComponent<RectTransform> ().localScale.x > 3 && scale < 0)
              || (GameObject.Find ("EnlargeImage").GetComponent<RectTransform> ().localScale.x < 0.5f && scale > 0))
        {

            GameObject.Find ("EnlargeImage").GetComponent<RectTransform> ().localScale = GameObject.Find ("EnlargeImage").GetComponent<RectTransform> ().localScale + new Vector3 (0.005f, 0.005f, 0) * scale;
        }
    }
}
