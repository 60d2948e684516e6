/*
 * Moves the player inside a rectangle bounded by LevelManager.levelConstraints, where one of four
 * walls, GameManager.currentPlane, acts as the floor. Gravity and lateral input only change a
 * private position vector, and the Move coroutine copies it to the transform each frame, while the
 * boundary checks read the transform. Lateral moves speed up through an inertia value that drops
 * back to zero when direction 0 is sent. Corner triggers and Flip180Degrees change the current
 * plane and turn the RotationReference child, and the static key flags set through SetKeyPressed
 * decide which corner turn applies.
 */
using UnityEngine;
using System.Collections;

public class PlayerMovementModel : MonoBehaviour {
	public Transform meshTransform;
	/// <summary>
	/// _rotationReference is the child named "RotationReference"; plane changes rotate it rather
	/// than the player's own transform.
	/// </summary>
	private Transform _transform, _rotationReference;

	public float translateSpeed; //movement inputs in each space are dependent on 2 things' position: the players position as well as the plane settings
	public float speedClamp;
	public float gravityMagnitude;
	/// <summary>
	/// Scales lateral speed between 0 and 1; it starts at 0 and returns to 0 whenever
	/// TranslateLaterally gets direction 0.
	/// </summary>
	private float inertia;

	/// <summary>
	/// Gravity, lateral moves and ResetPosition all edit this vector; Move writes it to the
	/// transform, so a direct transform write elsewhere lasts only until Move's next step.
	/// </summary>
	private Vector3 position = Vector3.zero;
	/// <summary>
	/// Static so PlayerTiltModel can read them; both begin false, and SetInitialState clears them
	/// again.
	/// </summary>
	public static bool rightKeyPressed, leftKeyPressed = false;

	/*events*/
	public delegate void OnSpawnHandler(Transform _t, Transform _rotationReference);
	public static event OnSpawnHandler TriggerOnSpawn;
    /**/

    /*enabling, disabling and destroying*/
	void OnEnable() {
		SubscribeToEvents();
		SetInitialState();
	}

	void OnDisable() {
		UnsubscribeToEvents();
		// Copies the player's current rotation onto the rotation reference as the component is
		// disabled.
		_rotationReference.rotation = _transform.rotation;
	}

	void OnDestroy() {
		UnsubscribeToEvents();
	}
    /**/

    /*events*/
	void SubscribeToEvents() {
		// ResetPosition runs on each death event only while this is registered; OnDisable and
		// OnDestroy both remove it.
		PlayerBlockInteractionModel.TriggerOnDeath += ResetPosition;
	}

	void UnsubscribeToEvents() {
		PlayerBlockInteractionModel.TriggerOnDeath -= ResetPosition;
	}
    /**/

	void Start () {
        // Repeats the reset done by OnEnable, then starts the three per-frame loops; without Move,
        // gravity and lateral input never reach the transform.
        SetInitialState();
        StartCoroutine("Move");
		StartCoroutine("InterpolateInertia");
		StartCoroutine("ApplyGravity");
	}

	void SetInitialState() {
		_transform = transform;
        _rotationReference = _transform.FindChild("RotationReference");

		// Every enable or start puts the player back on the ground plane with no key held.
		GameManager.currentPlane = VelociboxPlane.ground;
		leftKeyPressed = false;
		rightKeyPressed = false;
	}

	void ActivateTriggerOnSpawn() {
		// Passes the player transform and the rotation reference to each TriggerOnSpawn
		// subscriber.
		TriggerOnSpawn(_transform, _rotationReference);
	}

	void ResetPosition() {
		// Only the target position is zeroed; Move shows it on the next frame.
		position = Vector3.zero;
	}

	void LateUpdate() {
        SideToSideConstraints();
	}

	/// <summary>
	/// position is written to the transform each frame, so gravity and lateral input accumulate
	/// into it.
	/// </summary>
	IEnumerator Move() { //exists to avoid moving the player in any function whose execution does not happen every frame
		while(true) {
			_transform.position = position;
			yield return null;
		}
	}

