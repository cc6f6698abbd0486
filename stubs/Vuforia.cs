// Stand-in for the Vuforia AR SDK: the device camera takes a focus mode and does nothing with it;
// the AR camera behaviour is a component the scripts switch off.
using UnityEngine;

namespace Vuforia
{
    public class CameraDevice
    {
        public enum FocusMode
        {
            FOCUS_MODE_CONTINUOUSAUTO
        }

        public static CameraDevice Instance { get; } = new CameraDevice();

        public bool SetFocusMode(FocusMode mode)
        {
            return true;
        }
    }

    public class VuforiaBehaviour : MonoBehaviour
    {
    }
}
