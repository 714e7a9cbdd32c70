/*
 * Breaks this obstacle through Click, which recycles it at once, when the hero is operating on it,
 * acceleration exceeds 15 and the ice axe's pitch lies between 30 and 90 degrees.
 */
using UnityEngine;

public class Hamper3 : Hamper
{
    private void Update()
    {
        if (!Hero.operation)
        {
            return;
        }

        if (MoveListener.currentProp != gameObject)
        {
            return;
        }

        if (Joy.leftController.GetAccelerometer().magnitude > 15)
        {
            if (Joy.joy.IceAxe.localEulerAngles.x > 30 && Joy.joy.IceAxe.localEulerAngles.x < 90)
            {
                Click();
            }
        }
    }
}
