/*
 * Extends Effects with an optional alpha animation on a UI Graphic, which is found on the same
 * object when none is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEffects : Effects
{
    public bool isAlpha;
    public Vector2 alphaRange = Vector2.one;
    public AnimationCurve alphaCurve;

    Color rawalpha;
    public Graphic Component;

    public override void Awake()
    {
        base.Awake();
        if (Component == null)
        {
            Component = GetComponent<Graphic>();
            if (Component == null)
            {
                isAlpha = false;
                Debug.LogWarning("请添加有Color属性的属性");
            }
        }
        if (Component != null)
        {
            rawalpha = Component.color;
        }
    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();
        if (isAlpha)
        {
            // Alpha is alphaRange.x plus the span times the curve at the current time, e.g. range
            // (0.2, 1) with curve value 0.5 gives 0.6, and RGB is kept.
            Component.color = new Color(Component.color.r, Component.color.g, Component.color.b, alphaRange.x) +
                new Color(0, 0, 0, (alphaRange.y - alphaRange.x) * alphaCurve.Evaluate(Time.time));
        }
    }
}
