/*
 * Scrolls the renderer's main texture offset every frame along axis, scaled by LevelManager's
 * plane speed, its time dilation and the frame time, so the rate is per second rather than per
 * frame.
 */
using UnityEngine;
using System.Collections;

public class TextureAnimator : MonoBehaviour
{
	Renderer _renderer;
	public Vector2 axis = Vector2.zero;


	void Start()
	{
		_renderer = renderer;
	}


	IEnumerator OffsetTexture()
	{
		while (true)
		{
			_renderer.material.mainTextureOffset += axis * LevelManager.planeTextureOffsetSpeed * LevelManager.timeDilation * Time.deltaTime;
			yield return null;
		}
	}


	void Update()
	{
		_renderer.material.mainTextureOffset += axis * LevelManager.planeTextureOffsetSpeed * LevelManager.timeDilation * Time.deltaTime;
	}
}
