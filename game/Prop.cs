/*
 * A floating pickup bobs between heights 5 and 6 until isAbsorb is set. It then turns toward the
 * hero each physics step and moves 5 units along that facing. Touching the hero resets and hides
 * it.
 */
using UnityEngine;

public class Prop : MonoBehaviour {
    public bool isAbsorb;
    public void FixedUpdate()
    {
        if (!isAbsorb)
        {
            transform.position = new Vector3(transform.position.x, 5f + Mathf.PingPong(Time.time, 1), transform.position.z);
        }
        else
        {
            transform.LookAt(Hero.hero.transform);
            transform.Translate(Vector3.forward*5,Space.Self);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "hero")
        {
            // Clearing isAbsorb lets a reused copy bob again when it is reactivated.
            isAbsorb = false;
            transform.position= Vector3.zero;
            transform.eulerAngles = Vector3.zero;
            gameObject.SetActive(false);
        }
    }

}
