/*
 * Sets its renderer's material to an entry of materials whenever MaterialDebugger or GameManager
 * raises a swap event. It subscribes while enabled and unsubscribes on disable and on destroy.
 */
using UnityEngine;

public class MaterialSwapper : MonoBehaviour 
{
	public Material[] materials;
	Renderer _renderer;


	void OnEnable()
	{
		MaterialDebugger.OnMaterialSwap += SwapMaterial;
		GameManager.OnMaterialSwap += SwapMaterial;
	}


	void OnDisable()
	{
		MaterialDebugger.OnMaterialSwap -= SwapMaterial;
		GameManager.OnMaterialSwap -= SwapMaterial;
	}


	void OnDestroy()
	{
		MaterialDebugger.OnMaterialSwap -= SwapMaterial;
		GameManager.OnMaterialSwap -= SwapMaterial;
	}


	void Start()
	{
		_renderer = renderer;
	}


	public void SwapMaterial(int materialID)
	{
		// materialID must lie within the length of materials; an empty slot is logged and leaves
		// the current material in place.
		if (materials[materialID] == null)
		{
			Debug.Log(transform.name + " has no material assigned.");
			return;
		}

		_renderer.material = materials[materialID];
	}
}
