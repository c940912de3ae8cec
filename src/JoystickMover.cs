using UnityEngine;

/**
Simple script which moves an object with the joystick based on
the initial position of the object.
**/

public class JoystickMover : MonoBehaviour {
	// Multiplier for smoothing the movement. Values 0-1 can be used. Settings
	// above 0.9 will be pretty sluggish.
	
	public float smoothing = 0.9f;
	public float tiltSmoothing = 0.5f;
	public float multiplier = 1.0f;

	public bool onlySideways = false;
	
	Vector3 initialPos;
	Vector3 offset;

	float fudge;
	
	void Start () {
		initialPos = transform.position;
		fudge = Random.Range(0.8f, 1.2f);   
	}
	
	void Update () {
			// Apply a multiplier just face that the direction is different for all objects
		Vector3 move = new Vector3(Input.GetAxis("X")*2*fudge, -Input.GetAxis("Z"), Input.GetAxis("Y")) * fudge * multiplier;
		Vector3 rot = new Vector3(Input.GetAxis("X")*2*fudge*multiplier, 0.5f, Input.GetAxis("Y")*multiplier) * 5f;

		if (onlySideways) {
			// In sideways mode the forward tilt follows the smoothed move's z instead of the Y
			// axis.
			rot = new Vector3(rot.x, rot.y, move.z);
		}

		// Smoothing 0 snaps to the raw input; -1 adds the input each frame and pulls back 5%
		// toward the start.
		if (smoothing == 0) {
			transform.position = initialPos + move;
		}
		else if (smoothing == -1)
		{
			transform.position += move;
			transform.position += (initialPos - transform.position)*0.05f;
		}
		else
		{
			// Smooth by taking the last position into count
			offset = (1.0f-smoothing)*move + offset*smoothing;
		
			Vector3 pos = initialPos + offset*2;
			// In sideways mode z stays with the train, which moves the object forward.
			transform.position = onlySideways ? new Vector3(pos.x, pos.y, transform.position.z) : pos;
		
			// Tilts the up vector toward the input, faster as tiltSmoothing drops toward 0.
			transform.up = Vector3.Lerp(transform.up, rot - move, Time.deltaTime*5f*(1.0f-tiltSmoothing));
		}
	}
}
