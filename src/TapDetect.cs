/*
 * Handles swipes and the sliding header on the question screen. Pointer down and up on this object
 * are compared to turn horizontal swipes into GameControl back and forward calls. Start finds the
 * UI, UI2 and PanelQuestion objects by name and records their current positions as shown and 350
 * units higher as hidden; showMenu flips IsTitleShow and the arrow sprite, and Update then slides
 * all three toward the chosen positions each frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TapDetect : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Found by name in Start along with its positions, which replaces whatever the inspector held.
    /// </summary>
    public GameObject UI;
    public Vector2 UIShowPosition;
    public Vector2 UIHidePosition;

    public GameObject UI2;
    public Vector2 UI2ShowPosition;
    public Vector2 UI2HidePosition;

    public GameObject QuestionPanel;
    public Vector2 QuestionPanelShowPosition;
    public Vector2 QuestionPanelHidePosition;

    /// <summary>
    /// Set true in Start to match the recorded show positions; showMenu toggles it and Update
    /// follows it.
    /// </summary>
    public bool IsTitleShow = false;

    private Vector3 fp; //First touch position
    private Vector3 lp; //Last touch position
    /// <summary>
    /// In screen pixels; a release within this distance on both axes counts as a tap and does
    /// nothing.
    /// </summary>
    private float dragDistance = 50; //minimum distance for a swipe to be registered
    public void OnPointerDown (PointerEventData eventData)
    {
        // The Vector2 position widens to a Vector3 with z set to 0.
        fp = eventData.position;
    }

    public void OnPointerUp (PointerEventData eventData)
    {
        lp = eventData.position;
        // Example: down at (100, 300), up at (20, 320): x moved 80, more than 50 and more than the
        // y move of 20, and leftward, so forward is called; mostly vertical swipes are ignored.
        if (Mathf.Abs (lp.x - fp.x) > dragDistance || Mathf.Abs (lp.y - fp.y) > dragDistance)
        {//加mathf是為了切換到絕對值 這邊使用絕對值為了去看使用者是往左還是往右滑
            //It's a drag
            if (Mathf.Abs (lp.x - fp.x) > Mathf.Abs (lp.y - fp.y))
            {
                if (lp.x > fp.x)//If the movement was to the right)
                {   //Right swipe
                    GameControl.control.back ();
                }
                else
                {   //Left swipe
                    GameControl.control.forward ();
                }
            }
        }
    }

    //控制UI
    public void showMenu ()
    {
        // Only flips the flag and the arrow; the sliding itself happens in Update.
        IsTitleShow = !IsTitleShow;
        if (IsTitleShow)//當show menu 變成true的時候，換回向上的箭頭
        {
            // Looks up the button by the name "showMenu" on every call, so that object must be
            // active in the scene.
            GameObject.Find ("showMenu").GetComponent<Image> ().sprite = upArrow;
        }
        else
        {
            GameObject.Find ("showMenu").GetComponent<Image> ().sprite = downArrow;
        }
    }

    public Sprite upArrow;
    public Sprite downArrow;

    // Use this for initialization
    void Start ()
    {
        // Current positions are taken as the shown layout, so these objects must start in their
        // visible place.
        UI = GameObject.Find ("UI");
        UIShowPosition = UI.GetComponent<RectTransform> ().localPosition;
        UIHidePosition = new Vector2 (UI.GetComponent<RectTransform> ().localPosition.x, UI.GetComponent<RectTransform> ().localPosition.y + 350);

        //UI2 層
        UI2 = GameObject.Find ("UI2");
        UI2ShowPosition = UI2.GetComponent<RectTransform> ().localPosition;
        UI2HidePosition = new Vector2 (UI2.GetComponent<RectTransform> ().localPosition.x, UI2.GetComponent<RectTransform> ().localPosition.y + 350);

        QuestionPanel = GameObject.Find ("PanelQuestion");
        // offsetMax is the top-right corner offset, so raising its y moves the panel's top edge
        // while its bottom stays where it is.
        QuestionPanelShowPosition = QuestionPanel.GetComponent<RectTransform> ().offsetMax;
        QuestionPanelHidePosition = new Vector2 (QuestionPanel.GetComponent<RectTransform> ().offsetMax.x, QuestionPanel.GetComponent<RectTransform> ().offsetMax.y + 350);

        IsTitleShow = true;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (IsTitleShow)//就是讓上面的tip 談下來
        {
            // Only y is compared; MoveTowards never overshoots, so each value lands exactly on its
            // target and the movement stops.
            if (UI.GetComponent<RectTransform> ().localPosition.y != UIShowPosition.y|| UI2.GetComponent<RectTransform> ().localPosition.y != UI2ShowPosition.y || QuestionPanel.GetComponent<RectTransform> ().offsetMax.y != QuestionPanelShowPosition.y)
            {
                // At 1000 units per second the 350-unit slide takes 0.35 seconds; assigning a
                // Vector2 sets localPosition.z to 0.
                UI.GetComponent<RectTransform> ().localPosition = Vector2.MoveTowards (new Vector2 (UI.GetComponent<RectTransform> ().localPosition.x, UI.GetComponent<RectTransform> ().localPosition.y), UIShowPosition, 1000 * Time.deltaTime);
                UI2.GetComponent<RectTransform> ().localPosition = Vector2.MoveTowards (new Vector2 (UI2.GetComponent<RectTransform> ().localPosition.x, UI2.GetComponent<RectTransform> ().localPosition.y), UI2ShowPosition, 1000 * Time.deltaTime);
                //上方floating的 menu round

                QuestionPanel.GetComponent<RectTransform> ().offsetMax = Vector2.MoveTowards (new Vector2 (QuestionPanel.GetComponent<RectTransform> ().offsetMax.x, QuestionPanel.GetComponent<RectTransform> ().offsetMax.y), QuestionPanelShowPosition, 1000 * Time.deltaTime);
                

            }
        }

        // A separate test rather than an else, but nothing changes the flag in between, so only
        // one block runs per frame.
        if (!IsTitleShow)//如果UI隱藏不顯示 你就會往上移動
        {
            if (UI.GetComponent<RectTransform> ().localPosition.y != UIHidePosition.y || UI2.GetComponent<RectTransform> ().localPosition.y != UI2HidePosition.y || QuestionPanel.GetComponent<RectTransform> ().offsetMax.y != QuestionPanelHidePosition.y)
            {
                UI.GetComponent<RectTransform> ().localPosition = Vector2.MoveTowards (new Vector2 (UI.GetComponent<RectTransform> ().localPosition.x, UI.GetComponent<RectTransform> ().localPosition.y), UIHidePosition, 1000 * Time.deltaTime);
                UI2.GetComponent<RectTransform> ().localPosition = Vector2.MoveTowards (new Vector2 (UI2.GetComponent<RectTransform> ().localPosition.x, UI2.GetComponent<RectTransform> ().localPosition.y), UI2HidePosition, 1000 * Time.deltaTime);
                //下方的一個panel
                QuestionPanel.GetComponent<RectTransform> ().offsetMax = Vector2.MoveTowards (new Vector2 (QuestionPanel.GetComponent<RectTransform> ().offsetMax.x, QuestionPanel.GetComponent<RectTransform> ().offsetMax.y), QuestionPanelHidePosition, 1000 * Time.deltaTime);
            }
        }
    }
}
