/*
 * Spawns block patterns from a shared spawn pool at one of two spawn points and despawns them on
 * request; other code reaches it through a singleton that is found lazily. The pattern list is
 * chosen by GameManager.multiplier, one list per level from 1 to 9. A pattern is drawn at random
 * from that list, avoiding the previous index whenever the list has more than one entry. Each
 * spawned pattern is parented to its spawn point.
 */
using UnityEngine;

public class BlockPatternManager : MonoBehaviour {
	public Transform blockPatternSpawnPoint1;
	public Transform blockPatternSpawnPoint2;
	public Transform testBlock;
	public bool riggedPatterns;
	public static float nextBlockPatternDespawnPositionZ = -4500;

	
	private static BlockPatternManager _instance;
	/// <summary>
	/// Both indices start at 100, outside every index of a list shorter than 101 entries, so the
	/// repeat check cannot reject the first draw.
	/// </summary>
	private int randomizedBlockPatternIndex = 100;
	private int lastBlockPatternIndex = 100;
	
	public PathologicalGames.SpawnPool spawnPool;
	public BlockPatternPoolList poolList1;
	public BlockPatternPoolList poolList2;
	public BlockPatternPoolList poolList3;
	public BlockPatternPoolList poolList4;
	public BlockPatternPoolList poolList5;
	public BlockPatternPoolList poolList6;
	public BlockPatternPoolList poolList7;
	public BlockPatternPoolList poolList8;
	public BlockPatternPoolList poolList9;


	
	void Start(){
	}

	public static BlockPatternManager Instance
	{
		get {
			// The scene is searched until a manager is found, and the result is then cached; with
			// none in the scene every access returns null and searches again.
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(BlockPatternManager)) as BlockPatternManager;
			}


			return _instance;
		}
	}

	public void SpawnBlockPatternFromPool(bool isFirstBlock){
		// When testBlock is assigned it replaces random selection at every level.
		if(testBlock){ //IF TESTING BLOCK
			Vector3 spawnPosition = Vector3.zero;
			if(isFirstBlock){
				spawnPosition = blockPatternSpawnPoint1.position;
			}
			else{
				spawnPosition = blockPatternSpawnPoint2.position;
			}
			Transform spawnedBlockPattern = spawnPool.Spawn(testBlock);
			spawnedBlockPattern.position = spawnPosition;
			spawnedBlockPattern.parent = isFirstBlock ? blockPatternSpawnPoint1 : blockPatternSpawnPoint2;
		}
		else{ // ELSE
			// A multiplier outside 1–9 keeps this default list.
			BlockPatternPoolList poolListToUse = poolList1; // DEFAULT
			switch(GameManager.multiplier){
			case 1:
				poolListToUse = poolList1;
				break;
			case 2:
				poolListToUse = poolList2;
				break;
			case 3:
				poolListToUse = poolList3;
				break;
			case 4:
				poolListToUse = poolList4;
				break;
			case 5:
				poolListToUse = poolList5;
				break;
			case 6:
				poolListToUse = poolList6;
				break;
			case 7:
				poolListToUse = poolList7;
				break;
			case 8:
				poolListToUse = poolList8;
				break;
			case 9:
				poolListToUse = poolList9;
				break;
			}

			RandomizeBlockPattern(spawnPool, poolListToUse, isFirstBlock);
		}
	}

	private void RandomizeBlockPattern(PathologicalGames.SpawnPool _spawnPool, BlockPatternPoolList _poolList, bool _isFirstBlock){
		//randomizes specific block pattern
		if(!riggedPatterns){
			randomizedBlockPatternIndex = Random.Range(0, _poolList.blockPatterns.Length);
		}
		else if(riggedPatterns && _isFirstBlock){
			randomizedBlockPatternIndex = 0;
		}
		else{
			randomizedBlockPatternIndex = 1;
		}
		
		// Redraws while the pick equals the previous one. A single-entry list may repeat, since no
		// other index exists. Rigged picks go through this check too, so a rigged 0 that follows a
		// previous 0 becomes a random index.
		while(randomizedBlockPatternIndex == lastBlockPatternIndex && _poolList.blockPatterns.Length > 1){
			randomizedBlockPatternIndex = Random.Range(0, _poolList.blockPatterns.Length);
		}

		lastBlockPatternIndex = randomizedBlockPatternIndex;
		
		string blockPatternToSpawn = _poolList.blockPatterns[randomizedBlockPatternIndex].name;
		
		Vector3 spawnPosition = Vector3.zero;
		if(_isFirstBlock){
			spawnPosition = blockPatternSpawnPoint1.position;
		}
		else{
			spawnPosition = blockPatternSpawnPoint2.position;
		}

		// Spawns by prefab name, so the pool must hold a prefab with exactly this name.
		Transform spawnedBlockPattern = _spawnPool.Spawn(blockPatternToSpawn);
		spawnedBlockPattern.position = spawnPosition;
		if(_isFirstBlock){
			spawnedBlockPattern.parent = blockPatternSpawnPoint1;
		}
		else{
			spawnedBlockPattern.parent = blockPatternSpawnPoint2;
		}
	}
	
	public void DespawnSpecificBlockPattern(Transform _blockPattern){
		spawnPool.Despawn(_blockPattern);
	}
	
	public void DespawnAllBlockPatterns(){
		spawnPool.DespawnAll();
	}
}
