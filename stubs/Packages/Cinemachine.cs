// Stand-in for the Cinemachine package: a virtual camera's lens and its framing transposer.
using UnityEngine;

namespace Cinemachine
{
    public struct LensSettings
    {
        public float FieldOfView;
    }

    public class CinemachineComponentBase : MonoBehaviour
    {
    }

    /// <summary>Keeps the camera at m_CameraDistance from what it follows.</summary>
    public class CinemachineFramingTransposer : CinemachineComponentBase
    {
        public float m_CameraDistance = 10f;
    }

    /// <summary>A virtual camera; its pipeline components sit on the same object.</summary>
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public LensSettings m_Lens = new LensSettings { FieldOfView = 60f };

        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => GetComponent<T>();
    }
}
