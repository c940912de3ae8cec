/*
 * Pulses the start prompt's scale between 2.6 and 3.0 until the game starts, then deactivates it.
 * Once inactive, its Update no longer runs, so it stays hidden.
 */
using UnityEngine;

public class UIController : MonoBehaviour {

	public float scaleSpeed = 4.0f;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		Globals global = FindObjectOfType(typeof(Globals)) as Globals;
		if (global.m_gameHasStarted)
		{
			gameObject.SetActive(false);

		} else {
			gameObject.SetActive(true);
		
		float t = Time.time;
		float mod = t % scaleSpeed;

		float val = 2.6f + 0.4f*Mathf.Sin((Mathf.PI) * mod/scaleSpeed);

		gameObject.transform.localScale = new Vector3(val, val, val);

		}
	}
}
