/*
 * Lifts this obstacle to local y 3, after which UPAutoMove recycles it. This happens when the hero
 * is operating on it, the controller's acceleration exceeds 15 and the ice axe's pitch lies
 * between 270 and 330 degrees.
 */
using UnityEngine;

public class Hamper2 : Hamper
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

        //向上摆动了90度
        if (Joy.leftController.GetAccelerometer().magnitude > 15)
        {
            if (Joy.joy.IceAxe.localEulerAngles.x < 330 && Joy.joy.IceAxe.localEulerAngles.x > 270)
            {
                print("@@@@@@@");
                StartCoroutine(UPAutoMove(3));
            }
        }
    }
}
