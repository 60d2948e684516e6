/*
 * Tilts the player about its forward axis at tiltAmount degrees per second while exactly one side
 * key flag is set, and eases it back to no rotation when both or neither are set.
 */
using UnityEngine;

public class PlayerTiltModel : MonoBehaviour {
	Transform _transform;
    public float tiltAmount = 100f;
    public float recoverySpeed = 2f;

	void Start () {
		_transform = transform;
	}

    void LateUpdate() {
        if (PlayerMovementModel.leftKeyPressed && PlayerMovementModel.rightKeyPressed) {
            RotateBackToInitialPosition();
        }
        else if (PlayerMovementModel.leftKeyPressed) {
            _transform.Rotate(_transform.forward * tiltAmount * Time.deltaTime);
        }
        else if (PlayerMovementModel.rightKeyPressed) {
            _transform.Rotate(_transform.forward * -tiltAmount * Time.deltaTime);
        }
        else {
            RotateBackToInitialPosition();
        }
    }

    void RotateBackToInitialPosition() {
        // Each frame covers deltaTime * recoverySpeed of the remaining angle; at 0.02 and 2 that
        // is 4 percent, so the recovery slows as it nears identity.
        _transform.rotation = Quaternion.Slerp(_transform.rotation, Quaternion.identity, Time.deltaTime * recoverySpeed);
    }
}
