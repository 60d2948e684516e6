/*
 * Drives one set inside a pooled block pattern. Each time the set is enabled it rewinds its
 * animation and returns to its start position. As it moves toward negative z it fires one-shot
 * events at z thresholds: a temporary slowdown of LevelManager.timeDilation and the playing of an
 * animation clip. When isLastSet is on, it also requests the next pattern and despawns its parent
 * pattern once below z = -400.
 */
using UnityEngine;
using System.Collections;

public class BlockSet : MonoBehaviour {
	[HideInInspector] public bool routineEnabled;
	private Animation _animation;
	private Transform _transform;
	private Vector3 _initPosition = Vector3.zero;
	
	public bool isLastSet;
	private bool hasPaused;
	public float pauseTime;
	public float pausePosition;
	private bool hasAnimated;
	public float animatePosition;
	public string[] randomClip;
	private bool hasCalled;
	public float callPosition;
	
	void Awake(){
		InitializeVariables();
	}
	
	void OnEnable(){
		RefreshVariables();
	}
	
	private void InitializeVariables(){
		if(_transform == null){
			_transform = transform;
		}
		
		if(_animation == null){
			_animation = animation;
		}
		
		if(_initPosition == Vector3.zero){
			_initPosition = _transform.position;
		}
	}
	
	private void RefreshVariables(){
		if(_animation != null){
			// Samples the default clip at time 0 so that a reused set starts from its first
			// animation frame.
			gameObject.SampleAnimation(_animation.clip, 0);
		}
		
		_transform.position = _initPosition;
		hasPaused = false;
		hasAnimated = false;
		hasCalled = false;
	}
	
	void Update(){
		// A pauseTime of 0 turns the slowdown off.
		if(pauseTime != 0 && !hasPaused){
			if(_transform.position.z < pausePosition){
				hasPaused = true;
				StartCoroutine("PauseTime");
			}
		}
		
		if(_animation && !hasAnimated){
			if(_transform.position.z < animatePosition){
				hasAnimated = true;
				if(randomClip.Length > 0){
					_animation.Play(randomClip[Random.Range(0, randomClip.Length)]);
				}
				else{
					_animation.Play();
				}
			}
		}
		
		if(isLastSet && !hasCalled){
			if(_transform.position.z < callPosition){
				hasCalled = true;
				// CALL NEW BLOCK PATTERN
				BlockPatternManager.Instance.SpawnBlockPatternFromPool(false);
			}
		}
		
		if(isLastSet){
			// This check has no flag, so it repeats every frame while the set stays below -400.
			if(_transform.position.z < -400){
				BlockPatternManager.Instance.DespawnSpecificBlockPattern(_transform.parent);
			}
		}
	}
	
	private IEnumerator PauseTime(){
		// Slows pattern movement to a quarter for pauseTime seconds; WaitForSeconds counts scaled
		// time.
		LevelManager.timeDilation = 0.25f;
		yield return new WaitForSeconds(pauseTime);
		LevelManager.timeDilation = 1;
		StopCoroutine("PauseTime");
	}
}
