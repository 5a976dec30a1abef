/*
 * Places a world-space cursor sprite every frame relative to an auxiliary camera. It is either
 * moved by mouse axes inside that camera's viewport or held straight ahead while isCentered is
 * set, a flag that other code switches. Update restarts the PositionCursor coroutine, which finds
 * a base position and then moves it to the UI distance given through SetDistanceToUIObj or to a
 * physics raycast hit. The cursor is scaled by hit distance over maxDistance and turned to face
 * the camera. Pushing past a side edge of the viewport turns vrPlayerObj.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Rendering;
using YTVR;
using UnityStandardAssets.CrossPlatformInput;

public class YouTubeCursor : MonoBehaviour
{

	/// <summary>
	/// Set only in Awake; the getter does no lookup, so it is null before this object wakes.
	/// </summary>
	private static YouTubeCursor _singleton;

	public float xSensitivity = 1.2f;
	public float ySensitivity = 1.2f;

	public bool alwaysVisible = false;
	private SpriteRenderer worldCursorRenderer;
	public GameObject anchor;
	public GameObject cursorCenter;
	/// <summary>
	/// Default distance of the cursor when nothing is hit, and the divisor of every scale
	/// multiplier.
	/// </summary>
	public float maxDistance;
	public float standardScale = 1.0f;
	public LayerMask layerMask;
	public bool isCentered;

	public GameObject vrPlayerObj;
	private static float originalVrPlayerRotationSpeed;
	public float rotationSpeed;
	public Camera auxillaryCamera;

	public GameObject hitObject;
	private GameObject currentUIObject;
	/// <summary>
	/// Zero means no UI object is under the cursor; otherwise it is the distance reported by
	/// SetDistanceToUIObj.
	/// </summary>
	private float uiObjectDistance;

	public static YouTubeCursor singleton {

		get {
			return _singleton;
		}
	}

	private void Awake ()
	{
		_singleton = this;
	}
    /// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		anchor = this.auxillaryCamera.gameObject;

        worldCursorRenderer = GetComponent<SpriteRenderer> ();
		// Starts the cursor maxDistance straight ahead in the camera's local space.
		Vector3 newPos = new Vector3 (0, 0, singleton.maxDistance);	
		transform.position = auxillaryCamera.transform.TransformPoint (newPos);
	}

	void Update () {

		// Stopping first keeps a single PositionCursor running; its work all happens before its
		// only yield.
		StopCoroutine ("PositionCursor");
		StartCoroutine ("PositionCursor");
	}

	IEnumerator PositionCursor() {

		// Stays zero unless the cursor is pushed past a horizontal viewport edge.
		float xRotation = 0f;

		//	Cache the position and move it around
		Vector3 viewPos = auxillaryCamera.WorldToViewportPoint(transform.position);

		Vector3 newPosition = Vector3.zero;

		float xMovement;
		float yMovement;

		if (!isCentered) {

            xMovement = CrossPlatformInputManager.GetAxis("Mouse X") * xSensitivity;
            yMovement = Input.GetAxis("Mouse Y") * ySensitivity;

			// At the left edge, further left motion is dropped, the position is clamped, and the
			// player is turned left by rotationSpeed.
			if (viewPos.x < 0 && xMovement < 0) {
				xMovement = 0;
				viewPos.x = 0;
				xRotation = -rotationSpeed;
			}

			if (viewPos.x > 1 && xMovement > 0) {
				xMovement = 0;
				viewPos.x = 1;

					xRotation = rotationSpeed;
			}

			if (viewPos.y < 0 && yMovement < 0) {
				yMovement = 0;
				viewPos.y = 0;
			}

			// Upward motion past the top is dropped here; the clamp below pulls y back to 1.
			if (viewPos.y > 1 && yMovement > 0) {
				yMovement = 0;
			}

			if (viewPos.x < 0) {
				viewPos.x = 0;
			}

			if (viewPos.x > 1) {
				viewPos.x = 1;
			}

			if (viewPos.y < 0) {
				viewPos.y = 0;
			}

			if (viewPos.y > 1) {
				viewPos.y = 1;
			}



			//	Move the player GO when we restrict the local movement
			if (xRotation != 0 ) {

				Vector3 newRotationAngles = vrPlayerObj.transform.rotation.eulerAngles;
				newRotationAngles.y += xRotation;


				Quaternion newRotation = Quaternion.Euler (newRotationAngles);
				// Lerp by deltaTime × 2 covers only part of the turn each frame, so the player
				// eases round while the edge is held.
				vrPlayerObj.transform.rotation = Quaternion.Lerp(vrPlayerObj.transform.rotation, newRotation, Time.deltaTime * 2);
			}

			Vector3 viewPosWorldPoint = auxillaryCamera.ViewportToWorldPoint (viewPos);

			Vector3 currentLocalPosition = auxillaryCamera.transform.InverseTransformPoint(viewPosWorldPoint);

			// Mouse motion is added in camera-local units and the depth is kept.
			newPosition = new Vector3 (currentLocalPosition.x + xMovement, currentLocalPosition.y + yMovement, currentLocalPosition.z);

			transform.position = auxillaryCamera.transform.TransformPoint (newPosition);
		} else {
			yMovement = 0;
			xMovement = 0;
			CenterYouTubeCursor ();


			Vector3 forwardVector = auxillaryCamera.transform.forward;
			Vector3 rayOrigin = auxillaryCamera.transform.position;
			Ray forwardRay = new Ray (rayOrigin, forwardVector);

			newPosition = forwardRay.GetPoint (maxDistance);
			transform.position = newPosition;
		}

		Ray cursorRay = YouTubeCursorRay ();

		float newCursorScaleMultiplier = 1.0f;

		bool hitGraphicsObject = false;
		//	Modify the scale from there

		if (!alwaysVisible) {

			worldCursorRenderer.enabled = false;
		}

		// A reported UI distance takes priority and skips the physics raycast below.
		if (uiObjectDistance == 0) {

			Ray rayToCursor = YouTubeCursorRay ();

			newPosition = rayToCursor.GetPoint (maxDistance);
		} else {

			hitGraphicsObject = true;

			Ray rayToCursor = YouTubeCursorRay ();

			newPosition = rayToCursor.GetPoint (uiObjectDistance);

			// The scale falls with distance, e.g. 2.5 of a maxDistance of 5 gives 0.5.
			newCursorScaleMultiplier = (uiObjectDistance / maxDistance);
		}

		if (!hitGraphicsObject) {
			hitObject = null;
			
			//	Shoot out ray and see if we hit something
			RaycastHit cursorRayHit;
			if (Physics.Raycast (cursorRay, out cursorRayHit, maxDistance, layerMask)) {
				if (cursorRayHit.collider) {

					//	Show the icon when we hit
					if (!alwaysVisible) {
						worldCursorRenderer.enabled = true;
					}

					//	Set the position to the ray hit
					newPosition = cursorRayHit.point;

					//	Track scale
					newCursorScaleMultiplier = (cursorRayHit.distance / maxDistance);

					// Hit at distance 2 with maxDistance 5 gives a scale of 0.4 × standardScale.
					hitObject = cursorRayHit.collider.gameObject;
				} else {
		
					Ray rayToCursor = YouTubeCursorRay ();
					newPosition = rayToCursor.GetPoint (maxDistance);
				}
			}
		}
			
		transform.position = newPosition;

		//	LOOK AT CAMERA
		Vector3 newScale = new Vector3 (standardScale, standardScale, standardScale);
		newScale *= newCursorScaleMultiplier;
		transform.localScale = newScale;

		// Keeps the sprite facing the viewer after it is moved and scaled.
		transform.LookAt(auxillaryCamera.transform);

		yield return null;

	}

	//	 <summary>
	//	 Gives us the proper ray whether it's being centered or moved
	//	 </summary>
	//	 <returns>The cursor ray.</returns>
	public Ray YouTubeCursorRay() {

		if (isCentered) {
			
			return new Ray (auxillaryCamera.transform.position, auxillaryCamera.transform.forward);
		}

		// Off-centre, the ray runs from the camera through cursorCenter.
		return new Ray (auxillaryCamera.transform.position, cursorCenter.transform.position - auxillaryCamera.transform.position);
	}

	/// <summary>
	/// Centers the YouTube cursor.
	/// </summary>
	public void CenterYouTubeCursor() {
		Vector3 forwardVector = auxillaryCamera.transform.forward;
		Vector3 rayOrigin = auxillaryCamera.transform.position;
		Ray forwardRay = new Ray (rayOrigin, forwardVector);

		transform.position = forwardRay.GetPoint (maxDistance);
	}

	public void SetDistanceToUIObj(UnityEngine.EventSystems.RaycastResult rayHit) {

		// Always taken first, so hitting the same object again still refreshes the distance; a
		// null object resets it to 0.
		uiObjectDistance = rayHit.distance;

		if (rayHit.gameObject == null) {
			currentUIObject = null;
			uiObjectDistance = 0;
		} else if (currentUIObject != rayHit.gameObject) {

			currentUIObject = rayHit.gameObject;
			uiObjectDistance = rayHit.distance;
		}
	}

	public void OnEnable() {

		// Puts the cursor straight ahead each time it is enabled.
		CenterYouTubeCursor ();
	}

	public void OnDisable() {


	}
}
