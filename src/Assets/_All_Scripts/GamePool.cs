/*
 * Keeps one static missile pool, built and pre-filled in Awake from the inspector's prefab and
 * count; the static spawn and unspawn calls go through it, so Awake must have run before them.
 */
using UnityEngine;

public class GamePool : MonoBehaviour
{
	[System.NonSerialized]
	static GameObjectPool missilePool;

	public int missileNumber;
	public GameObject missilePrefab;
	
	public void Awake()
	{
		missilePool = new GameObjectPool (missilePrefab, missileNumber * 2, InitializeMissile, false);
		missilePool.PrePopulate (missileNumber);
	}
	public virtual void InitializeMissile(GameObject target)
	{
		
	}
	
	public static void SpawnMissile(Vector3 spawnPoint, Quaternion spawnRotation)
	{
		missilePool.Spawn(spawnPoint, spawnRotation);
	}
	public static void UnspawnMissile(GameObject obj)
	{
		missilePool.Unspawn(obj);
	}
}
