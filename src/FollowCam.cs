/*
 * Moves a camera rig after the player: a translation transform eases toward the target position
 * plus an offset, and a rotation transform eases toward a reference rotation.
 * PlayerMovementModel's spawn event sets the target and PlayerBlockInteractionModel's death event
 * clears it. With no target, the rig snaps to initPosition and identity rotation. The offset is
 * remapped for GameManager.currentPlane and scaled by a weight that Up Arrow drops to 0, after
 * which it recovers to 1.
 */
using UnityEngine;

public class FollowCam : MonoBehaviour {
	public Transform camTranslationTransform;
	public Transform camRotationTransform;
	public float camTranslationFollowSpeed;
	public float camRotationFollowSpeed;
	public Vector3 initPosition;
	
	public Vector3 normalCamOffset;
	private float cameraOffsetWeight = 1;
	private Vector3 dynamicCamOffset;
	
	private Transform target;
	private Transform rotationTarget;
	
	void OnEnable(){
		SubscribeToEvents();
	}
	
	void OnDisable(){
		UnsubscribeToEvents();
	}
	
	/// <summary>
	/// Also unsubscribes here; removing a handler that is not subscribed has no effect on a C#
	/// event, so a second removal after OnDisable changes nothing.
	/// </summary>
	void OnDestroy(){
		UnsubscribeToEvents();
	}
	
	private void SubscribeToEvents(){
		PlayerMovementModel.TriggerOnSpawn += AssignTarget;
		PlayerBlockInteractionModel.TriggerOnDeath += UnassignTarget;
	}
	
	private void UnsubscribeToEvents(){
		PlayerMovementModel.TriggerOnSpawn -= AssignTarget;
		PlayerBlockInteractionModel.TriggerOnDeath -= UnassignTarget;
	}

	public void AssignTarget(Transform targetTransform, Transform rotationReference){ //AND PLAYER REFERENCE
		target = targetTransform;
		rotationTarget = rotationReference;
		// Resets the rotation so the eased slerp starts from identity.
		camRotationTransform.rotation = Quaternion.identity;
	}
	
	public void UnassignTarget(){
		target = null;
		rotationTarget = null;
		camRotationTransform.rotation = Quaternion.identity;
	}

	void Update(){
		if(target){
			TranslateCameraToFollowTarget();
			RotateCameraBasedOnCurrentPlane();
		}
		else{
			camTranslationTransform.position = initPosition;
			camRotationTransform.rotation = Quaternion.identity;
		}

		if(Input.GetKeyDown(KeyCode.UpArrow)){
			cameraOffsetWeight = 0;
		}

		InterpolateCameraOffsetWeight();
	}

	private void TranslateCameraToFollowTarget(){
		// A lerp factor of deltaTime * speed closes that fraction of the gap each frame. For
		// example, speed 5 at 60 fps moves about 8% of the remaining distance per frame, and a
		// factor above 1 is clamped, which snaps the camera to the goal.
		camTranslationTransform.position = Vector3.Lerp(camTranslationTransform.position, target.position + OffsetCamera(), Time.deltaTime * camTranslationFollowSpeed);
	}

	private Vector3 OffsetCamera(){
		Vector3 modifiedCamOffset = normalCamOffset;
		switch(GameManager.currentPlane){
		case VelociboxPlane.ground:
			//CLAMP IT TO NORMAL
			modifiedCamOffset.x = Mathf.Clamp(normalCamOffset.x, -27.0f, 27f);
			modifiedCamOffset.y = Mathf.Clamp(normalCamOffset.y, -12.0f, 12f);
			break;
		case VelociboxPlane.ceiling:
			//INVERTED Y
			modifiedCamOffset.x = Mathf.Clamp(normalCamOffset.x, -27.0f, 27f);
			modifiedCamOffset.y = Mathf.Clamp(-normalCamOffset.y, -12.0f, 12f);
			break;
		case VelociboxPlane.left:
			//SWAP X & Y
			modifiedCamOffset.x = Mathf.Clamp(normalCamOffset.y, -27.0f, 27f);
			modifiedCamOffset.y = Mathf.Clamp(normalCamOffset.x, -12.0f, 12f);
			break;
		case VelociboxPlane.right:
			//INVERTED X
			modifiedCamOffset.x = Mathf.Clamp(-normalCamOffset.y, -27.0f, 27f);
			modifiedCamOffset.y = Mathf.Clamp(normalCamOffset.x, -12.0f, 12f);
			break;
		}
		
		// Only x and y are weighted; z always keeps its configured value.
		modifiedCamOffset.x *= cameraOffsetWeight;
		modifiedCamOffset.y *= cameraOffsetWeight;
		
		return modifiedCamOffset;
	}
	
	private void InterpolateCameraOffsetWeight(){
		if(cameraOffsetWeight < 1){
			// Rises by 1.5 per second, so from 0 it reaches 1 after about 0.67 s.
			cameraOffsetWeight = Mathf.MoveTowards(cameraOffsetWeight, 1, Time.deltaTime * 1.5f);
		}
		else{
			cameraOffsetWeight = 1;
		}
	}

	private void RotateCameraBasedOnCurrentPlane(){
		// Every case runs the same slerp toward rotationTarget; a plane value outside these four
		// leaves the rotation unchanged.
		switch(GameManager.currentPlane){
		case VelociboxPlane.ground:
			camRotationTransform.rotation = Quaternion.Slerp(camRotationTransform.rotation, rotationTarget.rotation, Time.deltaTime * camRotationFollowSpeed);
		break;
		case VelociboxPlane.ceiling:
			camRotationTransform.rotation = Quaternion.Slerp(camRotationTransform.rotation, rotationTarget.rotation, Time.deltaTime * camRotationFollowSpeed);
		break;
		case VelociboxPlane.left:
			camRotationTransform.rotation = Quaternion.Slerp(camRotationTransform.rotation, rotationTarget.rotation, Time.deltaTime * camRotationFollowSpeed);
		break;
		case VelociboxPlane.right:
			camRotationTransform.rotation = Quaternion.Slerp(camRotationTransform.rotation, rotationTarget.rotation, Time.deltaTime * camRotationFollowSpeed);
		break;
		}
	}
}
