/*
 * Each frame feeds every spring bone of the SpringManager on the same object a small Perlin-noise
 * wind along x, and an on-screen toggle switches it off.
 */
using UnityEngine;

namespace UnityChan
{
	public class RandomWind : MonoBehaviour
	{
		private SpringBone[] springBones;
		public bool isWindActive = true;

		// Use this for initialization
		void Start ()
		{
            //ウインド初期化
			springBones = GetComponent<SpringManager>().springBones;
		}
	
		// Update is called once per frame
		void Update ()
		{
			Vector3 windVec = Vector3.zero;
			if (isWindActive) {
                // PerlinNoise gives roughly 0 to 1, so the force stays near 0 to 0.005. When wind
                // is inactive, the zero vector clears any earlier wind.
                windVec = new Vector3 (Mathf.PerlinNoise (Time.time, 0) * 0.005f, 0, 0);
			}
			for (int i = 0; i < springBones.Length; i++) {
                springBones[i].springForce = windVec;
			}
		}

		void OnGUI ()
		{
			Rect toggleRect = new Rect (10, Screen.height - 40, 400, 30);
			isWindActive = GUI.Toggle (toggleRect, isWindActive, "Random Wind");
		}


	}
}
