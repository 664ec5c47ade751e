using UnityEngine;

/// <summary>
/// Two-finger gestures: how far the fingers pinched and turned since their last points.
/// </summary>
public class GestureController : MonoBehaviour
{
    public static float pinchDistanceDelta; // Change of the distance between the fingers
    public static float turnAngleDelta; // Change of the angle of the line through them, in degrees

    public static void Calculate()
    {
        pinchDistanceDelta = 0f;
        turnAngleDelta = 0f;

        if (Input.touchCount != 2)
        {
            return;
        }

        Touch first = Input.GetTouch(0);
        Touch second = Input.GetTouch(1);
        Vector2 firstBefore = first.position - first.deltaPosition;
        Vector2 secondBefore = second.position - second.deltaPosition;

        pinchDistanceDelta = (first.position - second.position).magnitude - (firstBefore - secondBefore).magnitude;

        float turn = Angle(first.position, second.position) - Angle(firstBefore, secondBefore);
        turnAngleDelta = (turn + 540f) % 360f - 180f; // Shortest way round
    }

    private static float Angle(Vector2 from, Vector2 to)
    {
        return Mathf.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg;
    }
}
