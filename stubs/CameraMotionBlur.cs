// Stand-in for the standard-assets camera image effect CameraMotionBlur: it draws nothing; the
// scripts switch it on and off and set its strength.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class CameraMotionBlur : MonoBehaviour
    {
        public float velocityScale = 0.375f;
    }
}
