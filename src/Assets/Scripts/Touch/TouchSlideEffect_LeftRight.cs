/*
 * Drags slideL left and right with one finger and lets it coast after release. Update tracks the
 * first touch whose ray hits layer, and waits until that touch travels past triggerSlideDistance.
 * It then records recent x positions and a tension value through Tension. LateUpdate calls Slide,
 * which follows the finger while it drags. After release, Slide moves slideL by the tension,
 * decays the tension, and keeps slideL within minX to maxX. If a TouchEffectControler is set,
 * sliding pauses during a zoom, and isSliding is raised while dragging.
 */
using UnityEngine;

[System.Serializable]
public class TouchSlideEffect_LeftRight : MonoBehaviour
{
	public TouchEffectControler touchEffectControler;

	public int reverse = 1;

	public bool dontRebound = false;
	public bool dontOverStep = false;

	private Ray ray;
	private RaycastHit hit;

	public LayerMask layer;
	public Camera cam;

	private float slideTensionL = 0;
	public Transform slideL;
	private Vector3 slideLPosition;
	private float slideDif;
	public float slideMultiplier = 1;


	private bool fingerExit = false;

	private bool slideDirection = false;

	private Vector3 oldPosition;
	private Vector3 ooldPosition;

	public float minX;
	public float maxX;

	public int triggerSlideDistance = 100;
	private bool touchMoving = false;
	/// <summary>
	/// 99 means no finger is tracked. Only one finger drives the slide at a time.
	/// </summary>
	private int slideTouchIDMark = 99;
	private Vector3 slideTouchNowPosition;


	public bool nowSlideDirection = false;

	public int mulriple = 0;

	public void Awake ()
	{
		fingerExit = true;
	}

	public void Update ()
	{
		for (int i = 0; i < Input.touchCount; i++) {
		    			if (Input.touches [i].phase == TouchPhase.Began) {
						if (slideTouchIDMark == 99) {
								ray = cam.ScreenPointToRay (
					(Vector3)Input.touches [i].position);
							if (Physics.Raycast (ray, out hit, 1000f, layer)) {
									slideTouchIDMark = Input.touches [i].fingerId;
									slideTouchNowPosition = hit.point;
									slideTensionL = 0;
									fingerExit = false;
								    slideLPosition = slideL.position;
									// This offset keeps slideL in place relative to the finger:
									// slideL.x = hit.x * reverse * slideMultiplier + slideDif.
									slideDif = slideL.position.x - hit.point.x * reverse * slideMultiplier;
								}
						}
		
				}      
				
				else if (Input.touches [i].phase == TouchPhase.Moved) {
						if (Input.touches [i].fingerId == slideTouchIDMark) {
				
								ray = cam.ScreenPointToRay (
					(Vector3)Input.touches [i].position);
								if (Physics.Raycast (ray, out hit, 1000f, layer)) {
										// triggerSlideDistance is compared with a squared
										// distance, so 100 means 10 world units. The offset is
										// taken again when the threshold is crossed, so slideL
										// does not jump.
										if (!touchMoving)
												if ((slideTouchNowPosition - hit.point).sqrMagnitude <= triggerSlideDistance) {

												} else {
														touchMoving = true;
													    slideLPosition = slideL.position;
														slideDif = slideL.position.x - hit.point.x * reverse * slideMultiplier;
														if (touchEffectControler) 
														    if (!touchEffectControler.isZooming)
														        touchEffectControler.isSliding = true;
												}
										if (touchMoving) {
												// Tension runs before the history shifts, so it sees
												// the two older samples plus the current one.
												Tension (slideTouchNowPosition.x, hit.point.x);
												ooldPosition = oldPosition;
												oldPosition = slideTouchNowPosition;
												slideTouchNowPosition = hit.point;
										}
								}
						}
		
				} 
			else if (Input.touches [i].phase == TouchPhase.Canceled 
            || Input.touches [i].phase == TouchPhase.Ended) {
						if (Input.touches [i].fingerId == slideTouchIDMark) {
			
								ray = cam.ScreenPointToRay (Input.touches [i].position);
								if (Physics.Raycast (ray, out hit, 1000f, layer)) {
										Tension (slideTouchNowPosition.x, hit.point.x);
								}
										// Frees the tracked slot even when the final ray misses.
										slideTouchIDMark = 99;
								        if (touchEffectControler)
				                            touchEffectControler.isSliding = false;
						fingerExit = true;
						touchMoving = false;
						// Zero marks an empty history slot for Tension.
						oldPosition = Vector3.zero;
						ooldPosition = Vector3.zero;
						}
				}
		}
	}

