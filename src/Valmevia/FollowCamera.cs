/*
 * Camera component that tracks a target transform in LateUpdate, after other scripts have moved
 * it, keeping the camera inside a fixed rectangle and at its own z. The first enabled instance
 * registers itself in InFollowCamera, and any later instance disables itself. SetFollow chooses
 * the target; without a target the camera does not move.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace Valmevia
{
    public class FollowCamera : MonoBehaviour
    {


        Vector3 left = new Vector3(-6.54f, 3.8f);
        Vector3 right = new Vector3(8f, 4.43f);
        Vector3 leftBottom = new Vector3(-5.92f, -3.73f);
        Vector3 rightBottom = new Vector3(8f, -4.43f);
        Transform followTag;
        public static FollowCamera InFollowCamera = null;

        Camera camera;
        public Camera Camera { get { return camera ?? (camera = GetComponent<Camera>()); } }
        public void SetFollow(Transform tag)
        {
            followTag = tag;
        }

        void Awake()
        {
            if (InFollowCamera != null)
            {
                enabled = false;
            }
            else
            {
                InFollowCamera = this;
            }
        }
        float posx = 0f;
        float posy = 0f;
        /// <summary>
        /// Clamps x to -6.54..8 and y to -4.43..4.43, using the stored corner vectors.
        /// </summary>
        private void LateUpdate()
        {

            if (followTag != null)
            {
                posx = followTag.position.x;
                posy = followTag.position.y;
                if (posx <= left.x)
                {
                    posx = left.x;
                }
                else if (posx >= right.x)
                {
                    posx = right.x;
                }

                if (posy >= right.y)
                {
                    posy = right.y;
                }
                else if (posy <= rightBottom.y)
                {
                    posy = rightBottom.y;
                }
                transform.position = new Vector3(posx, posy, transform.position.z);
            }
        }
    }
}
