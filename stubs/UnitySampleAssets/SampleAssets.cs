// Small working replacements for the Unity sample-asset scripts the game uses (not the sample assets themselves).
using System.Collections.Generic;
using UnityEngine;

namespace UnitySampleAssets.CrossPlatformInput
{
    // Virtual axes and buttons that the host sets
    public static class CrossPlatformInputManager
    {
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        public static float GetAxis(string name)
        {
            float value;
            return axes.TryGetValue(name, out value) ? value : 0f;
        }

        public static bool GetButton(string name)
        {
            return GetAxis(name) != 0f;
        }
    }
}

namespace UnitySampleAssets.Vehicles.Ball
{
    // Pushes its Rigidbody along the move, and upward on jump while on the ground
    public class Ball : MonoBehaviour
    {
        public float movePower = 5f;
        public float jumpPower = 5f;

        public void Move(Vector3 moveDirection, bool jump)
        {
            Rigidbody body = GetComponent<Rigidbody>();
            body.AddForce(moveDirection * movePower);
            RaycastHit hit;
            if (jump && Physics.Raycast(new Ray(transform.position, Vector3.down), out hit) && hit.distance <= transform.localScale.y / 2 + 0.1f)
            {
                body.AddForce(Vector3.up * jumpPower, ForceMode.Impulse);
            }
        }
    }
}

namespace UnitySampleAssets.ImageEffects
{
    // Camera image effects are rendering: plain behaviours, only enabled is used
    public class Bloom : MonoBehaviour
    {
    }

    public class ContrastStretchEffect : MonoBehaviour
    {
    }

    public class DepthOfField34 : MonoBehaviour
    {
    }
}
