/*
 * Swaps which of two objects is shown: Convert hides texture0 and shows texture1.
 */
using UnityEngine;

public class MiniCheckPointState : MonoBehaviour
{
	public GameObject texture0;
	public GameObject texture1;
	
	public void Convert()
	{
		texture0.SetActive(false);
		texture1.SetActive(true);
	}
}
