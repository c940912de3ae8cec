/*
 * Spawns scenery around the player as it moves along z: rows of fields with a telephone pole and
 * trees, one tunnel at a time, and roadside overhangs. Update compares the player's z with the
 * next row position derived from m_fieldsCreated. When that row is closer than
 * m_distanceToCreateFields, it builds the row and then removes tagged fields left behind. A timer
 * replaces the live tunnel, and isInTunnel measures distance to it for this class and for other
 * scripts through the static Instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class AmbientGeometry : MonoBehaviour {
	public static AmbientGeometry Instance;
	public GameObject[] fields;
	public GameObject telephonePole;
	public GameObject[] trees;
	public float m_fieldLength = 30f;
	public GameObject tunnel;

	private float m_startZ;
	private uint m_fieldsCreated;
	private float m_distanceToDestroyFields;
	private float m_distanceToCreateFields;
	public GameObject previousTunnel;

	private float nextOverhang;
	public GameObject[] overhangs;
	private List<GameObject> activeOverhangs = new List<GameObject>();

	/// <summary>
	/// Tree counts per field are drawn from this table, so values that repeat are more likely than
	/// rare ones.
	/// </summary>
	int[] treeDist = new int[] {0,0,0,0,1,1,1,1,2,2,2, 5};

	// Use this for initialization
	void Start () {
		Instance = this;
		player = GameObject.Find("Player");
		m_startZ = player.transform.position.z;
		m_fieldsCreated = 0;
		m_distanceToDestroyFields = m_fieldLength;
		Globals global = FindObjectOfType(typeof(Globals)) as Globals;
		// Example: with m_fieldLength 30 and m_startLevelsToCreate 3, rows are built while they
		// lie less than 90 units ahead of the player.
		m_distanceToCreateFields = m_fieldLength * global.m_startLevelsToCreate;
		// The integer Random.Range excludes its maximum, so the timer starts at 5 to 9 seconds.
		tunnelTimer = 5 + Random.Range(0, 5);
	}

	public bool isInTunnel(float offset = 0f) {
		if (previousTunnel != null) {
			var p = player.transform.position;
			// offset moves the probe point along z; the result is true within 82 units either side
			// of the tunnel's z.
			return Mathf.Abs(p.z + offset - previousTunnel.transform.position.z) < 82f;
		}
		return false;
	}

	void createTelephonePole(float xoffset) {
		GameObject newTelephonePole = Instantiate(telephonePole) as GameObject;
		Transform newTelephonePoleTransform = newTelephonePole.transform;
		newTelephonePoleTransform.position = new Vector3(xoffset, -4f, 1f*m_fieldLength + m_fieldsCreated*m_fieldLength);
	}

	void createField(float xoffset) {
		int index = Mathf.RoundToInt(Random.Range(0, fields.Length));  
		GameObject newField = Instantiate(fields[index]) as GameObject;
		Transform newFieldTransform = newField.transform;
		// Row n, counting from 0, sits at z = (n + 1) * m_fieldLength. m_fieldsCreated is only
		// advanced after all four fields, the pole and the trees of a row have used it.
		newFieldTransform.position = new Vector3(xoffset, -4f, 1f*m_fieldLength + m_fieldsCreated*m_fieldLength);
		// Quick fix to fix z-order
		newFieldTransform.localScale *= 1.05f;
	}

	void createTrees(float xoffset, float radius, int numTrees) {
		if (numTrees <= 0) {
			return;
		}

		for (int i = 0; i < numTrees; ++i) {
			int index = Mathf.RoundToInt(Random.Range(0, trees.Length));  
			GameObject newTree = Instantiate(trees[index]) as GameObject;
			Transform newTreeTransform = newTree.transform;
			newTreeTransform.position = new Vector3(xoffset - radius + 2*radius*Random.value, -4f, 1f*m_fieldLength + m_fieldsCreated*m_fieldLength);
			newTreeTransform.Rotate(new Vector3(0, 360*Random.value, 0)); 
		}
	}
	
	void createFields() {
		createField(-0.5f*m_fieldLength);
		createField(-1.5f*m_fieldLength);
		createField(0.5f*m_fieldLength);
		createField(1.5f*m_fieldLength);

		createTelephonePole(-4f);

		createTrees(-0.5f*m_fieldLength, m_fieldLength/3f, treeDist[Random.Range(0, treeDist.Length - 1)]);
		createTrees(-1.5f*m_fieldLength, m_fieldLength/3f, treeDist[Random.Range(0, treeDist.Length - 1)]);
		createTrees(0.5f*m_fieldLength, m_fieldLength/3f, treeDist[Random.Range(0, treeDist.Length - 1)]);
		createTrees(1.5f*m_fieldLength, m_fieldLength/3f, treeDist[Random.Range(0, treeDist.Length - 1)]);

		m_fieldsCreated++;
	}

	void spawnOverhang() {
		float z = player.transform.position.z;

		// Probes the spot where the overhang would go, m_distanceToCreateFields ahead, so none is
		// spawned inside a tunnel.
		if (isInTunnel(m_distanceToCreateFields)) {
			return;
		}

		int i = Random.Range(0, overhangs.Length);		

		float separation = 5.5f;
		if (z < 1200)
			separation = 6f;

		if (z < 700)
			separation = 7f;

		// Prefabs 0 and 1 are held back until z 1200.
		if (z < 1200 && i < 2)
			return;

		GameObject newOverhang = Instantiate(overhangs[i]) as GameObject;

		// Range(0, 100) yields 0..99, so left wins for 49 of 100 values; prefab 0 is then forced
		// left and prefab 1 right.
		bool left = Random.Range(0, 100) > 50;		
		if (i == 1)
			left = false;
		if (i == 0)
			left = true;

		if (left)
		{
			newOverhang.transform.position = new Vector3(separation, -4f, z + m_distanceToCreateFields);
		}
		else
		{
			// Right-side overhangs are mirrored by turning them 180 degrees about y.
			newOverhang.transform.position = new Vector3(-separation, -4f, z + m_distanceToCreateFields);
			newOverhang.transform.eulerAngles += Vector3.up * 180.0f;
		}
	}

	private float tunnelTimer;
	private GameObject player;

	// Update is called once per frame
	void Update () {
		float z = player.transform.position.z;

		bool shouldUpdate = false;

		float distanceToNextField = m_fieldLength + m_fieldsCreated*m_fieldLength;

		// At most one row is built per frame, so a large gap is closed over several frames.
		if (distanceToNextField - z < m_distanceToCreateFields) {
			createFields();
			shouldUpdate = true;
		}

		if (shouldUpdate) {
			GameObject[] fields = GameObject.FindGameObjectsWithTag("Field");
			foreach (GameObject field in fields) {
				float fieldPosition = field.transform.position.z;
				// This only runs on frames that built a row; a field goes once it is more than
				// half a field length behind the player.
				if (fieldPosition + m_distanceToDestroyFields/2.0f < z) {
					Destroy(field);
				}
			}
		}

		tunnelTimer -= Time.deltaTime;

		if (tunnelTimer < 0) {
			// Only one tunnel lives at a time. A new one waits until the old one is 200 units
			// behind the player; until then the expired timer is retried every frame.
			if (previousTunnel == null || previousTunnel.transform.position.z + 200 < z) {
				tunnelTimer = 5 + Random.Range(0, 5);


				if (previousTunnel != null)
					Destroy(previousTunnel);

				previousTunnel = Instantiate(tunnel, new Vector3(82, -50, z + 520), Quaternion.identity) as GameObject;
			}
		}

		// Handle overhangs
		if (nextOverhang < z)
		{
			// The next overhang check comes 10 to 59 units further along.
			nextOverhang = z + 10 + Random.Range(0, 50);
			spawnOverhang();

		}
	}
}