	/// <summary>
	/// Direction -1 and 1 map to axes differently per plane: -1 lowers x on the ground but raises x
	/// on the ceiling, and raises y on the left wall but lowers y on the right. The step is inertia
	/// * translateSpeed * deltaTime clamped to ±speedClamp; inertia 0.5, translateSpeed 10 and
	/// deltaTime 0.02 give 0.1. Values other than -1, 0 and 1 move nothing.
	/// </summary>
	public void TranslateLaterally(int _direction) {
		switch (GameManager.currentPlane) {
			case VelociboxPlane.ground:
				if (_direction == -1) {
					// The limit check reads the transform rather than position, so the step that
					// crosses the limit still completes and only later steps are refused.
					if (_transform.position.x > -LevelManager.levelConstraints.x) {
						position.x -= Mathf.Clamp(inertia * translateSpeed * Time.deltaTime, -speedClamp , speedClamp);
					}
				}
				else if (_direction == 1) {
					if (_transform.position.x < LevelManager.levelConstraints.x) {
						position.x += Mathf.Clamp(inertia * translateSpeed * Time.deltaTime, -speedClamp , speedClamp);
					}
				}
				break;
			case VelociboxPlane.left:
				if (_direction == -1) {
					if (_transform.position.y < LevelManager.levelConstraints.y) {
						position.y += Mathf.Clamp(inertia * translateSpeed * Time.deltaTime, -speedClamp , speedClamp);
					}
				}
				else if (_direction == 1) {
					if (_transform.position.y > -LevelManager.levelConstraints.y) {
						position.y -= Mathf.Clamp(inertia * translateSpeed * Time.deltaTime, -speedClamp , speedClamp);
					}
				}
				break;
			case VelociboxPlane.right:
				if (_direction == -1) {
					if (_transform.position.y > -LevelManager.levelConstraints.y) {
						position.y -= Mathf.Clamp(inertia * translateSpeed * Time.deltaTime, -speedClamp , speedClamp);
					}
				}
				else if (_direction == 1) {
					if (_transform.position.y < LevelManager.levelConstraints.y) {
						position.y += Mathf.Clamp(inertia * translateSpeed * Time.deltaTime, -speedClamp , speedClamp);
					}
				}
				break;
			case VelociboxPlane.ceiling:
				if (_direction == -1) {
					if (_transform.position.x < LevelManager.levelConstraints.x) {
						position.x += Mathf.Clamp(inertia * translateSpeed * Time.deltaTime, -speedClamp , speedClamp);
					}
				}
				else if (_direction == 1) {
					if (_transform.position.x > -LevelManager.levelConstraints.x) {
						position.x -= Mathf.Clamp(inertia * translateSpeed * Time.deltaTime, -speedClamp , speedClamp);
					}
				}
				break;
			default:
				break;
		}
		// Direction 0 means no input; dropping inertia to 0 makes the next move start slowly
		// again.
		if (_direction == 0) {
			ResetInertia();
		}
	}

	/// <summary>
	/// Raises inertia by 2 * fixedDeltaTime on every rendered frame; with fixedDeltaTime 0.02 that
	/// is 0.04 a frame, so inertia goes from 0 to 1 in 25 frames.
	/// </summary>
	IEnumerator InterpolateInertia() {
		while(true) {
			if (inertia < 1) {
				inertia = Mathf.MoveTowards(inertia , 1 , Time.fixedDeltaTime * 2);
			}
			else {
				inertia = 1;
			}
			yield return null;
		}
	}

	void ResetInertia() {
		inertia = 0;
	}

	/// <summary>
	/// Only -1 and 1 change a flag; the flags drive corner turns here and the tilt in
	/// PlayerTiltModel.
	/// </summary>
	public void SetKeyPressed(int _direction , bool _isPressed) {
		if (_direction == -1) {
			leftKeyPressed = _isPressed;
		}
		else if (_direction == 1) {
			rightKeyPressed = _isPressed;
		}
	}

