/*
 * Moves the slideL transform sideways in response to touch drags, and gives it momentum when the
 * touch is released. Update raycasts each touch against `layer` to get a world hit point and keeps
 * a Finger record per touch index in the ten-slot multiFingerTouch array. On each move, Update
 * calls Tension, which turns the last few x samples into a velocity. LateUpdate then either
 * follows the latest hit point while a touch is moving, or, once a touch has ended (fingerExit),
 * coasts by the decaying tension and eases back into the minX..maxX local range. The latest
 * raycast in Update drives the follow target in LateUpdate, because hit, slideDif, oldPosition and
 * ooldPosition are shared fields.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class SlideEffect : MonoBehaviour
{
	public int reverse = 1; 
	public bool dontRebound; 
	public bool dontOverStep;
	/// <summary>
	/// There are ten slots indexed by touch index, and empty slots hold null; each insert is paired
	/// with a removal so the length stays ten.
	/// </summary>
	public UnityScript.Lang.Array multiFingerTouch = new UnityScript.Lang.Array(10); 
	public Ray ray;
	public RaycastHit hit; 
	public LayerMask layer; 
	public Camera cam;
	public float slidePositionL;
	public float slideTensionL;
	public float slidePositionR;
	public float slideTensionR;
	public Transform slideL;
	public Transform slideR;
	public Vector3 slideLPosition;
	public float slideDif;
	public float slideMultiplier = 1;
	public bool fingerExit;    
	public bool slideDirection;
	public Vector3 oldPosition;
	public Vector3 ooldPosition;
	public float minX;
	public float maxX;
	public bool touchMoving;
	public bool nowSlideDirection;
	public int mulriple;

	public virtual void Update ()
	{
		for (int i = 0; i < Input.touchCount; i++) {
			Finger finger;
			Finger finger2;
			Finger finger3;
			if (Input.touches [i].phase == TouchPhase.Began) {
				ray = cam.ScreenPointToRay (Input.touches [i].position);
				if (Physics.Raycast (ray, out hit, 1000, layer)) {
					finger = null;
					// For touch 0, Unshift puts a new Finger at slot 0 and Pop drops the last
					// slot, so existing records shift up by one.
					if (i == 0) {
						multiFingerTouch.Unshift (new Finger ());
						multiFingerTouch.Pop ();
						finger = (multiFingerTouch [i] as Finger);
						finger.nowPosition = hit.point;
					} else {
						// For other touches, the new Finger goes into the last slot and
						// InsertArray bubbles it down to slot i.
						multiFingerTouch [9] = new Finger ();
						InsertArray (i);
						finger = (multiFingerTouch [i] as Finger);
						finger.nowPosition = hit.point;
					}
					slideTensionL = 0;
					fingerExit = false;
					slideLPosition = slideL.position;
					// slideDif makes LateUpdate's target (hit.x * reverse * slideMultiplier +
					// slideDif) equal the slider's x at touch-down; e.g. slider x 5 and hit x 2
					// with both factors 1 gives slideDif 3, so the target starts at 5.
					slideDif = slideL.position.x - hit.point.x * reverse * slideMultiplier;
				}
			} else if (Input.touches [i].phase == TouchPhase.Moved) {
				// Only touches that began over the layer have a record, so other touches are
				// ignored here.
				if (multiFingerTouch [i] != null) {
					finger2 = (multiFingerTouch [i] as Finger);
					ray = cam.ScreenPointToRay (Input.touches [i].position);
					if (Physics.Raycast (ray, out hit, 1000, layer)) {
						Tension (finger2.nowPosition.x, hit.point.x);
						// The history shifts before the new point is stored, giving Tension three
						// successive x samples.
						ooldPosition = oldPosition;
						oldPosition = finger2.nowPosition;
						finger2.nowPosition = hit.point;
						touchMoving = true;
					}
				}
			} else if (Input.touches [i].phase == TouchPhase.Ended) {
				if (multiFingerTouch [i] != null) {
					finger3 = (multiFingerTouch [i] as Finger);
					ray = cam.ScreenPointToRay (Input.touches [i].position);
					if (Physics.Raycast (ray, out hit, 1000, layer)) {
						Tension (finger3.nowPosition.x, hit.point.x);
					}
				}
				((CollectionBase)multiFingerTouch).RemoveAt (i);
				multiFingerTouch.Add (null);
				fingerExit = true;
				touchMoving = false;
				// Tension treats zeroed history as missing samples.
				oldPosition = Vector3.zero;
				ooldPosition = Vector3.zero;
			}
		}
	}

	public virtual void LateUpdate ()
	{
		if (dontRebound) {
			if (slideL.localPosition.x > minX && slideL.localPosition.x < maxX) {
				// The tension eases toward zero with a step of 10 * deltaTime divided by its
				// current magnitude.
				slideTensionL = Mathf.Lerp (slideTensionL, 0, 10 * Time.deltaTime / (0 + Mathf.Abs (slideTensionL)));
			} else {
				// With dontRebound set, leaving the range stops motion and clamps the slider
				// immediately.
				slideTensionL = 0;
				var localPosition = slideL.localPosition;
				localPosition.x = Mathf.Clamp (slideL.localPosition.x, minX, maxX);
				slideL.localPosition = localPosition;
			}
		} else {
			slideTensionL = Mathf.Lerp (slideTensionL, 0, 10 * Time.deltaTime / (0 + Mathf.Abs (slideTensionL)));
		}
		if (fingerExit) {
			var position = slideL.position;
			// Tension is positive when the touch moved toward lower x, so subtracting it keeps the
			// slider going in the drag direction.
			position.x = slideL.position.x - slideTensionL * Time.deltaTime * 15 * reverse;
			slideL.position = position;
			if (!(slideL.localPosition.x >= minX && slideL.localPosition.x <= maxX)) {
				slideTensionL = 0;
				var localPosition = slideL.localPosition;
				// Past a bound, the slider eases back toward the clamped value at rate deltaTime *
				// 10 instead of snapping.
				localPosition.x = Mathf.Lerp (slideL.localPosition.x, Mathf.Clamp (slideL.localPosition.x, minX, maxX), Time.deltaTime * 10);
				slideL.localPosition = localPosition;
			}
		} else if (touchMoving) {
			if (dontOverStep) {
				var position = slideL.position;
				// The slider follows the last hit point smoothly and then clamps, so it never
				// leaves minX..maxX while dragging.
				position.x = Mathf.Lerp (slideL.position.x, hit.point.x * reverse * slideMultiplier + slideDif, Time.deltaTime * 10);
				slideL.position = position;
				var localPosition = slideL.localPosition;
				localPosition.x = Mathf.Clamp (slideL.localPosition.x, minX, maxX);
				slideL.localPosition = localPosition;
			} else {
				var position = slideL.position;
				position.x = Mathf.Lerp (slideL.position.x, hit.point.x * reverse * slideMultiplier + slideDif, Time.deltaTime * 10);
				slideL.position = position;
			}
		}
	}

	/// <summary>
	/// Sets nowSlideDirection true only when x decreased. A change of direction resets the tension
	/// to zero. Otherwise the tension is the average of the available samples minus newPosition; a
	/// sample at x 0 counts as missing and lowers the divisor. Example: ooldPosition.x 0,
	/// oldPosition.x 4, oldPos 3, newPosition 1 gives mulriple 2 and (0+4+3)/2 - 1 = 2.5, times
	/// slideMultiplier.
	/// </summary>
	public virtual void Tension (float oldPos, float newPosition)
	{
		nowSlideDirection = false;
		mulriple = 3;
		if (!(oldPos - newPosition < 0)) {
			if (!(oldPos - newPosition > 0)) {
				nowSlideDirection = false;
			} else {
				nowSlideDirection = true;
			}
		} else {
			nowSlideDirection = false;
		}
		if (nowSlideDirection != slideDirection) {
			slideDirection = nowSlideDirection;
			slideTensionL = 0;
		} else {
			if (ooldPosition.x == 0) {
				mulriple--;
			}
			if (oldPosition.x == 0) {
				mulriple--;
			}
			slideTensionL = ((ooldPosition.x + oldPosition.x + oldPos) / mulriple - newPosition) * slideMultiplier;
		}
	}

	/// <summary>
	/// Swaps adjacent slots from the end down to arrNum. This moves the last element to arrNum and
	/// shifts the slots between up by one. Example: length 10, arrNum 3 gives 6 swaps (9↔8 … 4↔3).
	/// </summary>
	public virtual void InsertArray (int arrNum)
	{
		int j = multiFingerTouch.length;
		int num = j - arrNum - 1;
		for (int i = 0; i < num; i++) {
			Finger finger;
			finger = (multiFingerTouch [j - i - 1] as Finger);
			multiFingerTouch [j - i - 1] = multiFingerTouch [j - i - 2];
			multiFingerTouch [j - i - 2] = finger;
		}
	}

	public SlideEffect ()
	{}
} 
