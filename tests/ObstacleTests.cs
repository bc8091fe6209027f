/*
 * Tests for the driftkhana obstacles on the minimal level that ObstacleScene builds. The
 * constructor boots, steps, builds the level and steps again, so the player car exists before any
 * test uses it. Each test places an obstacle and drives the car by setting its velocity, wheel
 * slip and rotation. It delivers trigger and collision messages with SendMessage, as physics
 * would. It then reads the points, the popup text, the obstacle's state and colours, and stat
 * counters.
 */
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;

public class ObstacleTests : GameTest
{
    readonly ObstacleLevel level;

    public ObstacleTests()
    {
        Boot();
        EngineLoop.Step();
        level = ObstacleScene.BuildLevel();
        EngineLoop.Step();
    }

    // Points banked plus the running combo, before its multiplier.
    int Points { get { return level.pointsManager.totalPoints + level.pointsManager.currentDriftPoints; } }

    /// <summary>
    /// Rejects any line that contains "Exception" anywhere, not only at its start.
    /// </summary>
    static void NoExceptions()
    {
        Assert.DoesNotContain(Debug.Lines, l => l.Contains("Exception"));
    }

    /// <summary>
    /// Sends the message with the car's collider as the argument, as Unity would on contact.
    /// </summary>
    static void Enter(Component obstacle, string message = "OnTriggerEnter")
    {
        obstacle.SendMessage(message, ObstacleScene.CarCollider());
    }

