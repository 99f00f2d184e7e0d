using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On-screen pad. A touch or drag gives its offset from the pad's centre, in pad radii and at most
/// 1 long, as Horizontal and Vertical; letting go sets both back to 0.
/// </summary>
public class Virtual_Ped : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public float radius;
    private Vector2 inputVector;

    public void OnPointerDown(PointerEventData ped)
    {
        OnDrag(ped);
    }

    public void OnDrag(PointerEventData ped)
    {
        Vector2 centre = transform.position;
        inputVector = (ped.position - centre) / radius;
        if (inputVector.magnitude > 1f)
        {
            inputVector = inputVector.normalized;
        }
    }

    public void OnPointerUp(PointerEventData ped)
    {
        inputVector = Vector2.zero;
    }

    public float Horizontal()
    {
        return inputVector.x;
    }

    public float Vertical()
    {
        return inputVector.y;
    }
}
