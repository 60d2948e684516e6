using UnityEngine;
using System.Collections;

//This script is connected to a specific menu button that you use to change the field of vision of the camera anytime you want
public class FieldOfVisionButton : MonoBehaviour {
    public Camera _camera;
    public UILabel buttonLabel; //Label component of the menu button so we can change the button name accordingly
    private float targetFOV = 45f; //default FOV
    
    public void ToggleFieldOfVision() {
        // Cancels a running interpolation so two tweens do not fight over the camera.
        StopAllCoroutines(); //stops coroutine so that the FOV doesn't misbehave in case you change the setting really fast
        // Cycle: 45, 80, 120, 170, 20, then back to 45. Any other value stays unchanged.
        switch ((int) targetFOV) { //cycle around all possible FOV values
            case 45:
                targetFOV = 80f;
                break;
            case 80:
                targetFOV = 120f;
                break;
            case 120:
                targetFOV = 170f;
                break;
            case 170:
                targetFOV = 20f;
                break;
            case 20:
                targetFOV = 45f;
                break;
        }
        buttonLabel.text = "FOV: " + targetFOV.ToString(); //change label text
        StartCoroutine("InterpolateToNewTargetFOV"); //un-needed but just to make the FOV change in a nice way
    }

    public IEnumerator InterpolateToNewTargetFOV() { //un-needed but just to make the FOV change in a nice way
        while (true) {
            // Moves up to 200 degrees per second, so 45 to 80 takes about 0.18 s.
            _camera.fieldOfView = Mathf.MoveTowards(_camera.fieldOfView , targetFOV , Time.deltaTime * 200);
            if (_camera.fieldOfView == targetFOV) { //stop coroutine once it reaches the target
                // Exact equality holds because MoveTowards returns the target once within one
                // step.
                StopAllCoroutines();
            }
            yield return null;
        }
    }
}
