// Stand-in for the Google VR gaze SDK: the pointer base that MVLVRPointer overrides, and an input
// module that points it at the object the host gazes at.
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class GvrBasePointer : MonoBehaviour
{
    protected virtual void Start() { GvrPointerInputModule.pointer = this; }
    public abstract void OnInputModuleEnabled();
    public abstract void OnInputModuleDisabled();
    public abstract void OnPointerEnter(GameObject targetObject, Vector3 intersectionPosition, Ray intersectionRay, bool isInteractive);
    public abstract void OnPointerHover(GameObject targetObject, Vector3 intersectionPosition, Ray intersectionRay, bool isInteractive);
    public abstract void OnPointerExit(GameObject targetObject);
    public abstract void OnPointerClickDown();
    public abstract void OnPointerClickUp();
    public abstract float GetMaxPointerDistance();
    public abstract void GetPointerRadius(out float innerRadius, out float outerRadius);
}

public class GvrPointerInputModule : MonoBehaviour
{
    public static GvrBasePointer pointer;
    /// <summary>What the host gazes at, or null.</summary>
    public GameObject target;
    GameObject current;

    void Update()
    {
        if (pointer == null) return;
        // The gaze ray meets only what is showing.
        GameObject hit = target != null && target.activeInHierarchy ? target : null;
        if (current != hit)
        {
            if (current != null) pointer.OnPointerExit(current);
            current = hit;
            if (current != null) pointer.OnPointerEnter(current, current.transform.position, RayTo(current), Interactive(current));
        }
        else if (current != null)
        {
            pointer.OnPointerHover(current, current.transform.position, RayTo(current), Interactive(current));
        }
    }

    static Ray RayTo(GameObject go)
    {
        Vector3 eye = Camera.main.transform.position;
        return new Ray(eye, go.transform.position - eye);
    }

    static bool Interactive(GameObject go) { return go.GetComponent<EventTrigger>() != null; }
}
