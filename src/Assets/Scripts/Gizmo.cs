using UnityEngine;

/// <summary>
/// Marks this object's position with a radius-1 wire sphere, drawn only in the editor's Scene view.
/// </summary>
[System.Serializable]
public class Gizmo : MonoBehaviour
{
	/// <summary>
	/// 画gizmos线
	/// </summary>
	public void OnDrawGizmos()
	{
		//画棱形
		Gizmos.DrawWireSphere(transform.position, 1);
	}
}