    /// <summary>
    /// The obstacle's trigger collider is on the obstacle's own object. One step lets its start-up
    /// run before the test uses it.
    /// </summary>
    static T Place<T>() where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.AddComponent<Collider>().isTrigger = true;
        T obstacle = go.AddComponent<T>();
        EngineLoop.Step();
        return obstacle;
    }

    [Fact]
    public void BonusBlockPaysOnceCountsTheStatAndShowsThePopup()
    {
        // The popup needs a TextMesh and a renderer for both the bonus and the trick line.
        GameObject popup = new GameObject("BonusDisplay");
        BonusDisplay display = popup.AddComponent<BonusDisplay>();
        display.textMeshBonus = ObstacleScene.Child(popup, "Bonus").AddComponent<TextMesh>();
        display.textMeshBonus.gameObject.AddComponent<MeshRenderer>();
        display.textMeshTrick = ObstacleScene.Child(popup, "Trick").AddComponent<TextMesh>();
        display.textMeshTrick.gameObject.AddComponent<MeshRenderer>();
        BonusBlock block = Place<BonusBlock>();

        // The second entry pays nothing. The test expects 100 points, a disabled collider, "+100"
        // on the popup and one smash counted after a step.
        Enter(block);
        Enter(block);
        EngineLoop.Step();

        Assert.Equal(100, Points);
        Assert.False(block.GetComponent<Collider>().enabled);
        Assert.Equal("+100", display.textMeshBonus.text);
        Assert.Equal(1, SteamStandIn.GetStatInt(GameStatNames.BlocksSmashedCount));
        NoExceptions();
    }

    [Fact]
    public void BonusBlockOutsideAnEventStillCountsTheSmash()
    {
        // The collider is fetched before the level manager is cleared, because CarCollider reaches
        // the car through GameEntryPoint.levelManager.
        Collider car = ObstacleScene.CarCollider();
        GameEntryPoint.levelManager = null;
        BonusBlock block = Place<BonusBlock>();

        block.SendMessage("OnTriggerEnter", car);
        EngineLoop.Step();

        Assert.Equal(1, SteamStandIn.GetStatInt(GameStatNames.BlocksSmashedCount));
        NoExceptions();
    }

    [Fact]
    public void BlockChallengeAddsItsPoint()
    {
        BlockChallenge block = Place<BlockChallenge>();

        // Two entries pay a single point.
        Enter(block);
        Enter(block);

        Assert.Equal(1, Points);
        Assert.Equal("+1", BonusDisplay.bonusAmount);
        NoExceptions();
    }

    [Fact]
    public void ClippingPointPaysTheBestClosenessOnExitThenCoolsDown()
    {
        GameObject root;
        // Registered so the target can turn back to red when the cooldown ends.
        Resources.Register("Materials/Red", new Material(Shader.Find("Diffuse")) { color = Color.red });
        LevelClippingPoint point = ObstacleScene.Obstacle<LevelClippingPoint>(out root);
        EngineLoop.Step();
        DirectionChecker.state = DirectionChecker.STATE.CORRECT_DIRECTION;
        // The car is placed 1 unit along x from the trigger's position.
        level.playerManager.PlayerObject.transform.position = point.transform.position + new Vector3(1f, 0f, 0f);

        ObstacleScene.Slide(10f, 5f);
        Enter(point, "OnTriggerStay");      // closeness 8 - 1 = 7: 10 * 7 * 10 = 700
        ObstacleScene.Slide(5f, 5f);
        Enter(point, "OnTriggerStay");      // lower, the best stays
        Enter(point, "OnTriggerExit");

        Assert.Equal(700, Points);
        Assert.Equal("+700", BonusDisplay.bonusAmount);
        // After the exit the point cools down, and a second pass during cooldown adds nothing. The
        // target is white at 2 s and back to idle and red after 6 s more.
        Assert.Equal(GymkhanaObstacle.CURRENT_STATE.COOLDOWN, point.currentState);

        ObstacleScene.Slide(10f, 5f);
        Enter(point, "OnTriggerStay");
        Enter(point, "OnTriggerExit");
        Assert.Equal(700, Points);
        EngineLoop.Run(2f);
        Assert.Equal(Color.white, root.transform.Find("Target").GetComponent<MeshRenderer>().material.color);

        EngineLoop.Run(6f);
        Assert.Equal(GymkhanaObstacle.CURRENT_STATE.IDLE, point.currentState);
        Assert.Equal(Color.red, root.transform.Find("Target").GetComponent<MeshRenderer>().material.color);
        NoExceptions();
    }

    [Fact]
    public void ClippingPointPaysNothingTheWrongWayOrWithoutSliding()
    {
        GameObject root;
        LevelClippingPoint point = ObstacleScene.Obstacle<LevelClippingPoint>(out root);
        EngineLoop.Step();
        level.playerManager.PlayerObject.transform.position = point.transform.position;

        DirectionChecker.state = DirectionChecker.STATE.CORRECT_DIRECTION;
        ObstacleScene.Slide(4f, 20f);        // grip: not sideways enough
        Enter(point, "OnTriggerStay");
        Enter(point, "OnTriggerExit");
        Assert.Equal(GymkhanaObstacle.CURRENT_STATE.IDLE, point.currentState);

        // Sliding the wrong way pays nothing but still puts the point into cooldown.
        DirectionChecker.state = DirectionChecker.STATE.WRONG_DIRECTION;
        ObstacleScene.Slide(10f, 5f);
        Enter(point, "OnTriggerStay");
        Enter(point, "OnTriggerExit");

        Assert.Equal(0, Points);
        Assert.Equal(GymkhanaObstacle.CURRENT_STATE.COOLDOWN, point.currentState);
        NoExceptions();
    }

    [Fact]
    public void DonutNeedsAFullTurnWhileSliding()
    {
        GameObject root;
        LevelDonut donut = ObstacleScene.Obstacle<LevelDonut>(out root);
        EngineLoop.Step();
        Enter(donut);

        ObstacleScene.Slide(10f, 5f, slip: 1f);    // no wheel slipping: no progress
        for (int i = 0; i < 20; i++) ObstacleScene.StayTurning(donut, 2f);
        Assert.Equal(0f, donut.CurrentAngleGameObject.transform.localScale.x);

        ObstacleScene.Slide(10f, 5f, slip: 4f);
        // 178 turns of 2° each add 356°. The expected fill is 355/360 to two decimals, with no
        // points yet.
        for (int i = 0; i < 178; i++) ObstacleScene.StayTurning(donut, 2f);
        Assert.Equal(0, Points);
        Assert.Equal(355f / 360f, donut.CurrentAngleGameObject.transform.localScale.x, 2);

        // Three more turns pass the full circle and pay 5000. The score display shows 5000 times
        // the current multiplier, and the donut stat is counted after a step.
        for (int i = 0; i < 3; i++) ObstacleScene.StayTurning(donut, 2f);
        Assert.Equal(5000, Points);
        Assert.Equal("" + 5000 * level.pointsManager.GetMultiplier(), root.transform.Find("ScoreDisplay").GetComponent<TextMesh>().text);
        EngineLoop.Step();
        Assert.Equal(1, SteamStandIn.GetStatInt(GameStatNames.DonutCount));

        // Another stay after completion finds cooldown. The target is white after 1.5 s and the
        // donut idle after 8 s more.
        Enter(donut, "OnTriggerStay");
        Assert.Equal(GymkhanaObstacle.CURRENT_STATE.COOLDOWN, donut.currentState);
        EngineLoop.Run(1.5f);
        Assert.Equal(Color.white, root.transform.Find("Target").GetComponent<MeshRenderer>().material.color);
        EngineLoop.Run(8f);
        Assert.Equal(GymkhanaObstacle.CURRENT_STATE.IDLE, donut.currentState);
        NoExceptions();
    }

    [Fact]
    public void DonutProgressIsWipedByAHardHit()
    {
        GameObject root;
        LevelDonut donut = ObstacleScene.Obstacle<LevelDonut>(out root);
        EngineLoop.Step();
        Enter(donut);
        ObstacleScene.Slide(10f, 5f, slip: 4f);
        for (int i = 0; i < 100; i++) ObstacleScene.StayTurning(donut, 2f);

        // A hit with relative speed 8 clears progress. Without it, the 200° before and the 200°
        // after would pass a full turn, yet no points are paid.
        donut.SendMessage("OnCollisionEnter", new Collision { collider = ObstacleScene.CarCollider(), relativeVelocity = new Vector3(8f, 0f, 0f) });
        for (int i = 0; i < 100; i++) ObstacleScene.StayTurning(donut, 2f);

        Assert.Equal(0, Points);
        NoExceptions();
    }

    [Fact]
    public void DonutChallengeTurnsAtSpeedForItsPoints()
    {
        GameObject root;
        DonutChallenge donut = ObstacleScene.Obstacle<DonutChallenge>(out root);
        // The test assigns the display and indicator objects on the challenge itself.
        donut.textDisplay = root.transform.Find("ScoreDisplay").GetComponent<TextMesh>();
        donut.TargetGameObject = root.transform.Find("Target").gameObject;
        donut.CurrentAngleGameObject = root.transform.Find("CurrentAngle").gameObject;
        EngineLoop.Step();
        Enter(donut);

        ObstacleScene.Slide(15f, 0f);
        // Ten 10° turns at sideways speed 15 still show "0°".
        for (int i = 0; i < 10; i++) ObstacleScene.StayTurning(donut, 10f);
        Assert.Equal("0°", donut.textDisplay.text);
        ObstacleScene.Slide(17f, 0f);       // the turn made too slowly is not counted
        for (int i = 0; i < 35; i++) ObstacleScene.StayTurning(donut, 10f);
        Assert.Equal(0, Points);
        // After 35 turns at speed 17, two more pay 100. The state is COMPLETE at 1 s and back to
        // IDLE 2.5 s later.
        for (int i = 0; i < 2; i++) ObstacleScene.StayTurning(donut, 10f);

        Assert.Equal(100, Points);
        Assert.Equal("+100", BonusDisplay.bonusAmount);
        EngineLoop.Run(1f);
        Assert.Equal(DonutChallenge.CURRENT_STATE.COMPLETE, donut.currentState);
        EngineLoop.Run(2.5f);
        Assert.Equal(DonutChallenge.CURRENT_STATE.IDLE, donut.currentState);
        NoExceptions();
    }

    [Fact]
    public void SpinZoneCompletesAFullSpin()
    {
        GameObject root;
        LevelSpinZone zone = ObstacleScene.Obstacle<LevelSpinZone>(out root);
        EngineLoop.Step();
        Enter(zone);
        ObstacleScene.Slide(0f, 3f, slip: 3f);
        // 182 turns of 2° each make 364° and pay 3000, shown as "3000" on the score display.
        for (int i = 0; i < 182; i++) ObstacleScene.StayTurning(zone, 2f);

        Assert.Equal(3000, Points);
        Assert.Equal("3000", root.transform.Find("ScoreDisplay").GetComponent<TextMesh>().text);
        EngineLoop.Step();
        Assert.Equal(1, SteamStandIn.GetStatInt(GameStatNames.SpinZoneCount));
        NoExceptions();
    }

    /// <summary>
    /// The dots exist before DriftLine is added. The helper ends with the car sliding sideways in
    /// the correct direction, so dot entries count.
    /// </summary>
    DriftLine BuildDriftLine(int dots)
    {
        GameObject line = new GameObject("DriftLine");
        for (int i = 0; i < dots; i++)
        {
            GameObject dot = ObstacleScene.Child(line, "Dot" + i);
            dot.AddComponent<SpriteRenderer>();
            dot.AddComponent<SphereCollider>().isTrigger = true;
            dot.AddComponent<DriftLineDot>();
        }
        DriftLine driftLine = line.AddComponent<DriftLine>();
        EngineLoop.Step();
        DirectionChecker.state = DirectionChecker.STATE.CORRECT_DIRECTION;
        ObstacleScene.Slide(10f, 5f);
        return driftLine;
    }

    [Fact]
    public void DriftLineThroughEveryDotPaysThePerfectBonusAndResetsOnANewLap()
    {
        DriftLine line = BuildDriftLine(3);

        foreach (DriftLineDot dot in line.childrenDots) Enter(dot);
        EngineLoop.Step();

        // Three dots give 300 + 20 * 3 = 360, doubled to 720 and shown as "+360 X2". All dot
        // colliders are then off.
        Assert.Equal(2 * (300 + 20 * 3), Points);
        Assert.Equal("+360 X2", BonusDisplay.bonusAmount);
        Assert.Equal(1, SteamStandIn.GetStatInt(GameStatNames.PerfectDriftLineCount));
        Assert.All(line.childrenDots, d => Assert.False(d.GetComponent<Collider>().enabled));

        // Moving to lap 2 must turn the dot colliders back on within 0.5 s and restore the default
        // colour.
        level.currentLap = 2;
        EngineLoop.Run(0.5f);
        Assert.All(line.childrenDots, d => Assert.True(d.GetComponent<Collider>().enabled));
        Assert.Equal(line.defaultColor.g, line.childrenDots[0].GetComponent<SpriteRenderer>().color.g, 3);
        NoExceptions();
    }

    [Fact]
    public void DriftLinePartlyDriftedPaysWhenTheWindowRunsOut()
    {
        DriftLine line = BuildDriftLine(4);
        // Of four dots, the second is entered the wrong way and the third with too little sideways
        // speed.
        Enter(line.childrenDots[0]);
        DirectionChecker.state = DirectionChecker.STATE.WRONG_DIRECTION;
        Enter(line.childrenDots[1]);
        DirectionChecker.state = DirectionChecker.STATE.CORRECT_DIRECTION;
        ObstacleScene.Slide(2f, 20f);
        Enter(line.childrenDots[2]);
        ObstacleScene.Slide(10f, 5f);
        Enter(line.childrenDots[3]);

        // Nothing is paid at 0.9 s; 220 is paid by 1.1 s.
        EngineLoop.Run(0.9f);
        Assert.Equal(0, Points);
        EngineLoop.Run(0.2f);
        Assert.Equal(220, Points);
        Assert.Equal("+220", BonusDisplay.bonusAmount);
        NoExceptions();
    }

    [Fact]
    public void BellAndGongScoreOncePerTwoSeconds()
    {
        BellChallenge bell = Place<BellChallenge>();
        Gong gong = Place<Gong>();
        Collision hit = new Collision { collider = ObstacleScene.CarCollider(), relativeVelocity = new Vector3(5f, 0f, 0f) };

        bell.SendMessage("OnCollisionEnter", hit);
        gong.SendMessage("OnCollisionEnter", hit);
        bell.SendMessage("OnCollisionEnter", hit);
        gong.SendMessage("OnCollisionEnter", hit);
        // The first bell and gong hits pay 20 together, and the repeats within 2 s pay nothing.
        Assert.Equal(20, Points);

        EngineLoop.Run(2.1f);
        bell.SendMessage("OnCollisionEnter", hit);
        gong.SendMessage("OnCollisionEnter", new Collision { collider = hit.collider, relativeVelocity = new Vector3(3f, 0f, 0f) });
        // After 2.1 s the bell pays again, bringing the total to 30. The gong hit at relative
        // speed 3 adds nothing.
        Assert.Equal(30, Points);
        NoExceptions();
    }

    [Fact]
    public void SpeedTrapPaysBySpeed()
    {
        SpeedTrap trap = Place<SpeedTrap>();
        // A speed of 20 units is expected to pay 25.
        level.playerManager.playerRigidBody.velocity = new Vector3(-20f, 0f, 0f);

        Enter(trap);

        Assert.Equal(25, Points);
        Assert.Equal("+25", BonusDisplay.bonusAmount);
        NoExceptions();
    }

    [Fact]
    public void NearMissSlowsTimeAndRestoresIt()
    {
        ProximitySensor sensor = Place<ProximitySensor>();
        GameObject wall = new GameObject("Wall");
        wall.tag = "SolidObject";
        Collider solid = wall.AddComponent<Collider>();
        // At speed 45, a SolidObject entering the sensor must bring time scale below 0.2 within
        // 0.5 s. Exiting must restore it to 1 within 1 s.
        level.playerManager.playerRigidBody.velocity = new Vector3(45f, 0f, 0f);

        sensor.SendMessage("OnTriggerEnter", solid);
        EngineLoop.Run(0.5f);
        Assert.True(ProximitySensor.isInProximity);
        Assert.True(Time.timeScale < 0.2f);

        sensor.SendMessage("OnTriggerExit", solid);
        EngineLoop.Run(1f);
        Assert.False(ProximitySensor.isInProximity);
        Assert.Equal(1f, Time.timeScale);

        sensor.SendMessage("OnTriggerEnter", solid);
        EngineLoop.Run(0.5f);
        sensor.SendMessage("OnTriggerExit", solid);
        EngineLoop.Run(0.1f);
        sensor.SendMessage("OnTriggerEnter", solid);    // the next wall while time speeds up keeps it slow
        EngineLoop.Run(1f);
        Assert.True(ProximitySensor.isInProximity);
        Assert.True(Time.timeScale < 0.2f);

        // An exit followed by an immediate entry keeps the near miss going until the speed drops.
        sensor.SendMessage("OnTriggerExit", solid);
        sensor.SendMessage("OnTriggerEnter", solid);
        EngineLoop.Run(0.05f);
        level.playerManager.playerRigidBody.velocity = new Vector3(20f, 0f, 0f);
        sensor.SendMessage("OnTriggerStay", solid);     // too slow while time still slows down
        EngineLoop.Run(1f);
        Assert.False(ProximitySensor.isInProximity);
        Assert.Equal(1f, Time.timeScale);
        NoExceptions();
    }
}
