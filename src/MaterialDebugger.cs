/*
 * Declares a static event that passes a material index to its listeners.
 */
using UnityEngine;

public class MaterialDebugger : MonoBehaviour
{
	public delegate void SwapMaterialHandler(int materialID);
	public static event SwapMaterialHandler OnMaterialSwap;

	public bool enableMaterialSwapping;


	void Update()
	{
	}
}
