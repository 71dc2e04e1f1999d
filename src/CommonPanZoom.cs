/*
 * Lets the user pan and zoom a UI element inside its parent by touch, or with the mouse, where
 * holding A or B turns a mouse drag into a simulated two-finger pinch or two-finger drag. Update
 * turns mouse input into Touch structs and passes them, along with real touches, to HandleTouch.
 * HandleTouch pans with one finger, toggles zoom on a double tap, and pinch-zooms through
 * checkForMultiTouch. Positions are exchanged as normalized targets through SetTarget and
 * GetTarget, and the public calls animate scale and target with coroutines. After each change
 * CheckLimits pushes the element back so it covers the parent, and scale is kept at or above
 * minScale from Awake.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CommonPanZoom : MonoBehaviour
{
	/// <summary>
	/// Set when mouse button 0 goes down and cleared on release; one-finger panning in HandleTouch
	/// only happens while it is true.
	/// </summary>
	private bool isMousePressed;

	// To calculate palm movement
	private Vector2 prevDist = new Vector2(0f,0f);
	private Vector2 curDist = new Vector2(0f,0f);
	private Vector2 midPoint = new Vector2(0f,0f);
	/// <summary>
	/// Last mouse press or drag position; a new press within 10 pixels of it is reported as a
	/// double tap.
	/// </summary>
	private Vector2 mouseLastPosition;
	/// <summary>
	/// Reused Touch buffers that Update fills from the mouse, one entry for a plain drag and two
	/// for the A and B gestures; they keep their values between frames, so each phase derives
	/// position and delta from the previous one.
	/// </summary>
	private Touch[] singleTouch = new Touch[1];
	private Touch[] multiTouch = new Touch[2];
	/// <summary>
	/// Previous simulated finger positions, used to derive deltaPosition for the two entries of
	/// multiTouch.
	/// </summary>
	private Vector2[] mouseLastMultiPosition = new Vector2[2];
	/// <summary>
	/// When false, HandleTouch ignores all input, real or simulated.
	/// </summary>
	public bool activeTouch = true;
	/// <summary>
	/// Screen positions of up to two touches from the previous HandleTouch call; the one-finger pan
	/// and the pinch measure movement against these rather than Touch.deltaPosition.
	/// </summary>
	private Vector2[] oldPosition = { Vector2.zero, Vector2.zero };
	private RectTransform rectTransform;
	private RectTransform parentRectTransform;
	/// <summary>
	/// Cached rects of this element and its parent, refreshed by SetTarget, GetTarget and
	/// CheckLimits and read by GetTouchTarget and GetMinRectNormalized.
	/// </summary>
	private Rect rect;
	private Rect parentRect;
	public AnimationCurve zoomInOutCurve;
	/// <summary>
	/// Smallest scale at which the element still covers its parent on both axes, computed once in
	/// Awake.
	/// </summary>
	private float minScale;

	void Awake()
	{
		rectTransform = GetComponent<RectTransform>();
		parentRectTransform = transform.parent.GetComponent<RectTransform>();
		rect = rectTransform.GetWorldRect();
		parentRect = parentRectTransform.GetWorldRect();
		// Parent size over element size, times the current scale, is the scale at which the
		// element exactly matches the parent on that axis; e.g. parent 10 wide and element 20 wide
		// at scale 1 give 0.5, heights 6 and 20 give 0.3, and minScale becomes 0.51, the larger
		// plus 0.01, so both axes stay covered.
		float minScaleX = (parentRect.width / rect.width) * rectTransform.localScale.x;
		float minScaleY = (parentRect.height / rect.height) * rectTransform.localScale.y;
		minScale = Mathf.Max(minScaleX + 0.01f, minScaleY + 0.01f);
	}

	void Start()
	{
		isMousePressed = false;
		// Horizontal target 0.5 makes SetTarget put x at 0, and vertical target 0 puts y at half
		// the element's height.
		SetTarget(new Vector2(0.5f,0f));
	}

	/// <summary>
	/// Applies scale and target at once, without animation; the scale is raised to minScale if
	/// smaller but not capped above.
	/// </summary>
	public void SetInitPosition(float scale, Vector2 normalizedPosition)
	{
		scale = Mathf.Max(scale, minScale);
		rectTransform.localScale = new Vector2(scale, scale);
		SetTarget(normalizedPosition);
	}

	/// <summary>
	/// Animates from the current scale and target to the given ones over time seconds along
	/// zoomInOutCurve; the coroutine clamps the end target.
	/// </summary>
	public void SetPanAndZoomPosition(float scale, Vector2 normalizedPosition, float time)
	{
		scale = Mathf.Max(scale, minScale);
		ZoomAndPan(rectTransform.localScale, new Vector2(scale, scale), GetTarget(), normalizedPosition, zoomInOutCurve, time);
	}

	/// <summary>
	/// Returns the range of normalized targets that keeps the parent covered at the given scale:
	/// the unscaled size is the rect size over the current scale, the visible fraction is the
	/// parent size over the size at that scale, and the range runs from half that fraction to one
	/// minus half. E.g. parent 10 wide and scaled width 40 give fraction 0.25 and x range 0.125 to
	/// 0.875.
	/// </summary>
	private Rect GetMinRectNormalized(Vector2 scale)
	{
		float scaledWidth = (rect.width/rectTransform.localScale.x) * scale.x;
		float scaledHeight = (rect.height/rectTransform.localScale.y) * scale.y;
		float visibleFractionX = parentRect.width / scaledWidth;
		float visibleFractionY = parentRect.height / scaledHeight;
		return new Rect(visibleFractionX / 2f, visibleFractionY / 2f, 1 - visibleFractionX, 1 - visibleFractionY);
	}

	/// <summary>
	/// Each of these starts a separate coroutine and returns at once; nothing here stops an earlier
	/// one, so overlapping calls all write scale and position each frame until they end.
	/// </summary>
	private void Zoom(Vector2 startScale, Vector2 endScale, AnimationCurve ac, float time) 
	{
		StartCoroutine(ZoomCoroutine(startScale, endScale, ac, time));
	}

	private void Pan(Vector2 startNormalizedPosition, Vector2 endNormalizedPosition, AnimationCurve ac, float time) 
	{
		StartCoroutine(PanCoroutine(startNormalizedPosition, endNormalizedPosition, ac, time));
	}

	private void ZoomAndPan(Vector2 startScale, Vector2 endScale, Vector2 startNormalizedPosition, Vector2 endNormalizedPosition, AnimationCurve ac, float time) 
	{
		StartCoroutine(ZoomAndPanCoroutine(startScale, endScale, startNormalizedPosition, endNormalizedPosition, ac, time));
	}

	IEnumerator ZoomAndPanCoroutine(Vector2 startScale, Vector2 endScale, Vector2 startNormalizedPosition, Vector2 endNormalizedPosition, AnimationCurve ac, float time)
	{
		// Clamping uses the size at the end scale, so the final target stays inside the covered
		// range.
		Rect targetRange = GetMinRectNormalized(endScale);
		endNormalizedPosition.x = Mathf.Max(endNormalizedPosition.x, targetRange.xMin);
		endNormalizedPosition.x = Mathf.Min(endNormalizedPosition.x, targetRange.xMax);
		endNormalizedPosition.y = Mathf.Max(endNormalizedPosition.y, targetRange.yMin);
		endNormalizedPosition.y = Mathf.Min(endNormalizedPosition.y, targetRange.yMax);

		float timer = 0f;
		while (timer <= time) 
		{
			timer += Time.deltaTime;
			// The loop runs until timer passes time, and the Min keeps the last sample at 1; e.g.
			// time 1 with frames of 0.3 samples the curve at 0.3, 0.6, 0.9 and 1.
			float step = ac.Evaluate(Mathf.Min(1f, timer / time));
			rectTransform.localScale = Vector2.Lerp(startScale, endScale, step);
			SetTarget(Vector2.Lerp(startNormalizedPosition, endNormalizedPosition, step));
			CheckLimits();
			yield return null;
		}
	}

	IEnumerator ZoomCoroutine(Vector2 startScale, Vector2 endScale, AnimationCurve ac, float time) 
	{
		float timer = 0f;
		while (timer <= time) 
		{
			timer += Time.deltaTime;
			// Unlike the combined coroutine, the curve is sampled at timer/time with no cap, so
			// the last frame samples past 1.
			rectTransform.localScale = Vector2.Lerp(startScale, endScale, ac.Evaluate(timer/time));
			CheckLimits();
			yield return null;
		}
	}

	IEnumerator PanCoroutine(Vector2 startNormalizedPosition, Vector2 endNormalizedPosition, AnimationCurve ac, float time) 
	{
		// The clamp range comes from the current scale, since the scale does not change during a
		// pan.
		Rect targetRange = GetMinRectNormalized(rectTransform.localScale);
		endNormalizedPosition.x = Mathf.Max(endNormalizedPosition.x, targetRange.xMin);
		endNormalizedPosition.x = Mathf.Min(endNormalizedPosition.x, targetRange.xMax);
		endNormalizedPosition.y = Mathf.Max(endNormalizedPosition.y, targetRange.yMin);
		endNormalizedPosition.y = Mathf.Min(endNormalizedPosition.y, targetRange.yMax);
		float timer = 0f;
		while (timer <= time) 
		{
			timer += Time.deltaTime;
			SetTarget(Vector2.Lerp(startNormalizedPosition, endNormalizedPosition, ac.Evaluate(timer/time)));
			CheckLimits();
			yield return null;
		}
	}

	/// <summary>
	/// Places the element at x = width/2 - nx*width, and likewise for y, so nx 0.5 gives x 0 and nx
	/// 0 gives x = width/2; the rects are refreshed first so the current scaled size is used.
	/// </summary>
	private void SetTarget(Vector2 normalizedPosition)
	{
		rect = rectTransform.GetWorldRect();
		parentRect = parentRectTransform.GetWorldRect();
		transform.position = new Vector3((rect.width/2f) - (normalizedPosition.x * rect.width), (rect.height/2f) - (normalizedPosition.y * rect.height), transform.position.z);
	}

	/// <summary>
	/// Inverse of SetTarget using the current scaled size; x 0 reads back as 0.5.
	/// </summary>
	private Vector2 GetTarget()
	{
		rect = rectTransform.GetWorldRect();
		parentRect = parentRectTransform.GetWorldRect();
		return new Vector2(((rect.width/2f) - transform.position.x)/rect.width, ((rect.height/2f) - transform.position.y)/rect.height);
	}

	/// <summary>
	/// Converts a touch through the main camera into fractions of the element's width and height,
	/// measured from the cached rect's position, which is whatever the last refresh left.
	/// </summary>
	private Vector2 GetTouchTarget(Touch touch)
	{
		Vector3 touchWorldPosition = Camera.main.ScreenToWorldPoint(touch.position);
		Vector2 targetPosition = new Vector2(touchWorldPosition.x, touchWorldPosition.y) - rect.position;
		targetPosition.x /= rect.width;
		targetPosition.y /= rect.height;
		return targetPosition;
	}

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			isMousePressed = true;
		}
		else if (Input.GetMouseButtonUp(0))
		{
			isMousePressed = false;
		}

		// Real touches go through first each frame; the mouse simulation below runs only when
		// there are none.
		HandleTouch(Input.touches);

		if (Input.touchCount == 0)
		{
			// Holding A mirrors the mouse around the screen centre for the second point, so moving
			// toward or away from the centre changes their distance and pinches.
			if (Input.GetKey(KeyCode.A))
			{
				Vector2 center = new Vector2(Screen.width / 2, Screen.height / 2);
				Vector2 delta = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - center;

				// GetMouseButton is also true on the press frame, so Began is followed by a Moved
				// with zero delta in the same frame; HandleTouch has stored oldPosition from Began
				// by then, so that Moved changes nothing.
				if (Input.GetMouseButtonDown(0))
				{
					multiTouch[0].phase = TouchPhase.Began;
					multiTouch[0].position = center +  delta;
					mouseLastMultiPosition[0]  = multiTouch[0].position;
					multiTouch[0].tapCount = 1;
					multiTouch[0].deltaPosition = Vector3.zero;

					multiTouch[1].phase = TouchPhase.Began;
					multiTouch[1].position = center -  delta;
					mouseLastMultiPosition[1]  = multiTouch[1].position;
					multiTouch[1].tapCount = 1;
					multiTouch[1].deltaPosition = Vector3.zero;

					HandleTouch(multiTouch);
				}

				if (Input.GetMouseButton(0))
				{
					multiTouch[0].phase = TouchPhase.Moved;
					mouseLastMultiPosition[0]  = multiTouch[0].position;
					multiTouch[0].position = center +  delta;
					multiTouch[0].tapCount = 1;
					multiTouch[0].deltaPosition = multiTouch[0].position - mouseLastMultiPosition[0];

					multiTouch[1].phase = TouchPhase.Moved;
					mouseLastMultiPosition[1]  = multiTouch[1].position;
					multiTouch[1].position = center -  delta;
					multiTouch[1].tapCount = 1;
					multiTouch[1].deltaPosition = multiTouch[1].position - mouseLastMultiPosition[1];

					HandleTouch(multiTouch);
				}

				if (Input.GetMouseButtonUp(0))
				{
					multiTouch[0].phase = TouchPhase.Ended;
					mouseLastMultiPosition[0]  = multiTouch[0].position;
					multiTouch[0].position = center + delta;
					multiTouch[0].tapCount = 1;
					multiTouch[0].deltaPosition = multiTouch[0].position - mouseLastMultiPosition[0];

					multiTouch[1].phase = TouchPhase.Ended;
					mouseLastMultiPosition[1]  = multiTouch[1].position;
					multiTouch[1].position = center - delta;
					multiTouch[1].tapCount = 1;
					multiTouch[1].deltaPosition = multiTouch[1].position - mouseLastMultiPosition[1];

					HandleTouch(multiTouch);
				}
			}
			else if (Input.GetKey(KeyCode.B))
			{
				Vector2 center = new Vector2(Screen.width / 2, Screen.height / 2);
				Vector2 delta = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - center;
				Vector2 offset = new Vector2(-100f, -100f);

				if (Input.GetMouseButtonDown(0))
				{
					multiTouch[0].phase = TouchPhase.Began;
					multiTouch[0].position = center + delta;
					mouseLastMultiPosition[0]  = multiTouch[0].position;
					multiTouch[0].tapCount = 1;
					multiTouch[0].deltaPosition = Vector3.zero;

					multiTouch[1].phase = TouchPhase.Began;
					multiTouch[1].position = center + delta - offset;
					mouseLastMultiPosition[1]  = multiTouch[1].position;
					multiTouch[1].tapCount = 1;
					multiTouch[1].deltaPosition = Vector3.zero;

					HandleTouch(multiTouch);
				}

				if (Input.GetMouseButton(0))
				{
					multiTouch[0].phase = TouchPhase.Moved;
					mouseLastMultiPosition[0]  = multiTouch[0].position;
					multiTouch[0].position = center + delta;
					multiTouch[0].tapCount = 1;
					multiTouch[0].deltaPosition = multiTouch[0].position - mouseLastMultiPosition[0];

					multiTouch[1].phase = TouchPhase.Moved;
					mouseLastMultiPosition[1]  = multiTouch[1].position;
					multiTouch[1].position = center + delta - offset;
					multiTouch[1].tapCount = 1;
					multiTouch[1].deltaPosition = multiTouch[1].position - mouseLastMultiPosition[1];

					HandleTouch(multiTouch);
				}

				if (Input.GetMouseButtonUp(0))
				{
					multiTouch[0].phase = TouchPhase.Ended;
					mouseLastMultiPosition[0]  = multiTouch[0].position;
					multiTouch[0].position = center + delta;
					multiTouch[0].tapCount = 1;
					multiTouch[0].deltaPosition = multiTouch[0].position - mouseLastMultiPosition[0];

					multiTouch[1].phase = TouchPhase.Ended;
					mouseLastMultiPosition[1]  = multiTouch[1].position;
					multiTouch[1].position = center + delta - offset;
					multiTouch[1].tapCount = 1;
					multiTouch[1].deltaPosition = multiTouch[1].position - mouseLastMultiPosition[1];

					HandleTouch(multiTouch);
				}
			}
			else
			{
				if (Input.GetMouseButtonDown(0))
				{
					singleTouch[0].phase = TouchPhase.Began;
					singleTouch[0].position = Input.mousePosition;
					// A press within 10 pixels of the last recorded mouse position counts as a
					// double tap, with no time limit.
					singleTouch[0].tapCount = (mouseLastPosition - singleTouch[0].position).magnitude < 10f ? 2 : 1;
					mouseLastPosition = singleTouch[0].position;
					singleTouch[0].deltaPosition = Vector3.zero;

					HandleTouch(singleTouch);
				}

				if (Input.GetMouseButton(0))
				{
					singleTouch[0].phase = TouchPhase.Moved;
					mouseLastPosition = singleTouch[0].position;
					singleTouch[0].position = Input.mousePosition;
					singleTouch[0].deltaPosition = singleTouch[0].position - mouseLastPosition;

					HandleTouch(singleTouch);
				}

				if (Input.GetMouseButtonUp(0))
				{
					singleTouch[0].phase = TouchPhase.Ended;
					mouseLastPosition = singleTouch[0].position;
					singleTouch[0].position = Input.mousePosition;
					singleTouch[0].deltaPosition = singleTouch[0].position - mouseLastPosition;

					HandleTouch(singleTouch);
				}
			}
		}
		
		// Runs every frame so any movement above, or a coroutine step, ends with the element
		// checked against its parent.
		CheckLimits();
	}

	/// <summary>
	/// Shifts the element by the gap whenever one of its edges lies inside the parent's matching
	/// edge; the four checks use rects read once at the start, so each correction is measured from
	/// the position before any shift in this call.
	/// </summary>
	private void CheckLimits()
	{
		rect = rectTransform.GetWorldRect();
		parentRect = parentRectTransform.GetWorldRect();
		if (rect.x > parentRect.x)
		{
			transform.position += new Vector3(parentRect.x - rect.x, 0f);
		}
		if (rect.y > parentRect.y)
		{
			transform.position += new Vector3(0f, parentRect.y - rect.y, 0f);
		}
		if (rect.x + rect.width < parentRect.x + parentRect.width)
		{
			transform.position += new Vector3(parentRect.x + parentRect.width - rect.x - rect.width, 0f);
		}
		if (rect.y + rect.height < parentRect.y + parentRect.height)
		{
			transform.position += new Vector3(0f, parentRect.y + parentRect.height - rect.y - rect.height, 0f);
		}
	}

	private void HandleTouch(Touch[] touches) 
	{
		if (!activeTouch) return;

		// Any non-empty input array makes the RanchWindow instance stop its particles.
		if (touches.Length > 0)
			ELSingleton<RanchWindow>.Instance.StopParticles();
		
		// A double tap below the midpoint of minScale and 1 zooms to 1 around the tapped point,
		// otherwise it zooms back to minScale at target 0.5, 0.5, both over one second; e.g.
		// minScale 0.4 gives threshold 0.7.
		if (touches.Length == 1 && touches[0].phase == TouchPhase.Began && touches[0].tapCount == 2)
		{
			if ( (1f + minScale) / 2f > rectTransform.localScale.x)
			{
				ZoomAndPan(rectTransform.localScale, new Vector2(1f, 1f), GetTarget(), GetTouchTarget(touches[0]), zoomInOutCurve, 1f);
			}
			else
			{
				ZoomAndPan(rectTransform.localScale, new Vector2(minScale, minScale), GetTarget(), new Vector2(0.5f,0.5f), zoomInOutCurve, 1f);
			}
		}
		else if (isMousePressed && touches.Length == 1 && touches[0].phase == TouchPhase.Moved) 
		{
			var touch = touches[0];
		
			Vector3 deltaWorldPosition = Camera.main.ScreenToWorldPoint(touch.position - oldPosition[0]);
			Vector3 originWorldPosition = Camera.main.ScreenToWorldPoint(Vector2.zero);
			transform.position += (deltaWorldPosition - originWorldPosition);
		}

		checkForMultiTouch(touches);

		// Stored after handling so the next call compares against this call's positions; only the
		// first two touches are kept, and an empty array leaves them unchanged.
		for (int i = 0; i < Mathf.Min(2, touches.Length); i++)
		{
			oldPosition[i] = touches[i].position;
		}
	}

	private void checkForMultiTouch(Touch[] touches) 
	{
		// Pans by the world-space movement of the midpoint between both fingers, then scales by
		// the ratio of current to previous finger distance, clamped to minScale..1; e.g. distances
		// 200 then 220 give ratio 1.1, and scale 0.6 becomes 0.66.
		if (touches.Length == 2 && touches[0].phase == TouchPhase.Moved && touches[1].phase == TouchPhase.Moved) 
		{
			midPoint.x = (touches[0].position.x + touches[1].position.x) / 2;
			midPoint.y = (touches[0].position.y + touches[1].position.y) / 2;

			Vector2 oldMidPoint = new Vector2((oldPosition[0].x + oldPosition[1].x) / 2, (oldPosition[0].y + oldPosition[1].y) / 2);
		
			midPoint = Camera.main.ScreenToWorldPoint(midPoint);
			oldMidPoint = Camera.main.ScreenToWorldPoint(oldMidPoint);
			
			transform.position += new Vector3(midPoint.x - oldMidPoint.x, midPoint.y - oldMidPoint.y);

			curDist = touches[0].position - touches[1].position;
			prevDist = oldPosition[0] - oldPosition[1];

			float spanRatio = curDist.magnitude / prevDist.magnitude;

			if (spanRatio > 0)
			{
				// The target is read before scaling and reapplied after, because SetTarget places
				// it relative to the new size.
				Vector2 point = GetTarget();
				rectTransform.localScale *= spanRatio;
				float scaleX = Mathf.Min(1f, Mathf.Max(minScale, rectTransform.localScale.x));
				float scaleY = Mathf.Min(1f, Mathf.Max(minScale, rectTransform.localScale.y));
				rectTransform.localScale = new Vector2(scaleX, scaleY);
				SetTarget(point);
			}
			else if (spanRatio < 0)
			{
				Vector2 point = GetTarget();
				rectTransform.localScale /= spanRatio;
				float scaleX = Mathf.Min(1f, Mathf.Max(minScale, rectTransform.localScale.x));
				float scaleY = Mathf.Min(1f, Mathf.Max(minScale, rectTransform.localScale.y));
				rectTransform.localScale = new Vector2(scaleX, scaleY);
				SetTarget(point);
			}
		}
	}
}
