/*
 * Animates local position, rotation and scale as offsets from their starting values, each switched
 * by its own flag and scaled by its own curve sampled at game time.
 */
using UnityEngine;

public class Effects : MonoBehaviour {
	public bool isMove=false;
	public bool isRota=false;
	public bool isScale=false;
	public Vector2 pos= Vector2.zero;
	public Vector3 rota=Vector3.zero;
	public Vector3 sca=Vector3.one;
	private Vector3 rawPos;
	private Vector3 rawRota;
	private Vector3 rawScale;
	public AnimationCurve moveCurve;
	public AnimationCurve rotateCurve;
	public AnimationCurve scaleCurve;
	public virtual void Awake(){
		// Base values are recorded once in Awake, so the offsets never accumulate.
		rawPos=this.transform.localPosition;
		rawRota=this.transform.localEulerAngles;
		rawScale=this.transform.localScale;
	}
	public virtual void FixedUpdate(){
		if(isScale)
			this.transform.localScale=rawScale+sca*scaleCurve.Evaluate(Time.time);
		if(isMove)
			this.transform.localPosition=rawPos+new Vector3(pos.x*moveCurve.Evaluate(Time.time),pos.y*moveCurve.Evaluate(Time.time),0);
		if(isRota)
			this.transform.localEulerAngles=rawRota+rota*rotateCurve.Evaluate(Time.time);
	}
}
