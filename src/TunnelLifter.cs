using UnityEngine;

public class TunnelLifter : MonoBehaviour {
	float finalHeight = 3.67f;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Raises the tunnel 10 units per second until it passes finalHeight; it may overshoot by
		// one frame's step.
		if (transform.position.y < finalHeight) {
			transform.position += Vector3.up*Time.deltaTime * 10;
		}
	}
}
