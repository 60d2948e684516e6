/*
 * Each time the object is enabled, it shows one randomly chosen block from blocks, hiding the
 * rest, and activates every permanent block.
 */
using UnityEngine;

public class BlockRandomizer : MonoBehaviour {
	public GameObject[] blocks;
	public GameObject[] permanentBlocks;
	
	void OnEnable(){
		RandomizeBlocks();
		ActivatePermanentBlocks();
	}
	
	private void RandomizeBlocks(){
		// An empty array is skipped, since Random.Range(0, 0) returns 0 and indexing would then
		// fail.
		if(blocks.Length > 0){
			//DEACTIVATE ALL
			foreach (GameObject _block in blocks) {
				_block.SetActive(false);
			}
			//ACTIVATE 1 RANDOM
			blocks[Random.Range(0, blocks.Length)].SetActive(true);
		}
	}
	
	private void ActivatePermanentBlocks(){
		if(permanentBlocks.Length > 0){
			//ACTIVATE ALL
			foreach (GameObject _block in permanentBlocks) {
				_block.SetActive(true);
			}
		}
	}
}
