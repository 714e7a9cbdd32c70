// Stand-in for the UnityChan spring bones (UnityChan.SpringManager, SpringBone): the fields the
// scripts set; no bone simulation.
using UnityEngine;

namespace UnityChan
{
    public class SpringManager : MonoBehaviour
    {
        public SpringBone[] springBones;
    }

    public class SpringBone : MonoBehaviour
    {
        public Vector3 springForce;
    }
}
