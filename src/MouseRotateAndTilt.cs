using UnityEngine;

/// <summary>
/// A mouse drag turns the object about the vertical axis and tilts it about the horizontal one.
/// </summary>
public class MouseRotateAndTilt : MonoBehaviour
{
    [SerializeField]
    protected float m_DegreesPerPixel = 0.5f;

    protected Quaternion m_OrigRot;
    protected Vector3 m_LastMousePos;

    void Awake()
    {
        m_OrigRot = transform.localRotation;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            m_LastMousePos = Input.mousePosition;
        }
        else if (Input.GetMouseButton(0))
        {
            Vector3 delta = Input.mousePosition - m_LastMousePos;
            m_LastMousePos = Input.mousePosition;
            // Rotation is about the parent's vertical axis, tilt about the object's own horizontal one.
            transform.localRotation = Quaternion.AngleAxis(-delta.x * m_DegreesPerPixel, Vector3.up)
                * transform.localRotation
                * Quaternion.AngleAxis(delta.y * m_DegreesPerPixel, Vector3.right);
        }
    }

    /// <summary>
    /// Puts back the rotation the object started with.
    /// </summary>
    public void Reset()
    {
        transform.localRotation = m_OrigRot;
    }
}
