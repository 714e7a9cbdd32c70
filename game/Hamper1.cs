/*
 * Moves this obstacle one lane sideways when the hero is operating on it and the controller's
 * acceleration exceeds 15. The direction is chosen by the ice axe's yaw.
 */
using UnityEngine;

public class Hamper1 : Hamper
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

        //判断 操作杆动态加速度
        if (Joy.leftController.GetAccelerometer().magnitude > 15)
        {
            // localEulerAngles run from 0 to 360. The 270–330 band moves toward negative x and the
            // 30–90 band toward positive x.
            if (Joy.joy.IceAxe.localEulerAngles.y < 330 && Joy.joy.IceAxe.localEulerAngles.y > 270)
            {
                // Detection runs only for column Two, and a neighbour found on the move's side
                // cancels the move.
                if (Column == InTheColumn.Two)
                {
                    Detection();
                }
                if (m_LeftGameObject != null)
                {
                    return;
                }

                // Kept in ator so a collision with a hamper1 can stop this move.
                StartCoroutine(ator=HorizontalAutoMove(transform.localPosition.x - 2.5f));
            }
            if (Joy.joy.IceAxe.localEulerAngles.y > 30 && Joy.joy.IceAxe.localEulerAngles.y < 90)
            {
                if (Column == InTheColumn.Two)
                {
                    Detection();
                }
                if (m_RightGameObject != null)
                {
                    return;
                }

                StartCoroutine(ator=HorizontalAutoMove(transform.localPosition.x + 2.5f));
            }
        }
    }
}
