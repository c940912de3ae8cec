using UnityEngine;

/// <summary>
/// Plays random barks and numbered clips; other scripts call it through the static instance, set in
/// Start.
/// </summary>
public class SoundManager : MonoBehaviour {

	public AudioSource[] barking;

	public float m_barkChance;

	public AudioClip[] clips;

	public static SoundManager instance;

	public AudioSource mainSource;

	// Use this for initialization
	void Start () {
		instance = this;

	}
	
	// Update is called once per frame
	void Update () {
		// Per-frame chance of a bark, so the rate depends on frame rate.
		if (Random.value < m_barkChance) {
			CheckForRandomBarks();
		}
	}

	bool AreAnyBarksPlaying() {
		if (barking == null || barking.Length == 0) {
			return false;
		}

		foreach (AudioSource current in barking) {
			if (current.isPlaying == true) {
				return true;
			}
		}

		return false;
	}

	void CheckForRandomBarks() {
		// Only one bark plays at a time, and none when there are no bark sources.
		if (AreAnyBarksPlaying() == false && barking.Length > 0) {
			// The int Range excludes Length, so index stays in bounds.
			int index = Mathf.RoundToInt(Random.Range(0, barking.Length));
			barking[index].Play();
		}
	}

	public void PlayClip(int index)
	{
		mainSource.clip = clips[index];
		mainSource.Play();
	}
}
