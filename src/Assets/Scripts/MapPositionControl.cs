/*
 * Sets this object's local x from PlayerInformation.theLastMissionNum when the component starts
 * and leaves y and z unchanged. A chain of strict greater-than tests runs from the highest
 * threshold down and takes the first one the number exceeds. Each band therefore holds the numbers
 * above its threshold, up to and including the threshold of the band before it. A value of 3 or
 * below matches no band, so the position set in the scene stays as it is.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class MapPositionControl : MonoBehaviour
{
	public virtual void Start()
	{
		var lastMissionNum = PlayerInformation.theLastMissionNum;
		Vector3 localPosition;
		float x;
		// For example, 50 fails every test from > 68 down to > 53, passes > 48, and sets x to
		// -61.7. The value 48 itself falls through to the next band and gets -58.5.
		if (lastMissionNum > 68)
		{
			x = -90f;
			// localPosition is a struct, so it is copied, its x is changed, and it is assigned
			// back. Writing transform.localPosition.x directly would not compile.
			localPosition = base.transform.localPosition;
			localPosition.x = x;
			base.transform.localPosition = localPosition;
		}
		else
		{
			if (lastMissionNum > 63)
			{
				x = -88f;
				localPosition = base.transform.localPosition;
				localPosition.x = x;
				base.transform.localPosition = localPosition;
			}
			else
			{
				if (lastMissionNum > 58)
				{
					x = -84f;
					localPosition = base.transform.localPosition;
					localPosition.x = x;
					base.transform.localPosition = localPosition;
				}
				else
				{
					if (lastMissionNum > 53)
					{
						x = -76f;
						localPosition = base.transform.localPosition;
						localPosition.x = x;
						base.transform.localPosition = localPosition;
					}
					else
					{
						if (lastMissionNum > 48)
						{
							// This band covers 49 to 53.
							x = -61.7f;
							localPosition = base.transform.localPosition;
							localPosition.x = x;
							base.transform.localPosition = localPosition;
						}
						else
						{
							if (lastMissionNum > 44)
							{
								x = -58.5f;
								localPosition = base.transform.localPosition;
								localPosition.x = x;
								base.transform.localPosition = localPosition;
							}
							else
							{
								if (lastMissionNum > 38)
								{
									x = -48.5f;
									localPosition = base.transform.localPosition;
									localPosition.x = x;
									base.transform.localPosition = localPosition;
								}
								else
								{
									if (lastMissionNum > 33)
									{
										x = -41f;
										localPosition = base.transform.localPosition;
										localPosition.x = x;
										base.transform.localPosition = localPosition;
									}
									else
									{
										if (lastMissionNum > 28)
										{
											x = -33f;
											localPosition = base.transform.localPosition;
											localPosition.x = x;
											base.transform.localPosition = localPosition;
										}
										else
										{
											if (lastMissionNum > 23)
											{
												x = -29.2f;
												localPosition = base.transform.localPosition;
												localPosition.x = x;
												base.transform.localPosition = localPosition;
											}
											else
											{
												// This band covers 20 to 23, which is only four
												// numbers, while its neighbours cover five.
												if (lastMissionNum > 19)
												{
													x = -21.6f;
													localPosition = base.transform.localPosition;
													localPosition.x = x;
													base.transform.localPosition = localPosition;
												}
												else
												{
													if (lastMissionNum > 13)
													{
														x = -18.3f;
														localPosition = base.transform.localPosition;
														localPosition.x = x;
														base.transform.localPosition = localPosition;
													}
													else
													{
														if (lastMissionNum > 8)
														{
															x = -6f;
															localPosition = base.transform.localPosition;
															localPosition.x = x;
															base.transform.localPosition = localPosition;
														}
														else
														{
															// The last band covers 4 to 8. Because there is no
															// else branch after it, any smaller number leaves x
															// unchanged.
															if (lastMissionNum > 3)
															{
																x = -1.8f;
																localPosition = base.transform.localPosition;
																localPosition.x = x;
																base.transform.localPosition = localPosition;
															}
														}
													}
												}
											}
										}
									}
								}
							}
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
