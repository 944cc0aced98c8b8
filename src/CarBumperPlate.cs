using UnityEngine;

/// <summary>
/// Transfers momentum from this car to another when the bumper trigger hits a car, or kills it when
/// the hit is hard enough.
/// </summary>
public class CarBumperPlate : MonoBehaviour
{
	int playerNumber;
	Car attatchedToCar;

	public float PowerTransfer
	{
		get
		{
			return powerTransfer;
		}
		set
		{
			powerTransfer = value;
		}
	}

	// Whether this car may push the respective player; disabled while their bumper plates overlap.
	bool[] canPush;

	// How much impulse should transfer from one car to another.
	float powerTransfer = 2F;

	void Start()
	{
		attatchedToCar = transform.parent.GetComponent<Car>();
		playerNumber = attatchedToCar.playerNumber;

		canPush = new bool[4];
		for(int i = 0; i < canPush.Length; i++)
        {
			canPush[i] = true;
        }
	}

    void Knock(Car other)
    {
		// Check if this cars velocity is too high, if so, destroy the other car instead of pushing in order to make it feel more aggressive to the user.
		if ((attatchedToCar.Velocity * PowerTransfer).magnitude >= 20)
        {
			other.Kill();
		}
        else
        {
			// Cause the other car to be affected by this cars velocity time power transfer.
			other.Velocity += attatchedToCar.Velocity * PowerTransfer;

			// This cars new velocity is its own old velocity divded by its power transfer.
			attatchedToCar.Velocity /= PowerTransfer;
		}
	}

    private void OnTriggerEnter(Collider other)
    {
		// Overlapping bumper plates block pushing between those two cars, so face-to-face contact
		// does not knock either way.
		var otherBumper = other.transform.GetComponent<CarBumperPlate>();
		// Are we colliding with another bumperplate?
		if (otherBumper != null && otherBumper.playerNumber != playerNumber && other.transform.name == "BumperPlate")
		{
			// Are we colliding with this respective car?
			canPush[otherBumper.playerNumber - 1] = false;
		}

		// Check all other cars except this one
		for (int i = 1; i <= 4; i++)
		{
			// Car objects are matched by the name "Player1" to "Player4"; renaming them stops
			// knocking.
			if (i == playerNumber)
				continue;

			// This car cannot currently push the other car
			if (!canPush[i - 1])
				continue;

			// Are we colliding with the names car object?
			if (other.transform.name == "Player" + i)
			{
				Knock(other.GetComponent<Car>());
			}
		}
	}

    /// <summary>
    /// Pushing that car is allowed again once the plates separate.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
		var otherBumper = other.transform.GetComponent<CarBumperPlate>();
		// Are we colliding with another bumperplate?
		if (otherBumper != null && otherBumper.playerNumber != playerNumber && other.transform.name == "BumperPlate")
		{
			// Are we colliding with this respective car?
			canPush[otherBumper.playerNumber - 1] = true;
		}
	}
}
