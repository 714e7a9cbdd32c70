/*
 * Stretches a particle effect to reach from this object to target p and aims it at p each frame.
 * While isMoveing, it first moves to just above and behind MoveListener's locked prop or, with
 * none, ahead of the hero.
 */
using UnityEngine;

public class LightningLock : MonoBehaviour {
    public GameObject HouseBall;
    public GameObject lightning;
    ParticleSystemRenderer ps;//粒子系统
    public Transform p;
    public bool isMoveing;
    void Start()
    {
        // Update reads ps every frame, so lightning must carry a ParticleSystemRenderer or Update
        // throws.
        ps = lightning.GetComponent<ParticleSystemRenderer>();
    }
    void Update () {
        if (isMoveing)
        {
            if (MoveListener.currentProp != null)
            {
                this.transform.position = MoveListener.currentProp.transform.position + new Vector3(0, 1, -0.3f);
                // lengthScale tracks the current distance, so the stretched particles reach p
                // however far this object has moved.
                ps.lengthScale = Vector3.Distance(this.transform.position, p.position);//设置粒子系统的放射长度；
            }
            else
            {
                this.transform.position = Hero.hero.transform.position + new Vector3(0, 1, 5);
                ps.lengthScale = Vector3.Distance(this.transform.position, p.position);//设置粒子系统的放射长度；
            }
        }
        else
        {
            ps.lengthScale = Vector3.Distance(this.transform.position, p.position);//设置粒子系统的放射长度；
        }
        lightning.transform.LookAt(p.position);
    }
}
