/*
 * Camera controller for a camera that is the child of a pivot. The pivot's position is the focus,
 * and the camera sits at a local offset from it. With a target, the pivot follows the target minus
 * targetOffsetPosition, and scrolling changes the distance along the view direction. Without a
 * target, or when centerTarget is off, a right-button drag pans the pivot across the y = 0 ground
 * plane. In that mode, scrolling zooms toward the ground point under the cursor.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[AddComponentMenu("Camera-Control/Mouse drag Orbit with zoom - Perspective")]
public class DragMousePerspective : MonoBehaviour, IBeginDragHandler, IEventSystemHandler, IEndDragHandler, IScrollHandler {

	public Transform	target;
	public bool			centerTarget = true;
	public bool 		followTarget = true;
	public Vector3 		targetOffsetPosition = Vector3.zero;
	
	public float 		currentFocusDistance = 300;
	public Vector3 		currentFocus = Vector3.zero;
	
	public float 		zoomMin = 200;
	public float 		zoomMax = 8000;
	public float 		zoomVelocity = 800;
	
	public float 		dragRatio = 1f;

	public bool			isDragging;
	public Vector3		startDrag;
	public float		scrollDelta;

	public	float		viewAngle = 75;
	public bool			catchMouse;
	
	// Use this for initialization
	void Start ()
	{
		// With the defaults of 75 degrees and distance 300, the direction is about (0, -0.966,
		// 0.259), so the camera starts near local (0, 290, -78).
		Ray ray = new Ray( currentFocus, Quaternion.AngleAxis(viewAngle, Vector3.right) * Vector3.forward);
		this.transform.localPosition = ray.GetPoint( -currentFocusDistance);
		// Keeps currentFocus in step with the pivot's actual position.
		SetFocus(this.transform.parent.position);
	}
	
	public void SetTarget(Transform target, bool setOffset)
	{
		this.target = target;
		if(setOffset)
			targetOffsetPosition = this.target.position - this.transform.parent.position;
	}
	
	public void SetZoom (float zoom)
	{
		
	}
	
	public void OnBeginDrag(PointerEventData eventData)
	{
		isDragging = true;
		Debug.Log("moo");
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		isDragging = false;
	}
	
	public void OnScroll(PointerEventData eventData)
	{
		scrollDelta += eventData.scrollDelta.x;
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		// startDrag is the ground point under the cursor when the right button is pressed.
		if(Input.GetMouseButtonDown(1) && catchMouse)
		{
			isDragging = true;
			startDrag = GetInputMapPoint();
		}
		
		if(Input.GetMouseButtonUp(1))
			isDragging = false;
		
		if(Input.GetAxis("Mouse ScrollWheel") != 0)
			scrollDelta += Input.GetAxis ("Mouse ScrollWheel");

		// Follow target
		if(target != null && followTarget)
		{
			SetFocus(target.position - targetOffsetPosition);
			// In follow mode, scrolling zooms straight along the view direction only when
			// centerTarget is set. Otherwise the free-control block below handles it.
			if(scrollDelta != 0 && centerTarget)
			{
				SetFocusDistance(currentFocusDistance - zoomVelocity * scrollDelta);
				scrollDelta = 0;
			}
		}
		
		// Controls
		if(target == null || !centerTarget)
		{
			if(isDragging)
			{
				// The camera moves with the pivot, so taking the difference again each frame keeps
				// the grabbed ground point under the cursor.
				SetFocus(currentFocus + startDrag - GetInputMapPoint());
			}
	
			if (scrollDelta != 0) 
			{
				Ray ray0 = this.camera.ScreenPointToRay (Input.mousePosition);
				
				// Distance along the cursor ray to the plane y = 0. For example, an origin height
				// of 290 and a ray y of -0.966 gives about 300.
				float groundDistance = ray0.origin.y / -ray0.direction.y;
				float zoomStep = zoomVelocity * scrollDelta;
				// The remaining distance is groundDistance minus the step, so the clamp keeps it
				// between zoomMin and zoomMax. For example, groundDistance 300 and zoomMin 200 cap
				// the step at 100.
				float clampedStep = Mathf.Clamp(zoomStep, groundDistance - zoomMax, groundDistance - zoomMin);
				
				Vector3 offset = ray0.GetPoint( clampedStep);
	
				Vector3 moveBack = (offset - this.transform.position);
				// Only the height change, plus a z change scaled by the camera's local z/y ratio,
				// moves the camera along its line to the pivot. The remainder shifts the focus,
				// which makes the zoom head toward the cursor.
				Vector3 reducedMoveBack = new Vector3 (0, moveBack.y, moveBack.y * (this.transform.localPosition.z / this.transform.localPosition.y));
				
				this.transform.position += reducedMoveBack ;
				SetFocus (currentFocus + (moveBack - reducedMoveBack));
				// The distance is measured again from the actual positions after both moves.
				currentFocusDistance = (this.transform.position - this.transform.parent.position).magnitude;
				
				if (target != null)
				{
						// Shifts the offset by the same amount, so following afterwards keeps the
						// shifted focus.
						targetOffsetPosition -= (moveBack - reducedMoveBack);
				}
				
				scrollDelta = 0;
			}
		}
	}
	
	public Vector3 GetInputMapPoint()
	{
		Ray ray0 = this.camera.ScreenPointToRay (Input.mousePosition);
		
		// Projects the cursor onto the ground plane at world y = 0.
		float groundDistance = ray0.origin.y / -ray0.direction.y;
		
		return ray0.GetPoint(groundDistance);
	}
	
	public void SetFocus (Vector3 focus)
	{
		currentFocus = focus;	
		this.transform.parent.position = focus;
	}
	
	public void SetFocusDistance (float distance)
	{
		// Out-of-range distances are clamped. For example, 150 becomes 200 with the default
		// zoomMin.
		currentFocusDistance = Mathf.Clamp( distance, zoomMin, zoomMax);
		Vector3 dir = this.transform.TransformDirection( Vector3.forward);
		this.transform.localPosition = dir * -currentFocusDistance;
	}
}
