/*
 * Gaze pointer that registers itself with the gaze input module while enabled. It moves a reticle
 * to where the gaze hits, or to a fixed distance in front of the camera when nothing is hit. The
 * reticle scales with distance so its apparent size stays roughly constant. Its image fill shows
 * the focus progress the input module reports.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomReticle : MonoBehaviour, IGvrGazePointer
{

    Material materialComp;
    GameObject targetObj;
    GameObject previouslySelectedObj;

    [SerializeField] Image reticleImage;

    [SerializeField] Transform m_ReticleTransform;
    [SerializeField] Transform m_Camera;
    [SerializeField] Vector3 m_OriginalScale;
    [SerializeField] float m_DefaultDistance;

    private float timer = 0;

    void Awake()
    {
        SetPosition();
    }

    void OnEnable()
    {
        GazeInputModule.gazePointer = this;
    }

    void OnDisable()
    {
        // Clears the registration only if no other pointer has replaced this one in the meantime.
        if (ReferenceEquals(GazeInputModule.gazePointer, this))
        {
            GazeInputModule.gazePointer = null;
        }
    }

    public void OnGazeEnabled()
    {
    }

    public void OnGazeDisabled()
    {
    }

    public void FocusTime(float normalized0To1)
    {
        if (reticleImage != null)
        {
            // Fill from 0 to 1 shows gaze dwell progress, and gaze exit resets it to 0.
            reticleImage.fillAmount = normalized0To1;
        }
    }

    public void OnGazeStart(GameObject targetObject, Vector3 intersectionPosition)
    {
        if (targetObject != null)
        {
            SetPosition(intersectionPosition);
        }
        else
        {
            SetPosition();
        }
    }

    public void OnGazeStay(GameObject targetObject, Vector3 intersectionPosition)
    {
        if (targetObject != null)
        {
            SetPosition(intersectionPosition);
        }
        else
        {
            SetPosition();
        }
    }

    public void OnGazeExit(GameObject targetObject)
    {
        FocusTime(0);
        SetPosition();
    }

    public void OnGazeTriggerStart(Camera camera)
    {
    }

    public void OnGazeTriggerEnd(Camera camera)
    {
    }

    public void SetPosition()
    {
        m_ReticleTransform.position = (m_Camera.position + (m_Camera.forward * m_DefaultDistance));
        // Scale grows with distance. With a default distance of 2, the reticle is twice its
        // original scale.
        m_ReticleTransform.localScale = m_OriginalScale * m_DefaultDistance;
        Debug.DrawRay(m_Camera.position, m_Camera.forward);
    }

    public void SetPosition(Vector3 hitPoint)
    {

        // Hits more than 200 units from this object fall back to the default distance.
        if(Vector3.Distance(transform.position, hitPoint) > 200)
        {
            SetPosition();
            return;
        }
        // Depth along the parent's local z is the scale factor, so a hit 3 units ahead makes the
        // reticle three times its original scale.
        var localPosition = transform.parent.InverseTransformPoint(hitPoint);

        m_ReticleTransform.position = hitPoint;
        m_ReticleTransform.localScale = m_OriginalScale * localPosition.z;

        Debug.DrawRay(m_Camera.position, m_Camera.forward, Color.black);
    }
}
