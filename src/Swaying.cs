using UnityEngine;

public class Swaying : MonoBehaviour {

	private Vector3 initialAngle;
	public float swayAmount = 10f;

	// Use this for initialization
	void Start () {
		initialAngle = transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
		// Rocks around z by up to swayAmount degrees on a 5 rad/s sine based on level time.
		transform.eulerAngles = initialAngle + (Vector3.forward * Mathf.Sin(Time.timeSinceLevelLoad * 5f) * swayAmount);

	}
}
