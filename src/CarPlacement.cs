/*
 * Keeps a line of cars ahead of the player. Each new car goes one car length plus the gap beyond
 * the furthest car, gets a sideways-only JoystickMover, and is counted in Globals.m_levelsCreated.
 * Start builds the opening cars. Update adds a car when the front one is too close and retires one
 * car left behind; once the game starts, it moves every car forward.
 */
using UnityEngine;
using System.Collections;

public class CarPlacement : MonoBehaviour {
	public GameObject[] m_carPrefab;
	public float m_carSize = 10f;
	public float m_distanceBetweenCars = 2f;

	private float m_distanceToCreateCars;
	private float m_distanceToDestroyCars;
	private float m_carMaxRotationVariance;

	private float accumulatedRotationalVariance;

	private IList cars = new ArrayList();

	/// <summary>
	/// Linear scan for the largest z; returns null when there are no cars.
	/// </summary>
	GameObject furthestCar() {
		if (cars == null || cars.Count == 0)
			return null;
		GameObject currentFurthestCar = (cars[0] as GameObject);
		for (int i = 1; i < cars.Count; ++i) {
			GameObject evalObject = (cars[i] as GameObject);
			if (evalObject.transform.position.z > currentFurthestCar.transform.position.z) {
				currentFurthestCar = evalObject;
			}
		}
		return currentFurthestCar;
	}

	void createCar() {
		GameObject currentFurthestCar = furthestCar();

		// Example: a furthest car at z 24, with size 10 and gap 2, places the new car at 36; the
		// first car goes at 0.
		var carZ = currentFurthestCar != null ? currentFurthestCar.transform.position.z + m_carSize + m_distanceBetweenCars : 0.0f;

		Globals global = FindObjectOfType(typeof(Globals)) as Globals;

		int index = Mathf.RoundToInt(Random.Range(0, m_carPrefab.Length));  

		GameObject newCar = Instantiate(m_carPrefab[index]) as GameObject;
		Transform newCarTransform = newCar.transform;
		newCarTransform.position = new Vector3(0, 0, carZ);

		var joystickMover = newCar.AddComponent<JoystickMover>();
		// Float division, so prefab 0 gets 1 and prefab 2 gets about 1.67.
		joystickMover.multiplier = index/3.0f + 1f;
		joystickMover.onlySideways = true;

		cars.Add(newCar);
		global.m_levelsCreated++;
	}

	// Use this for initialization
	void Start () {
		Globals global = FindObjectOfType(typeof(Globals)) as Globals;

		if (m_carPrefab != null) {
			for (int i = 0; i < global.m_startLevelsToCreate; ++i) {
				createCar();
			}
		}

		m_distanceToCreateCars = global.m_startLevelsToCreate*(m_carSize + m_distanceBetweenCars);
		m_distanceToDestroyCars = m_carSize;
	}
	
	// Update is called once per frame
	void Update () {
		Globals global = FindObjectOfType(typeof(Globals)) as Globals;

		GameObject currentFurthestCar = furthestCar();
		GameObject player = GameObject.Find("Player");

		float z = player.transform.position.z;

		// With the defaults, a car is added while the front car is less than 3 * 12 = 36 units
		// ahead of the player.
		if (currentFurthestCar == null || currentFurthestCar.transform.position.z < z + global.m_startLevelsToCreate*(m_carSize + m_distanceBetweenCars)) {
			createCar();

			foreach (GameObject currentCar in cars) {
				float carZ = currentCar.transform.position.z;
				if (carZ + m_distanceToDestroyCars < z) {
					Destroy(currentCar);
					cars.Remove(currentCar);
					// At most one car is removed per call. The loop must stop after Remove,
					// because changing the list ends the enumeration.
					break;
				}
			}
		}

		// If we're ready to go, start moving!
		if (global.m_gameHasStarted) {
			foreach (GameObject currentCar in cars) {
				Vector3 localPosition = currentCar.transform.position;
				Vector3 localMove = new Vector3(0.0f, 0.0f, Time.fixedDeltaTime*global.m_baseCarSpeed);
				currentCar.transform.position = localPosition + localMove;
			}
		}
	}
}
