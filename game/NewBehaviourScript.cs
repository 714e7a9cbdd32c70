using UnityEngine;
using UnityEngine.UI;

public class NewBehaviourScript : MonoBehaviour {
    Text text;
    public Transform p;
    // Use this for initialization
    void Start () {
        // Needs a Text on this GameObject, or Update throws every frame.
        text = GetComponent<Text>();

    }
	
	// Update is called once per frame
	void Update () {
        text.text = Joy.leftController.GetAccelerometer().ToString();
	}
}
