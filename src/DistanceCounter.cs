/*
 * Shows how many 22-unit car lengths the player is ahead of the start point, after taking away the
 * distance the moving train has travelled since the game started.
 */
using UnityEngine;

public class DistanceCounter : MonoBehaviour {
	
	private GameObject player;
	private float fixedTimeCounter;
	public TextMesh text;
	private float previousDist;

	Globals global;


	// Use this for initialization
	void Start () {
		player = GameObject.Find("Player");
		global = FindObjectOfType(typeof(Globals)) as Globals;
	}

	int CarCount(float dist)
	{
		float carSize = 22f;
		return (int) Mathf.Floor(dist / carSize);
	}

	// Update is called once per frame
	void Update () {
		if (global.m_gameHasStarted) {
			fixedTimeCounter += Time.fixedDeltaTime;
		}
		float dist = player.transform.position.z - fixedTimeCounter*global.m_baseCarSpeed - 10f;

		// The text only changes when the count goes up; for example, a dist of 50 shows 2.
		if (CarCount(dist) > CarCount(previousDist)) {
			text.text = CarCount(dist).ToString();
		}
		previousDist = dist;
	}
}
