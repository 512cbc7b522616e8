/*
 * Picks one of the contents transforms from PlayerInformation.theLastMissionNum and shifts its
 * local x according to the mission's place within its scene. Start tests ranges that include the
 * lower bound and exclude the upper one, and the ranges do not overlap, so SetPosition is called
 * at most once. contents must hold at least 15 entries for the highest range to index safely.
 * SetPosition writes only x and keeps y and z.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class MissionPositionControl : MonoBehaviour
{
	public Transform[] contents;

	public virtual void Start()
	{
		var lastMissionNum = PlayerInformation.theLastMissionNum;
		// A number of 75 or more matches no range, and nothing moves.
		if (lastMissionNum >= 70 && lastMissionNum < 75) SetPosition(contents[14]);
		if (lastMissionNum >= 65 && lastMissionNum < 70) SetPosition(contents[13]);
		if (lastMissionNum >= 60 && lastMissionNum < 65) SetPosition(contents[12]);
		if (lastMissionNum >= 55 && lastMissionNum < 60) SetPosition(contents[11]);
		if (lastMissionNum >= 50 && lastMissionNum < 55) SetPosition(contents[10]);
		// For example, 47 lands here and moves contents[9].
		if (lastMissionNum >= 46 && lastMissionNum < 50) SetPosition(contents[9]);
		if (lastMissionNum >= 40 && lastMissionNum < 46) SetPosition(contents[8]);
		if (lastMissionNum >= 35 && lastMissionNum < 40) SetPosition(contents[7]);
		if (lastMissionNum >= 30 && lastMissionNum < 35) SetPosition(contents[6]);
		if (lastMissionNum >= 25 && lastMissionNum < 30) SetPosition(contents[5]);
		if (lastMissionNum >= 21 && lastMissionNum < 25) SetPosition(contents[4]);
		if (lastMissionNum >= 15 && lastMissionNum < 21) SetPosition(contents[3]);
		if (lastMissionNum >= 10 && lastMissionNum < 15) SetPosition(contents[2]);
		if (lastMissionNum >= 6 && lastMissionNum < 10) SetPosition(contents[1]);
		// This range has no lower bound, so it also catches zero and negative numbers.
		if (lastMissionNum < 6) SetPosition(contents[0]);
	}

	public virtual void SetPosition(Transform contentTransform)
	{
		// Adding one makes the index start at 1. For example, theLastSceneMissionNum 2 gives 3,
		// which sets x to -21.2. A result outside 1 to 5 leaves the transform unchanged.
		var missionNumInScene = PlayerInformation.theLastSceneMissionNum + 1;
		Vector3 localPosition;
		float x;
		if (missionNumInScene == 5)
		{
			x = -41f;
			localPosition = contentTransform.localPosition;
			localPosition.x = x;
			contentTransform.localPosition = localPosition;
		}
		else
		{
			if (missionNumInScene == 4)
			{
				x = -31.2f;
				localPosition = contentTransform.localPosition;
				localPosition.x = x;
				contentTransform.localPosition = localPosition;
			}
			else
			{
				if (missionNumInScene == 3)
				{
					x = -21.2f;
					localPosition = contentTransform.localPosition;
					localPosition.x = x;
					contentTransform.localPosition = localPosition;
				}
				else
				{
					if (missionNumInScene == 2)
					{
						x = -11f;
						localPosition = contentTransform.localPosition;
						localPosition.x = x;
						contentTransform.localPosition = localPosition;
					}
					else
					{
						if (missionNumInScene == 1)
						{
							x = -1.4f;
							localPosition = contentTransform.localPosition;
							localPosition.x = x;
							contentTransform.localPosition = localPosition;
						}
					}
				}
			}
		}
	}

	public virtual void Main()
	{
	}
}
