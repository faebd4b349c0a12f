// Stand-in for Unity's Standard Assets: the FirstPersonController walks the player from the
// "Horizontal" / "Vertical" axes unless held, and CrossPlatformInputManager hands on to Input.
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class FirstPersonController : MonoBehaviour
    {
        const float WalkSpeed = 5f;
        public bool cantMove, holdCameraPosition;

        public void SetRotation(Quaternion rotation) => transform.rotation = rotation;
        public void CantMove(bool value) => cantMove = value;
        public void HoldCameraPosition(bool value) => holdCameraPosition = value;

        void Update()
        {
            if (!cantMove)
                transform.position += transform.rotation * new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")) * (WalkSpeed * Time.deltaTime);
        }
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) => Input.GetAxis(name);
    }
}