	public void LateUpdate ()
	{

				// Skips sliding while the shared controller reports a zoom.
				if (!touchEffectControler)
						Slide ();
				else if (touchEffectControler)
						if (!touchEffectControler.isZooming)
								Slide ();
	}

	/// <summary>
	/// Compares the newest x with the average of up to three recent x values. Slots holding exactly
	/// 0 are left out of the divisor, and a change of direction resets the tension to 0. For
	/// example, with history 0 and 4, oldPos 6 and newPosition 8, mulriple is 2, so the tension is
	/// (0+4+6)/2 - 8 = -3, times slideMultiplier.
	/// </summary>
	public void Tension (float oldPos, float newPosition)
	{

				nowSlideDirection = false;
				mulriple = 3;
				if (oldPos - newPosition < 0)
						nowSlideDirection = false;
				else if (oldPos - newPosition > 0)
						nowSlideDirection = true;
				if (nowSlideDirection != slideDirection) {
						slideDirection = nowSlideDirection;
						slideTensionL = 0;
				} else {
						if (ooldPosition.x == 0)
								mulriple--;
						if (oldPosition.x == 0)
								mulriple--;
						slideTensionL = ((ooldPosition.x + oldPosition.x + oldPos) / mulriple - newPosition) * slideMultiplier;
				}


		}

	public void Slide ()
	{


				if (fingerExit) {
						// While coasting, slideL moves 15 times the tension per second, opposite
						// to reverse. Past a bound, the tension is dropped and slideL eases back
						// toward the clamped x.
						slideL.position = slideL.position - new Vector3 (slideTensionL * Time.deltaTime * 15, 0, 0) * reverse;
						if (slideL.localPosition.x < minX || slideL.localPosition.x > maxX) {
								slideTensionL = 0;
								slideL.localPosition = Vector3.Lerp (slideL.localPosition,
							                                         new Vector3 (Mathf.Clamp (slideL.localPosition.x, minX, maxX), 
							             slideL.localPosition.y, 
							             slideL.localPosition.z), Time.deltaTime * 10);
						}
				} else if (touchMoving) {
						// While dragging, x eases toward the finger target. dontOverStep then
						// clamps x into bounds.
						if (dontOverStep) {
			
								slideL.position = new Vector3 (Mathf.Lerp (slideL.position.x, hit.point.x * reverse * slideMultiplier + slideDif, Time.deltaTime * 10),
									     slideL.position.y,
									     slideL.position.z);

										slideL.localPosition = new Vector3 (Mathf.Clamp (slideL.localPosition.x, minX, maxX), 
									     slideL.localPosition.y, 
									     slideL.localPosition.z);
								
						}else
						{
							slideL.position = new Vector3 (Mathf.Lerp (slideL.position.x, hit.point.x * reverse * slideMultiplier + slideDif, Time.deltaTime * 10),
								     slideL.position.y,
								     slideL.position.z);
						}
				}
				// With dontRebound set, slideL snaps to the bound instead of easing back.
				if (dontRebound) {
						if (slideL.localPosition.x <= minX || slideL.localPosition.x >= maxX) {
								slideTensionL = 0;
								slideL.localPosition = new Vector3 (Mathf.Clamp (slideL.localPosition.x, minX, maxX), 
							     slideL.localPosition.y, 
							     slideL.localPosition.z);
						} else {
								// With t = 10*dt/|tension|, Lerp lowers |tension| by 10 per
								// second. It reaches 0 once |tension| is at most 10*dt. For
								// example, 50 at dt 0.02 becomes 49.8.
								slideTensionL = Mathf.Lerp (slideTensionL, 0, 10 * Time.deltaTime * 1 / (0 + Mathf.Abs (slideTensionL)));
						}
				} else {
						slideTensionL = Mathf.Lerp (slideTensionL, 0, 10 * Time.deltaTime * 1 / (0 + Mathf.Abs (slideTensionL)));
				}
		}
}
