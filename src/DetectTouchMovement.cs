using UnityEngine;

public class DetectTouchMovement : MonoBehaviour {

    public static float pinchDistanceDelta;

    //with two touches, one of them moving: how much the distance between them changed this frame
    public static void Calculate ()
    {
        pinchDistanceDelta = 0;
        Touch[] touches = Input.touches;
        if (touches.Length == 2 && (touches[0].phase == TouchPhase.Moved || touches[1].phase == TouchPhase.Moved))
        {
            float pinchDistance = Vector2.Distance (touches[0].position, touches[1].position);
            float prevDistance = Vector2.Distance (touches[0].position - touches[0].deltaPosition, touches[1].position - touches[1].deltaPosition);
            pinchDistanceDelta = pinchDistance - prevDistance;
        }
    }
}
