/*
 * Holds the game's speed settings in static fields that other scripts read, and writes them in
 * three ways: menu speeds, per-multiplier run speeds, and inspector overrides that a coroutine
 * applies every frame. The scene instance is found lazily through Instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour
{
	
	/// <summary>
	/// Copied into the static levelConstraints once, in Start; later edits in the inspector do not
	/// reach it.
	/// </summary>
	public Vector2 setInitialLevelConstraints = Vector2.zero;
	/// <summary>
	/// Zero means no override; any other value replaces blockPatternSpeed every frame, through
	/// Debugger.
	/// </summary>
	public float blockPatternSpeedOverride;
	public float planeTextureSpeedOverride;
	
	public static float timeDilation = 1;
	public static float blockPatternSpeed = 0;
	public static float planeTextureOffsetSpeed = 0.01f;
	public static Vector2 levelConstraints = Vector2.zero;
	
	private static LevelManager _instance;
	
	/// <summary>
	/// Finds the scene's LevelManager on first use and caches it; this gives null if none exists.
	/// </summary>
	public static LevelManager Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType(typeof(LevelManager)) as LevelManager;
			}
			
			return _instance;
		}
	}
	
	void Start()
	{
		levelConstraints = setInitialLevelConstraints;
		StartCoroutine("Debugger");
	}
	
	public void SetMenuSpeed()
	{
		blockPatternSpeed = 0;
		planeTextureOffsetSpeed = 0.01f;
	}

    /// <summary>
    /// Each level from 0 to 9 sets the same pair, 500 and 0.28. Any other value leaves both speeds
    /// as they were, though timeDilation is still reset to 1.
    /// </summary>
    public void SetSpeedsBasedOnMultiplierLevel(int _multiplier)
    {
        // A pause that a despawn cut short must not slow the new run or level.
        timeDilation = 1;
        switch (_multiplier)
        {
            case 0:
                blockPatternSpeed = 500;
                planeTextureOffsetSpeed = 0.28f;
                break;
            case 1:
                blockPatternSpeed = 500;
                planeTextureOffsetSpeed = 0.28f;
                break;
            case 2:
                blockPatternSpeed = 500;
                planeTextureOffsetSpeed = 0.28f;
                break;
            case 3:
                blockPatternSpeed = 500;
                planeTextureOffsetSpeed = 0.28f;
                break;
            case 4:
                blockPatternSpeed = 500;
                planeTextureOffsetSpeed = 0.28f;
                break;
            case 5:
                blockPatternSpeed = 500;
                planeTextureOffsetSpeed = 0.28f;
                break;
            case 6:
                blockPatternSpeed = 500;
                planeTextureOffsetSpeed = 0.28f;
                break;
            case 7:
                blockPatternSpeed = 500;
                planeTextureOffsetSpeed = 0.28f;
                break;
            case 8:
                blockPatternSpeed = 500;
                planeTextureOffsetSpeed = 0.28f;
                break;
            case 9:
                blockPatternSpeed = 500;
                planeTextureOffsetSpeed = 0.28f;
                break;
        }
    }
	
	/// <summary>
	/// Runs once per frame for the life of the component. Because it writes again after any
	/// SetMenuSpeed or SetSpeedsBasedOnMultiplierLevel call, a nonzero override outlasts those
	/// calls. For example, with planeTextureSpeedOverride at 0.5, a call to SetMenuSpeed writes
	/// 0.01, and that lasts only until the next frame.
	/// </summary>
	IEnumerator Debugger()
	{
		while (true)
		{
			if (planeTextureSpeedOverride != 0)
			{
				planeTextureOffsetSpeed = planeTextureSpeedOverride;
			}
			if (blockPatternSpeedOverride != 0)
			{
				blockPatternSpeed = blockPatternSpeedOverride;
			}
			
			yield return null;
		}
	}
	

}
