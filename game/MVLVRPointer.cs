/*
 * Dwell-to-click gaze pointer for the Google VR input module. When the gaze stays on a target that
 * has an EventTrigger, a radial image fills over WaitTime; at full it fires the trigger's click
 * and rearms. Entering a Prop starts its absorb motion and shows a full ring, except in TEACH
 * state. Exit clears the timers and restores the click icon. The fields isSetTarget, isWait,
 * HoverTime and eventTrigger carry state between Enter, Hover and Exit calls.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MVLVRPointer : GvrBasePointer
{
    /// <summary>
    /// gaze input thresholds.
    /// </summary>
    public float WaitTime=10;
    public float SetTargetTime=1;//设置目标所需要的时间

    private float EnterTime;
    private float HoverTime;
    private bool isSetTarget;//标记触发悬停延时
    private EventTrigger eventTrigger;
    private bool isWait;
    private Image waitSpirte;
    private GameObject Click;
    private GameObject CurrentTargets;
    private void Awake()
    {
        // Needs child objects named "wait" and "click"; if one is missing, Find returns null and
        // Awake throws.
        waitSpirte = transform.Find("wait").GetComponent<Image>();
        Click = transform.Find("click").gameObject;
    }
    protected override void Start()
    {
        base.Start();
    }

    public override void OnInputModuleEnabled()
    {
    }

    public override void OnInputModuleDisabled()
    {
    }



    public override void OnPointerEnter(GameObject targetObject, Vector3 intersectionPosition,
        Ray intersectionRay, bool isInteractive)
    {
        // EnterTime is set before the TEACH return, so dwell timing still starts during the
        // tutorial; only the prop absorb is skipped.
        EnterTime = Time.time;
   
        if (GameManager.gameStante == GameStante.TEACH)
        {
            return;
        }
        Prop prop = targetObject.GetComponent<Prop>();
        if (prop!=null)
        {
            prop.isAbsorb = true;
            // A full ring is shown at once on a prop; hover then restarts the fill from zero once
            // the target arms.
            waitSpirte.fillAmount = 1;
            waitSpirte.gameObject.SetActive(true);
            Click.SetActive(false);
        }
        print("222s");
    }

    public override void OnPointerHover(GameObject targetObject, Vector3 intersectionPosition,
        Ray intersectionRay, bool isInteractive)
    {
        // With SetTargetTime 1 and WaitTime 10, the click lands about 11 s after entering, and
        // again every 10 s while the gaze stays. A target without an EventTrigger never arms.
        if (Time.time - EnterTime  > SetTargetTime && !isSetTarget)
        {
            eventTrigger = targetObject.GetComponent<EventTrigger>();
            if (eventTrigger == null)
            {
                return;
            }
            isSetTarget = true;
            // HoverTime marks the start of the fill, not the moment of entering.
            HoverTime = Time.time;
        }
        

        if (isSetTarget && !isWait)
        {
            Click.SetActive(false);
            waitSpirte.gameObject.SetActive(true);
            isWait=true;
        }

        if (isWait)
        {
            // Example: WaitTime 10 and 4 s after arming gives 0.4. Image clamps fillAmount to the
            // 0..1 range, so the check below passes once WaitTime has elapsed.
            waitSpirte.fillAmount = (Time.time-HoverTime)/WaitTime;
            if (waitSpirte.fillAmount>=1)
            {
                waitSpirte.gameObject.SetActive(false);
                Click.SetActive(true);
                isWait = false;
                isSetTarget = false;
                // The click is raised with null event data, so any handler that reads its event
                // argument receives null.
                eventTrigger.OnPointerClick(null);
                CurrentTargets = targetObject;
                Debug.Log("执行了");
            }
        }
   

    }

    public override void OnPointerExit(GameObject targetObject)
    {
        isSetTarget = false;
        isWait = false;
        waitSpirte.gameObject.SetActive(false);
        Click.SetActive(true);
        eventTrigger = null;
    }

    public override void OnPointerClickDown()
    {
    }

    public override void OnPointerClickUp()
    {
    }

  

    public override float GetMaxPointerDistance()
    {
        return 10f;
    }

    public override void GetPointerRadius(out float innerRadius, out float outerRadius)
    {
        // At the fixed distance of 2 units, the outer angle of 1.5 degrees gives an outer radius
        // of about 0.052 and the inner radius is 0.
        float kInnerAngleRadians = 0.0f * Mathf.Deg2Rad;
        float kOuterAngleRadians = 1.5f * Mathf.Deg2Rad;

        innerRadius = 2f * Mathf.Tan(kInnerAngleRadians);
        outerRadius = 2f * Mathf.Tan(kOuterAngleRadians);
    }
}
