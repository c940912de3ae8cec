/*
 * Drives the player's CharacterController. Each frame, Update either plays out the death fade or
 * calls UpdatePlayer. UpdatePlayer sums keyboard motion, the vertical impulse and the train's
 * forward speed, and steers and jumps from VR head tracking when a headset is present, or from the
 * mouse otherwise. Update then applies gravity to the impulse, checks for a fall below y 0 and
 * keeps the mountain ahead. Awake must find Globals before anything reads global.
 */
using UnityEngine;
using UnityEngine.VR;
using System.Collections;

public class RunningScript : MonoBehaviour {
	public float m_speed ;
	public float m_sideSpeed;

	public Vector3 gravity = new Vector3(0, -9.82f, 0);
	public Vector3 jumpImpulse = new Vector3(0, 1f, 0);
	public float crouchHeight = 0.2f;
	private Vector3 currentImpulseVector;

	public GameObject mountain;

	// Virtual Reality options
	IList headList = new ArrayList();
	public int maxArrayListLength = 10;
	public float vrClampWidth = 0.2f;
	public float vrResetJumpHeight = 0.05f;
	public float vrActiveJumpHeight = 0.1f;
	public float m_playerHeightStanding = 2.5f;
	public float vrCrouchBeneathThis = -0.1f;
	public float vrJumpMargin = 0.01f;

	private bool inJumpPosition;

	// Use this for initialization
	void Awake () {
		currentImpulseVector = gravity;
		global = FindObjectOfType(typeof(Globals)) as Globals;
	}

	void CheckForAndRecenterIfNeeded()
	{
		if (Input.GetKeyDown(KeyCode.R)) {
			InputTracking.Recenter();
		}		
	}

	private bool tryingToJump()
	{
		// A jump needs a full buffer of maxArrayListLength head samples.
		if (headList == null || headList.Count < maxArrayListLength) 
			return false;

		float y = ((Vector3) headList[0]).y;

		for (int i = 1; i < headList.Count; ++i)
		{
			Vector3 evalVector = (Vector3)headList[i];

			// Every sample must rise more than vrJumpMargin over the one before, so with the
			// default of 10, ten steadily rising samples count as a jump.
			if (evalVector.y <= y + vrJumpMargin)
			{
				return false;
			}

			y = evalVector.y;
		}

		return true;
	}

	void TrackPlayerMovements() {
		Vector3 pos = InputTracking.GetLocalPosition(VRNode.Head);
	
	    CharacterController controller = GetComponent<CharacterController>();
		if (pos.y < vrResetJumpHeight)
		{
			inJumpPosition = true;	
		}

		headList.Add(pos);

		if (headList.Count > maxArrayListLength)
		{
			headList.RemoveAt(0);
		}

		if (controller.isGrounded && pos.y > 0 && tryingToJump())
		{
			Jump();
			// Clearing the buffer means the next jump needs a fresh run of rising samples.
			headList.Clear();
		}

		if (pos.x < -vrClampWidth)
		{
			pos.x = -vrClampWidth;
		} else if (pos.x > vrClampWidth)
		{
			pos.x = vrClampWidth;	
		}

		float scaleFactor = 1f / vrClampWidth;

		// Clamping and then scaling maps head x into -1..1; with vrClampWidth 0.2, a head at 0.1
		// puts the player at x 0.5.
		float xPosition = pos.x * scaleFactor;

		controller.transform.position = new Vector3(xPosition, controller.transform.position.y, controller.transform.position.z);


		if (pos.y <= vrCrouchBeneathThis)
		{
			controller.height = crouchHeight;	
		} else
		{
			controller.height = m_playerHeightStanding;		
		}
	}

	void UpdatePlayer() {
		CharacterController controller = GetComponent<CharacterController>();
		
		Vector3 displacement = HandleKey();

		if (VRDevice.isPresent) {
			CheckForAndRecenterIfNeeded();

			TrackPlayerMovements();
		} else {
			HandleMouse ();
		}

		if (AmbientGeometry.Instance.isInTunnel()) {
			// This adds -m_speed along z, which offsets the forward m_speed term that HandleKey
			// adds once the game has started.
			currentImpulseVector = new Vector3(currentImpulseVector.x, currentImpulseVector.y, -m_speed);
		}

		Vector3 forwardsMove = global.m_gameHasStarted ? new Vector3(0, 0, global.m_baseCarSpeed) : Vector3.zero;
		// All terms are per-second velocities, scaled by fixedDeltaTime into one step.
		Vector3 move = (displacement + currentImpulseVector + forwardsMove) * Time.fixedDeltaTime;
		controller.Move (move);
	}