	/// <summary>
	/// Switches to the opposite wall and gives the rotation reference a half turn about z; position
	/// is untouched, so gravity then pulls the player across to the new floor.
	/// </summary>
	public void Flip180Degrees() {
		switch (GameManager.currentPlane) {
			case VelociboxPlane.ground:
				GameManager.currentPlane = VelociboxPlane.ceiling;
				break;
			case VelociboxPlane.ceiling:
				GameManager.currentPlane = VelociboxPlane.ground;
				break;
			case VelociboxPlane.left:
				GameManager.currentPlane = VelociboxPlane.right;
				break;
			case VelociboxPlane.right:
				GameManager.currentPlane = VelociboxPlane.left;
				break;
			default:
				break;
		}
		_rotationReference.Rotate(Vector3.forward * 180);
	}

	/// <summary>
	/// Runs on each physics step while the player overlaps a corner trigger; the collider's tag
	/// picks which corner to check.
	/// </summary>
	void OnTriggerStay(Collider other) {
		switch (other.tag) {
			case "TopLeftCorner":
				CheckAndDetermine90DegreesFlipCondition(Corner.topLeft);
				break;
			case "TopRightCorner":
				CheckAndDetermine90DegreesFlipCondition(Corner.topRight);
				break;
			case "BottomLeftCorner":
				CheckAndDetermine90DegreesFlipCondition(Corner.bottomLeft);
				break;
			case "BottomRightCorner":
				CheckAndDetermine90DegreesFlipCondition(Corner.bottomRight);
				break;
			default:
				break;
		}
	}

    /// <summary>
    /// A _direction of 1 turns +90 degrees about z, and -1 turns -90 degrees.
    /// </summary>
    void Flip90DegreesAndSetPlane(float _direction , VelociboxPlane _newPlane) {
        GameManager.currentPlane = _newPlane;
        _rotationReference.Rotate(Vector3.forward * 90 * _direction);
    }

