/*
 * Counts the cups earned across all scenes, shows the count out of 75, and keeps the highest count
 * in PlayerInformation.goldCupCount.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class UpdateCup : MonoBehaviour
{
	public exSpriteFont cupCountFont;

	public virtual void Start()
	{
		var cupCount = GetCupCount();
		// The display reads, for example, 12/75.
		cupCountFont.text = RuntimeServices.op_Addition(cupCount, "/75");
		// The first run only records the count. Later runs store the count and call
		// UpdateGameCenter only when it has grown.
		if (!PlayerInformation.setGoldCupCount)
		{
			PlayerInformation.setGoldCupCount = true;
			PlayerInformation.goldCupCount = cupCount;
		}
		else
		{
			if (cupCount > PlayerInformation.goldCupCount)
			{
				PlayerInformation.goldCupCount = cupCount;
				UpdateGameCenter();
			}
		}
	}

	/// <summary>
	/// Each '3' character in a scene's missionFinishGrade counts as one cup, so "3130" adds 2, and
	/// null or empty strings add nothing.
	/// </summary>
	public virtual int GetCupCount()
	{
		var cupCount = 0;
		foreach (var sceneData in PlayerInformation.sceneDatas)
		{
			if (!String.IsNullOrEmpty(sceneData.missionFinishGrade))
			{
				var length = Extensions.get_length(sceneData.missionFinishGrade);
				for (var j = 0; j < length; j++)
				{
					if (sceneData.missionFinishGrade[j].ToString().CompareTo("3") == 0) cupCount++;
				}
			}
		}
		return cupCount;
	}

	public virtual void UpdateGameCenter()
	{
	}

	public virtual void Main()
	{
	}
}