	void Jump()
	{
		currentImpulseVector = jumpImpulse;

		if (jumpAudio != null && !jumpAudio.isPlaying)
			jumpAudio.Play();
	}

	Vector3 HandleKey() {
		Vector3 moveVector = Vector3.zero;

		if (global == null) {
			return moveVector;
		}

		if (!global.m_gameHasStarted) {
			return moveVector;
		}

		moveVector += new Vector3(0, 0, m_speed);

		if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.LeftArrow)) {
			// Left arrow moves toward negative x and right arrow toward positive x; if both are
			// held, left wins.
			float negator = Input.GetKey(KeyCode.LeftArrow) ? 1f : -1f;
			Vector3 add = new Vector3(-1f, 0, 0);
			Vector3 sideWaysMove = add * m_sideSpeed * negator;
			moveVector += sideWaysMove;
		}

		CharacterController controller = GetComponent<CharacterController>();
		if (Input.GetKeyDown(KeyCode.Space) && controller.isGrounded) {
			Jump();
		}

		return moveVector;
	}

	void HandleMouse() {
		Vector3 pos = Camera.main.ScreenToViewportPoint(Input.mousePosition);
		
		if (pos.y < 0.6)
		{
			inJumpPosition = true;	
		}
		
		CharacterController controller = GetComponent<CharacterController>();
		// Mouse jumps need arming: the cursor must dip below 0.6 of the screen height before
		// reaching 0.75 again, so holding it high jumps only once.
		if (pos.y >= 0.75)
		{
			if (controller.isGrounded && inJumpPosition)
			{	
				Jump();
				inJumpPosition = false;
			}
		}
		
		var ctrans = controller.transform;
		Vector3 cpos = ctrans.position;
		
		// Viewport x 0..1 maps to world x -1..1, the same range as the VR path.
		ctrans.position = new Vector3(-1f + pos.x*2f, cpos.y, cpos.z);
		
		if (pos.y <= 0.25f)
		{
			controller.height = crouchHeight;	
		} else
		{
			controller.height = m_playerHeightStanding;		
		}
	}

	public MeshRenderer deathScreen;
	public AudioSource music;
	
	private bool isDead;
	private float deathTimer;
	
	void CheckIfDead()
	{
		GameObject player = GameObject.Find("Player");
		float y = player.transform.position.y;

		// The isDead guard keeps the timer from restarting while the player goes on falling.
		if (y < 0 && isDead == false)
		{
			isDead = true;
			deathTimer = 0;
		}
	}

	void Update()
	{
		if (isDead)
		{
			deathTimer += Time.fixedDeltaTime;
			// Example: at a deathTimer of 2, the time scale and music pitch are 0.6 and the red
			// overlay alpha is 0.5; the level reloads once the timer passes 4.
			Time.timeScale = (1f - (deathTimer / 5f));
			Debug.Log("DeathTimer: " + deathTimer);
			deathScreen.material.color = new Color(1f, 0, 0, 0.1f + (deathTimer / 5f));
			music.pitch =1f- (deathTimer / 5f);
			if (deathTimer > 4)
			{
				// The time scale outlives the level, so the restarted run is set back to full speed.
				Time.timeScale = 1f;
				Application.LoadLevel(0);
			}
			return;
		}
		UpdatePlayer ();

		// A jump's upward impulse loses gravity each frame; once it drops below gravity.y, it is
		// set back to gravity instead of growing further.
		if (currentImpulseVector.y < gravity.y) {
			currentImpulseVector = gravity;
		} else {
			currentImpulseVector += gravity;
		}

		CheckIfDead();

		if (global.m_gameHasStarted && !jumpAudio.isPlaying && !footStepsAudio.isPlaying)
			footStepsAudio.Play();
		updateMountainPosition();
	}

	void updateMountainPosition()
	{
		GameObject player = GameObject.Find("Player");

		// The mountain is held 197.4 units ahead of the player, so it never gets closer.
		mountain.transform.position = new Vector3(7f, 9.1f, 197.4f + player.transform.position.z);
		mountain.transform.rotation = Quaternion.Euler(0, 60f, 0);
		mountain.transform.localScale = new Vector3(0.0039077f, 0.003592f, 0.0039077f);
	}

	private Globals global;
	public AudioSource footStepsAudio;
	public AudioSource jumpAudio;

	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.name == "Player")
		{
		}
		Debug.Log("Collided with " + col.gameObject.name);
	}


}
