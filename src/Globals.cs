/*
 * Shared game state that the other scripts look up. The first Space press or left click sets
 * m_gameHasStarted and plays clip 0 through SoundManager.
 */
using UnityEngine;

public class Globals : MonoBehaviour {
	public uint m_levelsCreated;
	public uint m_startLevelsToCreate = 3;
	public float m_baseCarSpeed = 40;
	public bool m_gameHasStarted;

	public AudioClip allAboard;
	
	void Start () {
		m_gameHasStarted = false;
	}
	
	void Update () {
		if (m_gameHasStarted == false) {
			if (Input.GetKeyDown(KeyCode.Space) || Input.GetMouseButtonDown(0)) {
				m_gameHasStarted = true;
		
				SoundManager.instance.PlayClip(0);
			}
		}
	}
}
