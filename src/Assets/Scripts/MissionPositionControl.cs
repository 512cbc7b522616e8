using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class MissionPositionControl : MonoBehaviour
{
	public Transform[] contents;

	public virtual void Start()
	{
		var num = PlayerInformation.theLastMissionNum;
		if (num >= 70 && num < 75) SetPosition(contents[14]);
		if (num >= 65 && num < 70) SetPosition(contents[13]);
		if (num >= 60 && num < 65) SetPosition(contents[12]);
		if (num >= 55 && num < 60) SetPosition(contents[11]);
		if (num >= 50 && num < 55) SetPosition(contents[10]);
		if (num >= 46 && num < 50) SetPosition(contents[9]);
		if (num >= 40 && num < 46) SetPosition(contents[8]);
		if (num >= 35 && num < 40) SetPosition(contents[7]);
		if (num >= 30 && num < 35) SetPosition(contents[6]);
		if (num >= 25 && num < 30) SetPosition(contents[5]);
		if (num >= 21 && num < 25) SetPosition(contents[4]);
		if (num >= 15 && num < 21) SetPosition(contents[3]);
		if (num >= 10 && num < 15) SetPosition(contents[2]);
		if (num >= 6 && num < 10) SetPosition(contents[1]);
		if (num < 6) SetPosition(contents[0]);
	}

	public virtual void SetPosition(Transform contentTransform)
	{
		var num = PlayerInformation.theLastSceneMissionNum + 1;
		Vector3 localPosition;
		float x;
		if (num == 5)
		{
			x = -41f;
			localPosition = contentTransform.localPosition;
			localPosition.x = x;
			contentTransform.localPosition = localPosition;
		}
		else
		{
			if (num == 4)
			{
				x = -31.2f;
				localPosition = contentTransform.localPosition;
				localPosition.x = x;
				contentTransform.localPosition = localPosition;
			}
			else
			{
				if (num == 3)
				{
					x = -21.2f;
					localPosition = contentTransform.localPosition;
					localPosition.x = x;
					contentTransform.localPosition = localPosition;
				}
				else
				{
					if (num == 2)
					{
						x = -11f;
						localPosition = contentTransform.localPosition;
						localPosition.x = x;
						contentTransform.localPosition = localPosition;
					}
					else
					{
						if (num == 1)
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
