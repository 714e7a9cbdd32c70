using UnityEngine;
using UnityEngine.UI;

public class NewBehaviourScript : MonoBehaviour {
    Text tetx;
    public Transform p;
    // Use this for initialization
    void Start () {
        // Needs a Text on this GameObject, or Update throws every frame.
        tetx = GetComponent<Text>();

    }
	
	// Update is called once per frame
	void Update () {
        tetx.text = Joy.leftController.GetAccelerometer().ToString();
	}
}