	/// <summary>
	/// A turn happens only when the current plane and the held key both lead around that corner; at
	/// the top left, for example, left held on the left wall moves the player to the ceiling. The
	/// plane changes at once, so later OnTriggerStay calls in the same corner do not repeat that
	/// turn; only the other key can turn the player back.
	/// </summary>
	void CheckAndDetermine90DegreesFlipCondition(Corner corner) {
		switch (corner) {
			case Corner.topLeft:
				if (GameManager.currentPlane == VelociboxPlane.left && leftKeyPressed) {
					Flip90DegreesAndSetPlane(-1 , VelociboxPlane.ceiling);
				}
				else if (GameManager.currentPlane == VelociboxPlane.ceiling && rightKeyPressed) {
					Flip90DegreesAndSetPlane(1 , VelociboxPlane.left);
				}
				break;
			case Corner.topRight:
				if (GameManager.currentPlane == VelociboxPlane.right && rightKeyPressed) {
					Flip90DegreesAndSetPlane(1 , VelociboxPlane.ceiling);
				}
				else if (GameManager.currentPlane == VelociboxPlane.ceiling && leftKeyPressed) {
					Flip90DegreesAndSetPlane(-1 , VelociboxPlane.right);
				}
				break;
			case Corner.bottomLeft:
				if (GameManager.currentPlane == VelociboxPlane.left && rightKeyPressed) {
					Flip90DegreesAndSetPlane(1 , VelociboxPlane.ground);
				}
				else if (GameManager.currentPlane == VelociboxPlane.ground && leftKeyPressed) {
					Flip90DegreesAndSetPlane(-1 , VelociboxPlane.left);
				}
				break;
			case Corner.bottomRight:
				if (GameManager.currentPlane == VelociboxPlane.right && leftKeyPressed) {
					Flip90DegreesAndSetPlane(-1 , VelociboxPlane.ground);
				}
				else if (GameManager.currentPlane == VelociboxPlane.ground && rightKeyPressed) {
					Flip90DegreesAndSetPlane(1 , VelociboxPlane.right);
				}
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Each frame, moves position toward the current floor wall at gravityMagnitude units per
	/// second while the transform is short of it; past the wall it nudges the transform 0.1 back
	/// inside, and exactly on the wall neither branch runs.
	/// </summary>
	IEnumerator ApplyGravity() {
		while(true) {
			switch (GameManager.currentPlane) {
				case VelociboxPlane.ground:
					if (_transform.position.y > -LevelManager.levelConstraints.y) {
						position.y -= gravityMagnitude * Time.deltaTime;
					}
                    else if (_transform.position.y < -LevelManager.levelConstraints.y) {
                        // Writing the transform is undone next frame by Move, which sets the
                        // transform from position again.
                        _transform.position = new Vector3(_transform.position.x , -LevelManager.levelConstraints.y + 0.1f , 0f);
                    }
                    break;
				case VelociboxPlane.ceiling:
                    if (_transform.position.y < LevelManager.levelConstraints.y) {
						position.y += gravityMagnitude * Time.deltaTime;
                    }
                    else if (_transform.position.y > LevelManager.levelConstraints.y) {
                        _transform.position = new Vector3(_transform.position.x , LevelManager.levelConstraints.y - 0.1f , 0f);
                    }
                    break;
				case VelociboxPlane.left:
                    if (_transform.position.x > -LevelManager.levelConstraints.x) {
						position.x -= gravityMagnitude * Time.deltaTime;
                    }
                    else if (_transform.position.x < -LevelManager.levelConstraints.x) {
                        _transform.position = new Vector3(-LevelManager.levelConstraints.x + 0.1f , _transform.position.y , 0f);
                    }
                    break;
				case VelociboxPlane.right:
                    if (_transform.position.x < LevelManager.levelConstraints.x) {
						position.x += gravityMagnitude * Time.deltaTime;
                    }
                    else if (_transform.position.x > LevelManager.levelConstraints.x) {
                        _transform.position = new Vector3(LevelManager.levelConstraints.x - 0.1f , _transform.position.y , 0f);
                    }
                    break;
				default:
					break;
			}
			yield return null;
		}
	}
		
	/// <summary>
	/// Past a side limit, the transform jumps to one unit inside the matching corner of the current
	/// floor; with levelConstraints (10, 5) on the ground, x -10.5 becomes (-9, -4, 0). Only the
	/// transform is set, not position.
	/// </summary>
	void SideToSideConstraints() { //constrain position.x so that the player can be seen on screen at all times. Checks for every plane
		switch (GameManager.currentPlane) { //do not check for position.y because it's pretty much constraint by design
			case VelociboxPlane.ground:
				if (_transform.position.x < -LevelManager.levelConstraints.x) {
					_transform.position = new Vector3(-LevelManager.levelConstraints.x + 1 , -LevelManager.levelConstraints.y + 1 , 0);
				}
				if (_transform.position.x > LevelManager.levelConstraints.x) {
					_transform.position = new Vector3(LevelManager.levelConstraints.x - 1 , -LevelManager.levelConstraints.y + 1 , 0);
				}
				break;
			case VelociboxPlane.ceiling:
				if (_transform.position.x < -LevelManager.levelConstraints.x) {
					_transform.position = new Vector3(-LevelManager.levelConstraints.x + 1 , LevelManager.levelConstraints.y - 1 , 0);
				}
				if (_transform.position.x > LevelManager.levelConstraints.x) {
					_transform.position = new Vector3(LevelManager.levelConstraints.x - 1 , LevelManager.levelConstraints.y - 1 , 0);
				}
				break;
			case VelociboxPlane.left:
				if (_transform.position.y < -LevelManager.levelConstraints.y) {
					_transform.position = new Vector3(-LevelManager.levelConstraints.x + 1 , -LevelManager.levelConstraints.y + 1 , 0);
				}
				if (_transform.position.y > LevelManager.levelConstraints.y) {
					_transform.position = new Vector3(-LevelManager.levelConstraints.x + 1 , LevelManager.levelConstraints.y - 1 , 0);
				}
				break;
			case VelociboxPlane.right:
				if (_transform.position.y < -LevelManager.levelConstraints.y) {
					_transform.position = new Vector3(LevelManager.levelConstraints.x -1 , -LevelManager.levelConstraints.y + 1 , 0);
				}
				if (_transform.position.y > LevelManager.levelConstraints.y) {
					_transform.position = new Vector3(LevelManager.levelConstraints.x - 1 , LevelManager.levelConstraints.y - 1 , 0);
				}
				break;
			default:
				break;
		}
	}
}
