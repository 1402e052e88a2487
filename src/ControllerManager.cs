/*
 * Switches both rumble motors of player one's XInput gamepad fully on or fully off; the motors
 * stay in that state until the other method runs.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using XInputDotNetPure;

public class ControllerManager : MonoBehaviour {
    float vibrationForce;
    float duration;
    float sensitivity;
    float doubleTapDelay;


    void StartVibrationTest () {
        GamePad.SetVibration (PlayerIndex.One, 1f, 1f);
    }
    void StopVibrationTest () {
        GamePad.SetVibration (PlayerIndex.One, 0f, 0f);
    }


}
