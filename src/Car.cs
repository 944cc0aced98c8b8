using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Arcade car movement driven by per-player input, with knockout, respawn and falling-off handling.
/// </summary>
public class Car : MonoBehaviour
{
	// Used to identify the player.
	public int playerNumber;

	// Used to determine how fast the car should accelerate.
	float acceleration;

	// The rigidbody is used to simulate physics on the colliders when colliding.
	new Rigidbody rigidbody;

	// Vector3 Properties
	// Used to set and get the cars velocity outside the class.
	public Vector3 Velocity
	{
		get
		{
			return velocity;
		}
		set
		{
			velocity = value;
		}
	}

	// VFX that are played when the car is destroyed
	[SerializeField]
	GameObject explosionPrefab;

	// VFX that are played when the car is reset to the start
	[SerializeField]
	GameObject respawnPrefab;

	[SerializeField]
	AudioClip explosionSound;

	ItemHandler itemHandler;
	PlayerStatsHandler playerStatsHandler;

	// Where the player will respawn when killed.
	Vector3 spawnPosition = Vector3.zero;

	Vector3 velocity = Vector3.zero;

	const float rotationSpeed = 130.0f;
	const float throttle = 0.03f;
	const float maxAcceleration = 2.0f;
	const float respawnTime = 2f;

	void Start()
	{
		// Acquire the cars rigidbody.
		rigidbody = GetComponent<Rigidbody>();

		// Set the cars spawn point to its current position.
		spawnPosition = transform.position;

		itemHandler = ItemHandler.Instance;
		playerStatsHandler = GetComponent<PlayerStatsHandler>();
	}

	// Used to kill the player when it has been knocked out by another car.
	public void Kill()
	{
		// Runs as a coroutine so the car stays hidden for respawnTime before returning to the
		// start.
		StartCoroutine(KillTimed());
	}

	IEnumerator KillTimed()
    {
		// The car's own component is disabled here, but the coroutine keeps running because it
		// belongs to the MonoBehaviour and disabling does not stop coroutines.
		OnDeath();

		yield return new WaitForSeconds(respawnTime);

		OnRevive();

		MoveToStart();
    }

	void OnDeath()
    {
		// Create the explosion prefab
		GameObject explosionObject = Instantiate(explosionPrefab);
		explosionObject.transform.position = gameObject.transform.position;

		// Play explosion sound from camera origin, with in plane falloff based on distance to car.
		Vector3 differenceToCamera = transform.position - Camera.main.transform.position;
		// Placing the sound a tenth of the way from the camera to the car keeps it audible but
		// gives slight falloff; a car 50 units away plays 5 units off.
		AudioSource.PlayClipAtPoint(explosionSound, Camera.main.transform.position + (differenceToCamera / 10.0f));


		// Make the car invisible for the time its respawning
		for (int i = 0; i < transform.childCount; ++i)
		{
			var child = transform.GetChild(i).gameObject;

			if (child != null)
			{
				child.SetActive(false);
			}
		}

		// Remove collision
		GetComponent<BoxCollider>().enabled = false;
		GetComponent<Car>().enabled = false;
	}

	void OnRevive()
    {
		// Make the car visible again after respawning
		for (int i = 0; i < transform.childCount; ++i)
		{
			var child = transform.GetChild(i).gameObject;

			if (child != null)
			{
				child.SetActive(true);
			}
		}

		// Add collision
		GetComponent<BoxCollider>().enabled = true;
		GetComponent<Car>().enabled = true;
	}

	void MoveToStart()
    {
		// Return the car to the set spawn position.
		transform.SetPositionAndRotation(spawnPosition, Quaternion.Euler(0, 0, 0));

		// Reset checkpoint
		CheckpointCheckers.resetCheckPoint(playerNumber);

		// Reset velocity
		velocity = Vector3.zero;
		acceleration = 0.0f;

		// Create respawn effect
		GameObject respawnObject = Instantiate(respawnPrefab);
		respawnObject.transform.position = gameObject.transform.position;
	}

	void FixedUpdate()
	{
		// Acquire joystick input. Used to steer the car.
		float steering_dir = Input.GetAxisRaw("Horizontal_Player" + playerNumber);
		float throttle_dir = Input.GetAxisRaw("Vertical_Player" + playerNumber);
		bool accModifier = Input.GetButton("ActionA_Player" + playerNumber);
		bool breakModifier = Input.GetButton("ActionB_Player" + playerNumber);

		// Seek to see if this player has a controller connected.
		string[] joysticks = Input.GetJoystickNames();

		// If there is a controller for this player, do not allow this player to use forward.
		if (joysticks.Length >= playerNumber)
		{
			if (joysticks[playerNumber - 1] != string.Empty)
			{
				throttle_dir = 0;
			}
		}

		if (transform.position.y < -10.0f)
		{
			GameLogger.WriteStory("Car fell off map", "Player " + playerNumber + " fell off the track and has respawned.");
			// Respawn the car.
			MoveToStart();
		}

		// Each physics step adds 0.03 to acceleration, so reaching the 2.0 cap takes about 67
		// steps; with no input it falls twice as fast to zero.
		if (throttle_dir > 0 || accModifier)
		{
			acceleration += throttle;
			if (acceleration > maxAcceleration)
			{
				acceleration = maxAcceleration;
			}
		}
		else if (throttle_dir < 0 || breakModifier)
		{
			acceleration -= throttle;
			if (acceleration < -maxAcceleration)
			{
				acceleration = -maxAcceleration;
			}
		}
		else
		{
			acceleration -= throttle * 2;
			if (acceleration < 0)
			{
				acceleration = 0;
			}
		}

		// Add the acceleration and use air friction to the cars velocity.
		velocity += acceleration * rigidbody.transform.forward;
		// Multiplying by 0.96 each step acts as drag, so velocity settles near acceleration
		// divided by 0.04, about 50 at full throttle.
		velocity *= 0.96f;

		// Simulate physics on the rigidbody depending on the cars velocity.
		rigidbody.MovePosition(rigidbody.position + velocity * Time.fixedDeltaTime);

		// Steering is only allowed above speed 2 so a stationary car cannot spin in place.
		if (velocity.magnitude > 2.0f)
		{
			// Rotate the car to simulate steering depending on the cars velocity.
			rigidbody.rotation *= Quaternion.Euler(0, steering_dir * rotationSpeed * Time.fixedDeltaTime, 0);
		}

		if (Input.GetButtonDown("ActionY_Player" + playerNumber))
        {
			if (itemHandler.playerItem[playerNumber - 1] != null)
            {
				itemHandler.SpawnPlayerItem(playerNumber, gameObject);
				// The item slot is cleared after spawning so each pickup can be used once.
				itemHandler.playerItem[playerNumber - 1] = null;
            }
        }

	}
}
