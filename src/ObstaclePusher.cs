using UnityEngine;

/// <summary>
/// Logs the name of every collider passed to OnTriggerEnter.
/// </summary>
public class ObstaclePusher : MonoBehaviour {

	private Collider myCollider;

	// Use this for initialization
	void Start () {
		myCollider = this.GetComponent<Collider>();
	}
	
	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.name == "Player")
		{
		}

		Debug.Log("Collided with " + col.gameObject.name);
	}
}
