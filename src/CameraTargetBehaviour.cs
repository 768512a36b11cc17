using UnityEngine;

/// <summary>
/// The object the virtual camera follows. It keeps itself at Offset from the target it tracks.
/// </summary>
public class CameraTargetBehaviour : MonoBehaviour
{
    [SerializeField] private Transform target;
    [SerializeField] private Vector3 offset;

    public Vector3 Offset { get => offset; set => offset = value; }

    private void LateUpdate()
    {
        if (target != null)
            transform.position = target.position + offset;
    }
}
