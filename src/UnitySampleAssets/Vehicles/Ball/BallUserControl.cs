using UnityEngine;

namespace UnitySampleAssets.Vehicles.Ball
{
    /// <summary>
    /// Guarantees the GetComponent&lt;Ball&gt; in Awake finds a component.
    /// </summary>
    [RequireComponent(typeof (Ball))]
    public class BallUserControl : MonoBehaviour
    {
        private Ball ball;                          // Reference to the ball controller.
        private Vector3 move;                       // the world-relative desired move direction, calculated from the camForward and user input.
        private Transform cam;                      // A reference to the main camera in the scenes transform
        private Vector3 camForward;                 // The current forward direction of the camera
        private bool jump;                          // whether the jump button is currently pressed

        private void Awake()
        {
            // Set up the reference.
            ball = GetComponent<Ball>();

            // get the transform of the main camera
            if (Camera.main != null)
            {
                // Cached once here, so a camera tagged later is not picked up.
                cam = Camera.main.transform;
            }
            else
            {
                Debug.LogWarning("Warning: no main camera found. Ball needs a Camera tagged \"MainCamera\", for camera-relative controls.");
                // we use self-relative controls in this case, which probably isn't what the user wants, but hey, we warned them!
            }
        }


        private void Update()
        {
            // read inputs
            float h = UnitySampleAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal");
            float v = UnitySampleAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical");
            jump = UnitySampleAssets.CrossPlatformInput.CrossPlatformInputManager.GetButton("Jump");

            // calculate move direction to pass to character
            if (cam != null)
            {
                // calculate camera relative direction to move:
                camForward = Vector3.Scale(cam.forward, new Vector3(1, 0, 1)).normalized;
                // Normalizing stops diagonals being faster, but also makes any non-zero analog
                // input full length. Zero input stays zero.
                move = (v*camForward + h*cam.right).normalized;
            }
            else
            {
                // we use world-relative directions in the case of no main camera
                move = (v * Vector3.forward + h * Vector3.right).normalized;
            }
        }


        private void FixedUpdate()
        {
            // pass all parameters to the character control script
            ball.Move(move, jump);
            // Update reads the button again every frame. Clearing it here means two physics steps
            // between frames pass the jump only once.
            jump = false;
        }
    }
}
