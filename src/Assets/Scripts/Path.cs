/*
 * Holds path waypoints as transforms. On Start it may reverse them, strip null entries, and copy
 * their positions into pathNodeVector3, in that order; it also draws the path as a gizmo through
 * iTween.
 */
using UnityEngine;

[System.Serializable]
public class Path : MonoBehaviour
{
	public Transform[] pathNode;
	public Vector3[] pathNodeVector3;
	public bool isReverse;
	public bool isTToV;
	public bool showPath;


	/// <summary>
	/// 开始方法
	/// </summary>
	public void Start()
	{
		if(isReverse)
		{
			//路径反转
			Reverse();
		}
		
		if(showPath)
		{
			UnityScript.Lang.Array arr = new UnityScript.Lang.Array();
			arr = pathNode;
			
			int removeNum = 0;
			
			foreach (Transform t in arr)
			{
				if(t == null)
				{
					removeNum++;
				}
			}
			
			// Remove drops one null per call, so it runs once per counted null; e.g. [A, null, B,
			// null] gives removeNum 2 and ends as [A, B].
			for (int i = removeNum; i > 0; i--) 
			{
				arr.Remove(null);
			}
			
			pathNode = (Transform[])arr.ToBuiltin(typeof(Transform));
		}
		
		if(isTToV)
		{
			//将路径点的Tansform转换为Vector3
			TransformToVector3();
		}
	}

	/// <summary>
	/// 路径反转
	/// </summary>
	public void Reverse()
	{
		UnityScript.Lang.Array arr = new UnityScript.Lang.Array();
		arr = pathNode;
		
		arr.Reverse();
		
		pathNode = (Transform[])arr.ToBuiltin(typeof(Transform));
	}

	/// <summary>
	/// 画gizmos线
	/// </summary>
	public void OnDrawGizmos()
	{
		iTween.DrawPath(pathNode);
	}

	/// <summary>
	/// 将路径点的Tansform转换为Vector3
	/// </summary>
	public void TransformToVector3()
	{
		// Positions are captured once, so later moves of the nodes do not show here.
		pathNodeVector3 = new Vector3[pathNode.Length];
		
		for (int i = 0; i < pathNode.Length; i++) 
		{
			pathNodeVector3[i] = pathNode[i].position;
		}
	}
}
