/*
 * Turns a virtual joystick on the left half of the touch screen into the plane's roll and pitch
 * inputs. Each LateUpdate walks the current touches and keeps a Finger slot per touch in
 * multiFingerTouch, matched by touch index. New touches are inserted at their index and ended ones
 * are removed, with a pop or an appended null keeping the list length unchanged. The first
 * left-half touch made while nothing is locked becomes the controlling finger and places the
 * origin button, and its drags move the knob within a radius. The drag offset then sets
 * warplaneControler.eaZ and eaX every frame, and CheckTouchingCount clears a lock left with no
 * fingers down.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class WarplaneTouchControler : MonoBehaviour
{
    public WarplaneControler warplaneControler;

    public Camera uiCamera;

    public UnityScript.Lang.Array multiFingerTouch = new UnityScript.Lang.Array(10);

    public GameObject showFinger_Prefab;

    public Vector3 touchingOriginPosition;

    public Vector3 touchingNowPosition;

    public bool lockedControl;

    public float touchControlEaX;

    public float touchControlEaY;

    public Transform touchButton_Origin;

    public Transform touchButton_Move;

    public Vector3 touchButton_OriginPosition;

    public Vector3 touchButton_MoveLocalPosition;

    public float screenSize;

    public float screenSize_Reverse;

    public Finger nowFinger;

    public float buttonRatio;

    public float maxControlRatio0;

    public float maxControlRatio1;

    public float minControlRatio0;

    public float minControlRatio1;

    public AnimationCurve eaZMultiplier = new AnimationCurve(new Keyframe(0, 0), new Keyframe(90, 1));

    public AnimationCurve eaXMultiplier = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 45));

    /// <summary>
    /// Scales the thresholds by screen width relative to 1012 px. Each is compared against squared
    /// pixel distances. buttonRatio is the squared knob radius, about 54.8 px at width 1012. The
    /// max pair clamps the squared drag length at 14000 and normalises it to 0..1, and the min pair
    /// does the same for one axis at 3000.
    /// </summary>
    public virtual void Start()
    {
        screenSize = Screen.width / 1012f;
        buttonRatio = 3000 * screenSize;
        maxControlRatio0 = 14000 * screenSize;
        maxControlRatio1 = 1 / (14000 * screenSize);
        minControlRatio0 = 3000 * screenSize;
        minControlRatio1 = 1 / (3000 * screenSize);
    }

    /// <summary>
    /// Enables input handling and places the origin button at a fixed local spot, showing it one
    /// frame later.
    /// </summary>
    public virtual IEnumerator ActiveTouchControler()
    {
        enabled = true;
        touchButton_Origin.localPosition = new Vector3(5, -15.33f, 5.32f);
        yield return null;
        touchButton_Origin.gameObject.SetActive(true);
    }

    /// <summary>
    /// Disables input handling, releases any lock, and returns the knob to its rest offset of z
    /// -0.1.
    /// </summary>
    public virtual void StopTouchControler()
    {
        enabled = false;
        lockedControl = false;
        touchButton_Origin.gameObject.SetActive(false);
        touchButton_Move.localPosition = new Vector3(0, 0, -0.1f);
        touchButton_MoveLocalPosition = Vector3.zero;
    }

    public virtual void LateUpdate()
    {
        if (warplaneControler)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.touches[i].phase == TouchPhase.Began)
                {
                    // For index 0, a new Finger is unshifted to the front and the last slot
                    // popped, so the list length stays the same and the existing slots move up
                    // one.
                    if (i == 0)
                    {
                        multiFingerTouch.Unshift(new Finger(), new object[0]);
                        multiFingerTouch.Pop();
                        object fingerObject = multiFingerTouch[i];
                        if (!(fingerObject is Finger))
                        {
                            fingerObject = RuntimeServices.Coerce(fingerObject, typeof(Finger));
                        }

                        nowFinger = (Finger)fingerObject;
                        nowFinger.originPosition = Input.touches[i].position;
                        // Only a touch that starts in the left half claims control, and only while
                        // no other finger holds it. Other touches keep their slot without being
                        // marked as controlling.
                        if (!(Input.touches[i].position.x >= Screen.width * 0.5f) && !lockedControl)
                        {
                            lockedControl = true;
                            nowFinger.isControling = true;
                            multiFingerTouch[i] = nowFinger;
                            // The origin button goes to the touch point in the UI camera's world
                            // space at depth 0.8. Origin and current position start equal, so the
                            // outputs start at 0. The lerp speed is 4 while held and 2 after
                            // release.
                            touchButton_Origin.position = uiCamera.ScreenToWorldPoint(new Vector3(nowFinger.originPosition.x, nowFinger.originPosition.y, 0.8f));
                            touchingOriginPosition = nowFinger.originPosition;
                            touchingNowPosition = touchingOriginPosition;
                            warplaneControler.touchControlLerpSpeed = 4;
                            touchButton_Origin.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        // For later indexes, a fresh Finger goes into slot 9 and InsertArray moves
                        // it down to index i, pushing slots i..8 up one.
                        multiFingerTouch[9] = new Finger();
                        InsertArray(i);
                        object fingerObject = multiFingerTouch[i];
                        if (!(fingerObject is Finger))
                        {
                            fingerObject = RuntimeServices.Coerce(fingerObject, typeof(Finger));
                        }

                        nowFinger = (Finger)fingerObject;
                        nowFinger.originPosition = Input.touches[i].position;
                        if (!(Input.touches[i].position.x >= Screen.width * 0.5f) && !lockedControl)
                        {
                            lockedControl = true;
                            nowFinger.isControling = true;
                            multiFingerTouch[i] = nowFinger;
                            touchButton_Origin.position = uiCamera.ScreenToWorldPoint(new Vector3(nowFinger.originPosition.x, nowFinger.originPosition.y, 0.8f));
                            touchingOriginPosition = nowFinger.originPosition;
                            touchingNowPosition = touchingOriginPosition;
                            warplaneControler.touchControlLerpSpeed = 4;
                            touchButton_Origin.gameObject.SetActive(true);
                        }
                    }
                }
                else if (Input.touches[i].phase == TouchPhase.Moved)
                {
                    // Touches without a slot are ignored.
                    if (!RuntimeServices.EqualityOperator(multiFingerTouch[i], null))
                    {
                        object fingerObject = multiFingerTouch[i];
                        if (!(fingerObject is Finger))
                        {
                            fingerObject = RuntimeServices.Coerce(fingerObject, typeof(Finger));
                        }

                        nowFinger = (Finger)fingerObject;
                        if (nowFinger.isControling)
                        {
                            touchingNowPosition = Input.touches[i].position;
                            // Within the radius the knob follows the finger at depth 0.7. Beyond
                            // it, the knob is pinned to the rim in the finger's direction: at
                            // width 1012, a 100 px drag to the right puts it about 54.8 px right
                            // of the origin.
                            if (!((touchingNowPosition - touchingOriginPosition).sqrMagnitude > buttonRatio))
                            {
                                touchButton_Move.position = uiCamera.ScreenToWorldPoint(new Vector3(touchingNowPosition.x, touchingNowPosition.y, 0.7f));
                            }
                            else
                            {
                                touchButton_Move.position = uiCamera.ScreenToWorldPoint(new Vector3(touchingOriginPosition.x, touchingOriginPosition.y, 0.7f) + Vector3.Normalize(new Vector3(touchingNowPosition.x - touchingOriginPosition.x, touchingNowPosition.y - touchingOriginPosition.y, 0)) * Mathf.Sqrt(buttonRatio));
                            }

                            // The knob's local position is kept because its sign sets the
                            // direction of eaZ and eaX.
                            touchButton_MoveLocalPosition = touchButton_Move.localPosition;
                        }
                    }
                }
                else if (Input.touches[i].phase == TouchPhase.Ended)
                {
                    if (!RuntimeServices.EqualityOperator(multiFingerTouch[i], null))
                    {
                        object fingerObject = multiFingerTouch[i];
                        if (!(fingerObject is Finger))
                        {
                            fingerObject = RuntimeServices.Coerce(fingerObject, typeof(Finger));
                        }

                        nowFinger = (Finger)fingerObject;
                        if (nowFinger.isControling)
                        {
                            // Releasing the controlling finger zeroes both positions, which drives
                            // eaZ and eaX to 0 below.
                            lockedControl = false;
                            touchButton_Origin.gameObject.SetActive(false);
                            touchButton_Move.localPosition = new Vector3(0, 0, -0.1f);
                            touchButton_MoveLocalPosition = Vector3.zero;
                            touchingNowPosition = Vector3.zero;
                            touchingOriginPosition = Vector3.zero;
                            warplaneControler.touchControlLerpSpeed = 2;
                        }
                    }

                    // The ended touch's slot is removed whether or not it held control, and a null
                    // is appended so the length stays the same.
                    multiFingerTouch.RemoveAt(i);
                    multiFingerTouch.Add(null);
                }
            }

            // Each output is 90 or 45 times two clamped 0..1 factors and a sign. The first factor
            // is the squared drag length over 14000·s, the second the squared axis offset over
            // 3000·s. At s = 1, a drag of dx = 60, dy = 0 gives 3600/14000 ≈ 0.257 and min(3600,
            // 3000)/3000 = 1, so |eaZ| ≈ 23.1 and eaX = 0. A full 90 needs a drag of about 118 px.
            // The sign is +1 when the knob's local x (or y, for eaX) is negative, otherwise -1.
            warplaneControler.eaZ = 90 * (maxControlRatio1 * Mathf.Clamp((touchingNowPosition - touchingOriginPosition).sqrMagnitude, 0, maxControlRatio0)) * (minControlRatio1 * Mathf.Clamp(Mathf.Pow(touchingNowPosition.x - touchingOriginPosition.x, 2f), 0, minControlRatio0)) * ((!(touchButton_MoveLocalPosition.x >= 0)) ? 1 : (-1));
            warplaneControler.eaX = 45 * (maxControlRatio1 * Mathf.Clamp((touchingNowPosition - touchingOriginPosition).sqrMagnitude, 0, maxControlRatio0)) * (minControlRatio1 * Mathf.Clamp(Mathf.Pow(touchingNowPosition.y - touchingOriginPosition.y, 2f), 0, minControlRatio0)) * ((!(touchButton_MoveLocalPosition.y >= 0)) ? 1 : (-1));
            CheckTouchingCount();
        }
    }

    /// <summary>
    /// If every finger has lifted while control is still locked, resets the joystick as a release
    /// would, then drops slot 0 and appends a null to keep the length.
    /// </summary>
    public virtual void CheckTouchingCount()
    {
        if (Input.touchCount == 0 && lockedControl)
        {
            lockedControl = false;
            touchButton_Origin.gameObject.SetActive(false);
            touchButton_Move.localPosition = new Vector3(0, 0, -0.1f);
            touchButton_MoveLocalPosition = Vector3.zero;
            touchingNowPosition = Vector3.zero;
            touchingOriginPosition = Vector3.zero;
            warplaneControler.touchControlLerpSpeed = 2;
            multiFingerTouch.RemoveAt(0);
            multiFingerTouch.Add(null);
        }
    }

    /// <summary>
    /// Debug helper that logs each slot and, for non-null slots, its isControling flag.
    /// </summary>
    public virtual void PrintArray()
    {
        Debug.Log("PrintFinger");
        for (int i = 0; i < multiFingerTouch.length; i++)
        {
            object fingerObject = multiFingerTouch[i];
            if (!(fingerObject is Finger))
            {
                fingerObject = RuntimeServices.Coerce(fingerObject, typeof(Finger));
            }

            Finger finger = (Finger)fingerObject;
            if (finger == null)
            {
                Debug.Log(finger);
                continue;
            }

            Debug.Log(finger + "   " + finger.isControling);
        }
    }

    /// <summary>
    /// Moves the last slot's element down to index arrNum by adjacent swaps, shifting slots
    /// arrNum..count-2 up by one. With 10 slots and arrNum 2 there are 7 swaps, and the element
    /// from slot 9 ends up in slot 2. An arrNum of count-1 or more does nothing.
    /// </summary>
    public virtual void InsertArray(int arrNum)
    {
        int count = multiFingerTouch.length;
        int swapCount = count - arrNum - 1;
        for (int i = 0; i < swapCount; i++)
        {
            object fingerObject = multiFingerTouch[count - i - 1];
            if (!(fingerObject is Finger))
            {
                fingerObject = RuntimeServices.Coerce(fingerObject, typeof(Finger));
            }

            Finger finger = (Finger)fingerObject;
            multiFingerTouch[count - i - 1] = multiFingerTouch[count - i - 2];
            multiFingerTouch[count - i - 2] = finger;
        }
    }
}
