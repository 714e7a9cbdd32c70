/*
 * At start, stretches the bottom particle effect, the top trail and a newly added box collider to
 * Length, all rising along local y.
 */
using UnityEngine;

public class Fence : MonoBehaviour {
    private ParticleSystemRenderer bottom;
    private Transform trail_b;
	private BoxCollider collider;
	private float length=20f;
    /// <summary>
    /// Read only in Start, so setting it later resizes nothing.
    /// </summary>
    public float Length
    {
        get{return length;}
        set{length=value;}
    }
	void Start () {
        bottom = transform.Find("fx/bottom").GetComponent<ParticleSystemRenderer>();
        trail_b = transform.Find("fx/trail_b");
        bottom.lengthScale = length;
        trail_b.localPosition = new Vector3(0, length, 0);
		collider=gameObject.AddComponent<BoxCollider>();
		collider.size=new Vector3(1,length,1);
		// Size length centred at length/2 spans y 0 to length, 0 to 20 by default.
		collider.center=new Vector3(0,length/2f,0);
	}
	
	void Update () {
	
	}
}
