/*
 * Tests the car minigames and the standard-assets car parts: throttle and steering, bumper-plate
 * pushes and kills, joystick and reverse rules, falling off the track, critters, and laps through
 * a checkpoint. NewCar builds each car by hand, with a trigger bumper plate 1.2 units ahead of it
 * as its only child. Track builds an arena with no players and adds cars at x = 10 times their
 * number. The tests drive through Host axes and button presses, advance simulated time and check
 * velocities, positions and scores.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

public class CarTests
{
    /// <summary>
    /// plateDepth sets how far the bumper trigger reaches along z. A yaw of 180 makes the car face
    /// -z.
    /// </summary>
    static GameObject NewCar(int number, Vector3 position, float yaw = 0, float plateDepth = 0.4f)
    {
        GameObject car = new GameObject("Player" + number) { tag = "Player" };
        car.transform.SetPositionAndRotation(position, Quaternion.Euler(0, yaw, 0));
        car.AddComponent<Rigidbody>();
        car.AddComponent<BoxCollider>();
        Car drive = car.AddComponent<Car>();
        drive.playerNumber = number;
        Host.Set(drive, "explosionPrefab", Host.Prefab("Explosion"));
        Host.Set(drive, "respawnPrefab", Host.Prefab("Respawn"));
        Host.Set(drive, "explosionSound", new AudioClip());
        GameObject plate = new GameObject("BumperPlate");
        plate.transform.SetParent(car.transform, false);
        plate.transform.localPosition = new Vector3(0, 0, 1.2f);
        BoxCollider trigger = plate.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.size = new Vector3(1, 0.5f, plateDepth);
        plate.AddComponent<CarBumperPlate>();
        return car;
    }

    static void Track(params int[] joined)
    {
        // Build gets no player numbers here, so the cars are the only objects named "Player" plus
        // a number.
        Arena.Build();
        foreach (int p in joined) NewCar(p, new Vector3(p * 10, 0, 0));
    }

    static Car CarOf(int p) { return Arena.Find(p).GetComponent<Car>(); }

    [Fact]
    public void ThrottleDrivesSteersAndBumpersPushOrKill()
    {
        Game.Fresh("RoadKill", 1, 2);
        Track(1, 2);
        Host.Frame();
        Host.SetAxis("Vertical_Player1", 1);
        Host.Run(1);
        Assert.True(Arena.Find(1).transform.position.z > 1);
        Host.SetAxis("Horizontal_Player1", 1);
        Host.Run(0.5f);
        // Half a second of full steering turns the car to a heading between 60 and 70 degrees.
        Assert.InRange(Arena.Find(1).transform.eulerAngles.y, 60, 70);

        // A slow nudge pushes the other car and halves this one's speed.
        Game.Fresh("RoadKill", 1, 2);
        Arena.Build();
        NewCar(1, Vector3.zero);
        NewCar(2, new Vector3(0, 0, 3));
        Host.Frame();
        Host.Press("ActionA_Player1");
        while (CarOf(2).Velocity == Vector3.zero && Time.time < 3) Host.Frame();
        // A slow hit pushes car 2 forward at a z speed between 0 and 20.
        Assert.True(CarOf(2).Velocity.z > 0 && CarOf(2).Velocity.z < 20);
        Host.Run(1);
        Assert.True(Arena.Find(2).transform.position.z > 3.5f);

        // A hard hit kills: the car explodes, hides, and comes back at its start after 2 s.
        Arena.Find(2).transform.position = new Vector3(0, 0, 40);
        while (CarOf(2).enabled && Time.time < 6) Host.Frame();
        Assert.True(CarOf(1).Velocity.magnitude >= 10);
        Host.Frame();
        // Child 0 is the bumper plate, the car's only child, and it is hidden on the kill.
        Assert.False(Arena.Find(2).transform.GetChild(0).gameObject.activeSelf);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Assert.Single(Host.Played);
        Host.Release("ActionA_Player1");
        Host.Run(2.1f);
        Assert.True(CarOf(2).enabled);
        // The car comes back at (0, 0, 3), where it was built, not at z = 40 where it died.
        Game.Near(new Vector3(0, 0, 3), Arena.Find(2).transform.position);
        Assert.NotNull(GameObject.Find("Respawn(Clone)"));
    }

    [Fact]
    public void DrivingRulesBrakeJoystickPlatesAndFalling()
    {
        Game.Fresh("RoadRace", 1, 2);
        Arena.Build();
        NewCar(1, Vector3.zero, 0, 2);
        NewCar(2, new Vector3(0, 0, 3), 180, 2);
        CheckpointCheckers.SetPlayers();
        Host.Frame();

        // Face to face the plates touch first, so neither car pushes the other.
        Host.Press("ActionA_Player1");
        Host.Run(1.5f);
        Assert.Equal(Vector3.zero, CarOf(2).Velocity);
        Assert.True(CarOf(1).enabled && CarOf(2).enabled);
        Host.Release("ActionA_Player1");
        Host.Run(2);

        // A joystick named for the player blocks the stick's throttle, not A; B or pulling back reverses.
        Host.Joysticks = new[] { "Pad" };
        Arena.Find(1).transform.position = new Vector3(50, 0, 0);
        CarOf(1).Velocity = Vector3.zero;
        Host.SetAxis("Vertical_Player1", 1);
        Host.Run(0.5f);
        // With the joystick list set, the stick's throttle gives no movement at all.
        Assert.Equal(Vector3.zero, CarOf(1).Velocity);
        Host.SetAxis("Vertical_Player1", 0);
        Host.Press("ActionB_Player1");
        Host.Run(0.5f);
        // Holding B drives the car backwards, toward -z.
        Assert.True(CarOf(1).Velocity.z < 0);
        Host.Release("ActionB_Player1");

        CheckpointCheckers.GiveCheckPoint(2);
        Arena.Find(2).transform.position = new Vector3(0, -11, 0);
        Host.Run(0.05f);
        // Dropping to y = -11 sends car 2 back to its start and clears its checkpoint within 0.05
        // s.
        Game.Near(new Vector3(0, 0, 3), Arena.Find(2).transform.position);
        Assert.False(CheckpointCheckers.getIfCharacterhavePassed(2));
    }

    [Fact]
    public void CrittersSpawnFleeAndGiveAPointWhenRunOver()
    {
        Game.Fresh("RoadKill", 1, 2);
        Track(1, 2);
        GameObject critter = Host.Prefab("Critter");
        critter.AddComponent<Rigidbody>();
        critter.AddComponent<SphereCollider>().isTrigger = true;
        critter.AddComponent<CritterAI>();
        // Running a critter over is expected to leave a flat body at y = 0.45 and play one sound.
        Host.Set(critter.AddComponent<CritterHit>(), "bodyFlat", Host.Prefab("FlatBody"));
        Host.Set(critter.GetComponent<CritterHit>(), "audioHitSound", new AudioClip());
        Host.Set(critter.AddComponent<CritterDespawn>(), "timeToDespawn", 3f);
        GameObject field = new GameObject("Critters");
        field.transform.position = new Vector3(0, 0, 100);
        CritterSpawner spawner = field.AddComponent<CritterSpawner>();
        Host.Set(spawner, "critterPrefab", critter);
        Host.Set(spawner, "spawnRadius", 5f);
        Host.Set(spawner, "spawnIntervalSeconds", 1f);
        RoadkillWin win = new GameObject("Win").AddComponent<RoadkillWin>();
        Host.Set(win, "scoreMotor", Arena.Score);
        Host.Set(win, "playingTime", 4f);
        Host.Run(1.05f);

        // After 1.05 s at a 1 s interval, exactly one critter exists. It is a child of the spawner
        // and lies within the 5-unit radius.
        Assert.Equal(1, field.transform.childCount);
        Transform spawned = field.transform.GetChild(0);
        Assert.True(Vector3.Distance(spawned.position, field.transform.position) <= 5);
        Vector3 before = spawned.position;
        // The car is placed 2 units to the critter's +x side, so the critter is expected to flee
        // toward -x.
        Arena.Find(1).transform.position = before + new Vector3(2, 0, 0);
        Host.Run(0.5f);
        Assert.True(spawned.position.x < before.x);

        Arena.Find(1).transform.position = spawned.position;
        Host.Run(0.05f);
        Assert.Equal(1, Arena.Score.GetPoints(1));
        Assert.True(spawned == null);
        Assert.Equal(0.45f, GameObject.Find("FlatBody(Clone)").transform.position.y);
        Assert.Single(Host.Played);

        // Critters left alone sink and go; the round ends once with a winner.
        Arena.Find(1).transform.position = new Vector3(0, 0, -100);
        // By about 4.1 s the 4 s playing time is over, and player 1, with the only point, is named
        // winner.
        Host.Run(2.5f);
        Assert.True(Arena.Score.winnerText.enabled);
        Assert.Equal("WOODS WINS!", Arena.Score.winnerText.text);
        Transform oldest = field.transform.GetChild(0);
        // After 3.5 more seconds the oldest critter is gone, past its 3 s despawn time.
        Host.Run(3.5f);
        Assert.True(oldest == null);
    }

    [Fact]
    public void ALapCountsOnlyAfterTheCheckpointAndLapsWin()
    {
        Game.Fresh("RoadRace", 1, 2);
        Track(1, 2);
        GameObject finish = new GameObject("Finish");
        finish.AddComponent<BoxCollider>().isTrigger = true;
        Laps laps = finish.AddComponent<Laps>();
        Host.Set(laps, "scoreMotor", Arena.Score);
        Host.Set(laps, "winScore", 2);
        GameObject checkpoint = new GameObject("Checkpoint");
        checkpoint.transform.position = new Vector3(0, 0, 50);
        checkpoint.AddComponent<BoxCollider>().isTrigger = true;
        checkpoint.AddComponent<CheckPoint>();
        Host.Frame();

        // Moves the car into the gate for one step, then out to (car × 10, 0, 20), so each call
        // counts as a separate entry.
        void Pass(int car, GameObject gate)
        {
            Arena.Find(car).transform.position = gate.transform.position;
            Host.Run(0.05f);
            Arena.Find(car).transform.position = new Vector3(car * 10, 0, 20);
            Host.Run(0.05f);
        }
        Pass(2, finish);
        // A finish crossing before any checkpoint scores nothing.
        Assert.Equal(0, Arena.Score.GetPoints(2));
        Pass(2, checkpoint);
        Pass(2, finish);
        // A second finish crossing without a checkpoint in between adds nothing, so the total
        // stays at 1.
        Pass(2, finish);
        Assert.Equal(1, Arena.Score.GetPoints(2));
        // Car 1 passing the checkpoint does not count for car 2, which still needs its own pass.
        Pass(1, checkpoint);
        Pass(2, checkpoint);
        Pass(2, finish);
        // Car 2's second lap reaches winScore 2 and ends the race.
        Assert.Equal("BJORN WINS!", Arena.Score.winnerText.text);
    }

    [Fact]
    public void TheStandardAssetsCarDrivesAndItsPartsFollow()
    {
        Game.Fresh("Showroom");
        GameObject car = new GameObject("Car");
        CarController controller = car.AddComponent<CarController>();
        car.AddComponent<CarUserControl>();
        GameObject guard = new GameObject("Mudguard");
        guard.transform.SetParent(car.transform, false);
        guard.AddComponent<Mudguard>().carController = controller;
        GameObject wheel = new GameObject("Wheel");
        wheel.transform.SetParent(car.transform, false);
        GameObject hub = new GameObject("Hub");
        hub.transform.SetParent(car.transform, false);
        hub.AddComponent<Suspension>().wheel = wheel;
        GameObject holder = new GameObject("SkidHolder");
        holder.transform.SetParent(car.transform, false);
        GameObject skid = new GameObject("Skid");
        skid.transform.SetParent(holder.transform, false);
        Host.Set(skid.AddComponent<SkidTrail>(), "m_PersistTime", 1f);
        Host.Frame();

        Host.SetAxis("Vertical", 1);
        Host.Run(1);
        Assert.True(car.transform.position.z > 2);
        Host.SetAxis("Horizontal", -1);
        Host.Run(0.5f);
        // Full left input gives a steer angle of -25, and the heading wraps below 360, which reads
        // as more than 180 degrees.
        Assert.Equal(-25, controller.CurrentSteerAngle);
        Assert.True(car.transform.eulerAngles.y > 180);
        // The mudguard turns with the steer angle: -25 shows as 335 degrees.
        Game.Near(new Vector3(0, 335, 0), guard.transform.localRotation.eulerAngles);
        Host.SetAxis("Vertical", 0);
        Host.SetAxis("Jump", 1);
        // With the throttle released, two seconds on the Jump axis bring the car to a full stop.
        Host.Run(2);
        Assert.Equal(0, car.GetComponent<Rigidbody>().velocity.magnitude);

        wheel.transform.localPosition = new Vector3(0, -0.1f, 0);
        Host.Frame();
        // The hub follows the wheel's local position after one frame.
        Game.Near(new Vector3(0, -0.1f, 0), hub.transform.localPosition);

        // Unparented, the skid trail lasts its 1 s persist time: it still exists at 0.9 s and is
        // gone by 1.1 s.
        holder.transform.SetParent(null);
        Host.Run(0.9f);
        Assert.False(skid == null);
        Host.Run(0.2f);
        Assert.True(skid == null);
    }
}
