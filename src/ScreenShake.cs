/*
 * On start, sends its curve and shakeTime to the main camera; the default SendMessage logs an
 * error if the camera lacks either receiver.
 */
using UnityEngine;

public class ScreenShake : MonoBehaviour
{
    public AnimationCurve curve;
    public float shakeTime = 0.5f;

    // Use this for initialization
    void Start()
    {
        Camera.main.gameObject.SendMessage("SetShakeCurve", curve);
        Camera.main.gameObject.SendMessage("ShakeCamera", shakeTime);
    }
}
