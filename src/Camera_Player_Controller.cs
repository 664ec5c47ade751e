using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Camera player controller.
/// </summary>
[AddComponentMenu("Camera-Control/Camera Player Controller")]
public class Camera_Player_Controller : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance shares it. When false, LateUpdate skips the ground check and all
    /// touch input. FixedUpdate still eases the camera toward the last targets.
    /// </summary>
    public static bool             allowedToMoveCamera = true; // Used to disable the camera movement
    public        GestureController gestureController; // Ref to gesture controller
    /// <summary>
    /// Local offset of the camera child from the parent. Start copies it into both the current and
    /// the target child position, so its y is also the starting zoom height. That height is only
    /// clamped to minZoomYPos..maxZoomYPos after the first pinch.
    /// </summary>
    public        Vector3 cameraTripodOffset = new Vector3( 0f, 3.0f, -5.0f );
    public        float   dragTreshholdMouseInput = 5f;
    public        float   rotateTreholdMouseInput = 5f;
    public        float   zoomTresholdMouseInput = 5f;
    public        float   maxZoomYPos = 10f;
    public        float   minZoomYPos = 3f;
    public        float   movementSmoothness = 7f;
    public        float   rotationSmoothness = 7f;
    public        float   dragSpeed                    = 5f;
    public        float   rotateSpeed                  = .1f;
    public        float   zoomSpeed                    = 5f;
    public        float   zoomSmoothness               = 5f;
    public 	      bool    invertDragging;
    public        Vector3 startPositionRaycastGroundCheck = new Vector3(0f, 30f, 0f); // Distance from ground
    public        EventSystem sceneEventSystem; // event system used for raycast
	
	
    private Transform cameraTran; // Transform of the camera
    private Transform parentTran; // Transform of the cameraHolder holding the camera
    private Vector3   targetPositionParent; // Where to move the cam parent
    private Vector3   localTargetPositionChild; // Where to zoom the cam child
    private Quaternion targetRotationParent; // Parent rotation
    private Vector3 previousMouseInput = Vector3.zero; // Last Mouse position
    private bool useMouseInput; // For PC
    private bool allowedToPanCamera = true; // Used when pointer hits UI or object
    RaycastHit hit; // Used to detect ground
    private Vector3 lastHitpos = Vector3.zero; // Used to store cam position

    // Set slider value
    public void SetDragValue(float value)
    {
        dragSpeed = value;
    }

    private void Start()
    {
        // The camera must be the first child of this object.
        cameraTran = transform.GetChild(0); // get transform of the camera
        parentTran = transform; // Get transform of the parent

        // Enable mouse input in editor
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            useMouseInput = true;
        }
		

        targetPositionParent = parentTran.position; // Set parent position as target position
        targetRotationParent = parentTran.rotation; // Set rotation parent as target rotation
        localTargetPositionChild = cameraTripodOffset; // Set local target position to cam for zooming purposes
        cameraTran.localPosition = cameraTripodOffset; // Set camera to the offset

        // for mobile input calculation
        previousMouseInput = Vector3.zero;
    }

	
    // Update always
    private void LateUpdate()
    {
        // Allowed to move camera
        if (allowedToMoveCamera)
        {
            // Pass informtion about ground position or taking over when losing ground below it
            float groundHeight = 0f; // Default state
        
            // Check is camera pos is moved to invalid position (if not valid distance to the ground is assigned)
            if (!IsGrounded(out groundHeight))
            {
                // Takover code here
                Debug.Log("Automatic takeover");
                // When the centre ray hits nothing, the target goes back to the last position
                // where it did hit. The return skips touch input this frame, so a drag cannot push
                // the target further out.
                targetPositionParent = lastHitpos; // Move cam parent backwards
                return;
            }
		
            // Stored only after a successful ground check. It therefore holds either its initial
            // zero or a position where the ray hit.
            lastHitpos = parentTran.position;

            // do touch controls on mobile
            for (int i = 0; i < Input.touchCount; i++)
            {
                var t = Input.GetTouch(i);

                // Touches over UI are ignored entirely.
                if(sceneEventSystem.IsPointerOverGameObject(t.fingerId))
                    continue;
			
                // One finger pans. Any other count goes to the gesture branch, which runs once and
                // then leaves the loop.
                if (Input.touchCount == 1)
                {
                    if (t.phase == TouchPhase.Began)
                    {
                        // RayCast DragPad, if hits allow camera move
                        if (Physics.Raycast(Camera.main.ScreenPointToRay(t.position), out hit)
                            && hit.transform.gameObject.layer == 12) // Layer 12 == UI_HALFWAY
                        {
                            // A touch that begins on that layer blocks panning until a touch ends.
                            allowedToPanCamera = false;
                        }
                    }

                    if (t.phase == TouchPhase.Ended)
                    {
                        allowedToPanCamera = true;
                        if (TutorialController.IsTutorialBussy && TutorialController.IsInCurrentStep(TutorialController.TutorialProgress.Drag))
                        {
                            TutorialController.GoToNextStep();
                        }
                    }
                    
                    if (t.phase == TouchPhase.Moved)
                    {
                        if(allowedToPanCamera)
                            targetPositionParent += parentTran.TransformDirection(new Vector3(-t.deltaPosition.x, 0f, -t.deltaPosition.y)) * dragSpeed; // Move panel
                    }
                }
                else
                {
				
                    GestureController.Calculate();

                    // Zoom
                    if (Mathf.Abs(GestureController.pinchDistanceDelta) > 0f)
                    {
                        localTargetPositionChild += new Vector3(0f, GestureController.pinchDistanceDelta * zoomSpeed, 0f); // Zoom in
                        // Clamped after adding. For example, y 9 plus 0.5 * 5 gives 11.5, which
                        // clamps to 10.
                        localTargetPositionChild.y = Mathf.Clamp(localTargetPositionChild.y, minZoomYPos, maxZoomYPos); // Limit zooming
                        
                        if (TutorialController.IsTutorialBussy && TutorialController.IsInCurrentStep(TutorialController.TutorialProgress.Zoom))
                        {
                            TutorialController.GoToNextStep();
                        }
                    }

                    // Rotate
                    if (Mathf.Abs(GestureController.turnAngleDelta) > 0f)
                    {
                        // Right-multiplying turns around the parent's own up axis. A 30 degree
                        // turn with rotateSpeed 0.1 rotates by -3 degrees.
                        targetRotationParent *= Quaternion.Euler(0f, -GestureController.turnAngleDelta * rotateSpeed, 0f); // Rotate parent around axis 
                        
                        if (TutorialController.IsTutorialBussy && TutorialController.IsInCurrentStep(TutorialController.TutorialProgress.Rotate))
                        {
                            TutorialController.GoToNextStep();
                        }
                    }
                    break; // One gesture a frame
                }
            }
        }
 
    }

    // Phsyics update
    private void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the easing runs per
        // physics step.
        MoveParentAndChild(); // Call move for parent and child
    }

    // Move cam parent and child
    public void MoveParentAndChild()
    {
        // Update again ground position
        float groundHeight = 0f;

        if (IsGrounded(out groundHeight))
        {
            // Target y is snapped to the hit height every step, so input effectively moves only x
            // and z.
            targetPositionParent.y = groundHeight; // Stick to ground 
            
            // Also rotate any object the player is placing at the moment
            if (ObjectManager.placingObject)
            {
                // Copies the parent's current rotation, not the target rotation.
                ObjectManager.placingObject.transform.rotation = parentTran.rotation;
            }
        }

        // Each step closes a fraction deltaTime * smoothness of the remaining gap. With a 0.02 s
        // step and 7, that is 14 percent, so the target is approached but not exactly reached.
        parentTran.position = Vector3.Lerp(parentTran.position, targetPositionParent, Time.deltaTime * movementSmoothness); // Set parent position
        parentTran.rotation = Quaternion.Lerp(parentTran.rotation, targetRotationParent, Time.deltaTime * rotationSmoothness); // Set parent rotation
        cameraTran.localPosition = Vector3.Lerp(cameraTran.localPosition, localTargetPositionChild, Time.deltaTime * zoomSmoothness); // Set zoom
        // Runs after the position updates so the camera aims at the parent's new pivot.
        cameraTran.LookAt(parentTran); // Constantly have the player in view
    }

    // Move camera with wasd keys
    public void OnDrag(Vector2 direction)
    {
        // Moves along world axes and ignores the parent's rotation, unlike touch panning.
        targetPositionParent.x += direction.x * Time.deltaTime * dragSpeed; // Move camera on x axis
        targetPositionParent.z += direction.y * Time.deltaTime *dragSpeed; // Move camera on z axis

    }
    
    // Check is camera isGrounded + it's current position
    bool IsGrounded(out float distance)
    {
        // Uses Camera.main, not cameraTran. It also overwrites the shared hit field.
        Ray ray = Camera.main.ViewportPointToRay(new Vector2(0.5f, 0.5f)); // Send ray from camera directly in front

        if (Physics.Raycast(ray, out hit))
        {
            // This is the hit point's world height, not a distance, and it becomes the target y.
            distance = hit.point.y; // Return the hit
            return true;
        }
        
        // No hit returns false with 0.
        distance = 0f; // Nothing is below
        return false;
    }
}
