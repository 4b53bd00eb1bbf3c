// Stand-in for Cinemachine, so that the scripts under src/ can run outside Unity. It is no part of the game:
// the dolly only holds its position on the path; the host moves the camera.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineComponentBase : MonoBehaviour { }

    public class CinemachineTrackedDolly : CinemachineComponentBase
    {
        public float m_PathPosition;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => GetComponent<T>();
    }

    public class CinemachinePathBase : MonoBehaviour
    {
        public float PathLength; // set by the scene
    }
}
