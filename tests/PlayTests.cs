/*
 * Drives gameplay components through the scripted engine. The player is made by Player() after
 * Controls(), and tests press keys, advance frames and send trigger messages directly in place of
 * physics contacts. Push zones and boxes, the piston shooter with the seesaw, the piston body, the
 * level exit and the time platform with its echo are each built in Engine.Build. They are checked
 * through positions, velocities, animator flags and recording state. Platform() is shared by the
 * last three tests and returns a time platform together with the FollowSpline on its echo; those
 * tests rely on F starting a recording only on a platform and ending it with a jump back.
 */
using System.Linq;
using FMODUnity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayTests : Host
{
    [Fact]
    public void PlayerWalksAndPushesABoxUnlessRewindingOrBlocked()
    {
        Controls();
        Playermovement player = Player();
        Collider collider = player.GetComponent<Collider>();
        BlockPushZone zone = null;
        Engine.Build(() =>
        {
            GameObject box = Make("Box");
            box.AddComponent<Rigidbody>();
            box.AddComponent<Box>();
            // The box gets a NegZ zone and its opposing PosZ zone; Set writes the direction field
            // by name.
            zone = Make("NegZ", box).AddComponent<BlockPushZone>().Set("direction", BlockPushZone.PushDirection.NegZ);
            zone.opposingPushzone = Make("PosZ", box).AddComponent<BlockPushZone>().Set("direction", BlockPushZone.PushDirection.PosZ);
        });
        Rigidbody body = zone.GetComponentInParent<Rigidbody>();
        // Holding W for 10 frames must carry the player to z 1.2, to three decimals, with IsMoving
        // set.
        Engine.Press(KeyCode.W);
        Engine.Frames(10);
        Assert.Equal(1.2f, player.transform.position.z, 3);
        Assert.True(player.animator.GetBool("IsMoving"));
        // Entering the NegZ zone must give the player a BoxVector of (0, 0, -1) and start the push
        // animation.
        zone.SendMessage("OnTriggerEnter", collider);
        Assert.Equal((V(0, 0, -1), true), (player.BoxVector, player.animator.GetBool("IsPushing")));
        // A stay while the player rewinds, or while the opposing zone reports a collision, must
        // leave the box still.
        player.GetComponent<PlayerRecording>().rewinding = true;
        zone.SendMessage("OnTriggerStay", collider);
        Assert.Equal(Vector3.zero, body.velocity);
        player.GetComponent<PlayerRecording>().rewinding = false;
        zone.opposingPushzone.isColliding = true;
        zone.SendMessage("OnTriggerStay", collider);
        Assert.Equal(Vector3.zero, body.velocity);
        zone.opposingPushzone.isColliding = false;
        // With both blocks lifted, a stay followed by 10 frames must move the box to z 1.2.
        zone.SendMessage("OnTriggerStay", collider);
        Engine.Frames(10);
        Assert.Equal(V(0, 0, 1.2f), body.transform.position);
        // Leaving the zone must clear both BoxVector and IsPushing.
        zone.SendMessage("OnTriggerExit", collider);
        Assert.Equal((Vector3.zero, false), (player.BoxVector, player.animator.GetBool("IsPushing")));
        // An echo, marked by its FollowSpline and moving at (0, 0, 1), also pushes: the box must
        // take a z velocity of 1.19, and the echo must be flagged as pushing.
        Rigidbody echo = Add<Rigidbody>();
        echo.velocity = V(0, 0, 1);
        zone.SendMessage("OnTriggerStay", echo.gameObject.AddComponent<FollowSpline>().gameObject.AddComponent<Collider>());
        Assert.Equal((V(0, 0, 1.19f), true), (body.velocity, echo.GetComponent<FollowSpline>().IsPushing));
    }

    [Fact]
    public void PistonLaunchesBodiesAndThePlayerAndSeesawPullsOnlyWhileShot()
    {
        Controls();
        Playermovement player = Player();
        Collider collider = player.GetComponent<Collider>();
        ForceatPoint shooter = null;
        Engine.Build(() =>
        {
            // Shooter sits under Piston with an Animation, a force of 10 and an upward
            // ShootingVector; Head is a child of the shooter.
            shooter = Make("Shooter", Make("Piston")).AddComponent<Animation>().gameObject.AddComponent<ForceatPoint>().Set("force", 10f);
            Make("Head", shooter.gameObject);
            shooter.ShootingVector = Vector3.up;
        });
        // The seesaw at z 5 is entered once before the player is shot.
        var seesaw = Add<Seesaw_attractor>();
        seesaw.strengh = 10;
        seesaw.transform.position = V(0, 0, 5);
        seesaw.SendMessage("OnTriggerEnter", collider);
        var crate = Add<Rigidbody>();
        // Entering the shooter, by a crate or by the player, starts the Piston clip. AddForce must
        // then give the crate (0, 10, 0), matching the force of 10 along ShootingVector, mark the
        // player as shot and fire StartJump.
        shooter.SendMessage("OnTriggerEnter", crate.gameObject.AddComponent<Collider>());
        shooter.SendMessage("OnTriggerEnter", collider);
        Assert.Equal("Piston", shooter.GetComponent<Animation>().playing);
        shooter.AddForce();
        Assert.Equal(V(0, 10, 0), crate.velocity);
        Assert.True(player.shotByPiston);
        Assert.Contains("StartJump", player.animator.triggers);
        Engine.Frames(5);
        // Within 5 frames the player must rise above 0.5. Entering the seesaw again must then pull
        // it past z 0.1.
        Assert.True(player.transform.position.y > 0.5f);
        seesaw.SendMessage("OnTriggerEnter", collider);
        Engine.Frames(5);
        Assert.True(player.transform.position.z > 0.1f);
        // After 100 frames the shot state must have ended.
        Engine.Frames(100);
        Assert.False(player.shotByPiston);
        shooter.AddForce();
        // Object.Destroy removes only the Playermovement component, and a later shot must not
        // leave UseAPiston set on the animator.
        Object.Destroy(player);
        Engine.Frames(100);
        Assert.False(player.animator.GetBool("UseAPiston"));
        piston piston = null;
        // A piston body with a box collider and a rigidbody is given a mesh-collider Floor. After
        // one frame it must move in negative z, and three frames later it must have stopped.
        Engine.Build(() => (piston = Make().AddComponent<BoxCollider>().gameObject.AddComponent<Rigidbody>().gameObject.AddComponent<piston>()).Floor = Make().AddComponent<MeshCollider>().gameObject);
        Engine.Frame();
        Assert.True(piston.rb.velocity.z < 0);
        Engine.Frames(3);
        Assert.Equal(Vector3.zero, piston.rb.velocity);
    }

    [Fact]
    public void LevelExitWalksThePlayerOutAndFadesToTheNextScene()
    {
        Controls();
        Fader();
        // Level 4 is built with the player, a MainCamera orbit and the exit trigger.
        Load(4, () =>
        {
            Player();
            Add<bl_CameraOrbit>().tag = "MainCamera";
            Add<LoadSceneOnEnter>();
        });
        Playermovement player = Object.FindObjectOfType<Playermovement>();
        var exit = Object.FindObjectOfType<LoadSceneOnEnter>();
        // The exit is entered twice, yet only one Fade_Out trigger may be sent.
        exit.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        exit.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
        // Over 10 frames the player and the camera orbit must be disabled, and the player must
        // walk to z -1.2.
        Engine.Frames(10);
        Assert.False(player.enabled || Object.FindObjectOfType<bl_CameraOrbit>().enabled);
        Assert.Equal(V(0, 0, -1.2f), player.transform.position);
        Assert.Equal(1, FadeBetweenScenes.instance.GetComponent<Animator>().triggers.Count(t => t == "Fade_Out"));
        // Level 5 is registered just before the change, and the scene after the fade must be build
        // index 5.
        Engine.AddScene(5, "Level5", () => { });
        ChangeScene();
        Assert.Equal(5, SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Builds an echo body with a kinematic Rigidbody, an Animation, a FollowSpline whose animator
    /// field is a new Animator on the body, and a Mesh child. It then builds a TimePlatform that
    /// owns that echo, and the out parameter hands back the echo's FollowSpline.
    /// </summary>
    static TimePlatform Platform(out FollowSpline echo)
    {
        TimePlatform platform = null;
        FollowSpline spline = null;
        Engine.Build(() =>
        {
            GameObject body = Make("Echo");
            body.AddComponent<Rigidbody>().isKinematic = true;
            body.AddComponent<Animation>();
            spline = body.AddComponent<FollowSpline>().Set("animator", Add<Animator>(body));
            spline.Mesh = Make("Mesh", body);
            platform = Add<TimePlatform>();
            platform.belongingEcho = body;
        });
        echo = spline;
        return platform;
    }

    [Fact]
    public void RecordedWalkIsReplayedByTheEchoAfterTheTimeJump()
    {
        Controls();
        Playermovement player = Player();
        TimePlatform platform = Platform(out FollowSpline echo);
        // Standing on the platform lets F start recording. Twenty frames of D, plus one frame
        // after release, must take the player past x 2.
        platform.SendMessage("OnTriggerStay", player.GetComponent<Collider>());
        Tap(KeyCode.F);
        Engine.Press(KeyCode.D);
        Engine.Frames(20);
        Engine.Release(KeyCode.D);
        Engine.Frame();
        Vector3 end = player.transform.position;
        Assert.True(end.x > 2);
        // The second F still works after leaving the platform: the player must jump back to the
        // origin, and recording must stop.
        platform.SendMessage("OnTriggerExit", player.GetComponent<Collider>());
        Tap(KeyCode.F);
        Assert.Equal(Vector3.zero, player.transform.position);
        Assert.False(player.GetComponent<PlayerRecording>().recording);
        // The echo must wait at the origin for 90 frames and, by 150 frames, have replayed the
        // walk to the recorded end, then stop following.
        Engine.Frames(90);
        Assert.Equal(Vector3.zero, echo.transform.position);
        Engine.Frames(60);
        Assert.Equal(end, echo.transform.position);
        Assert.False(echo.allowtoFollow);
        // getColorOfPlatform must return the name of the Coloring value.
        platform.coloring = Coloring.darkBlue;
        Assert.Equal("darkBlue", platform.getColorOfPlatform());
    }

    [Fact]
    public void TimeJumpResetsRewindablesAndRestartsOtherEchoes()
    {
        Controls();
        Playermovement player = Player();
        TimePlatform platform = Platform(out _);
        // A second platform's echo gets a two-waypoint path, so it has something to restart.
        Platform(out FollowSpline other);
        other.splineVectors.Add(new EchoWaypoint(0, Vector3.zero));
        other.splineVectors.Add(new EchoWaypoint(1, Vector3.one));
        Box box = Add<Box>();
        box.transform.position = V(3, 0, 0);
        platform.SendMessage("OnTriggerStay", player.GetComponent<Collider>());
        Tap(KeyCode.F);
        // The box is moved after recording starts. The time jump must put it back at (3, 0, 0) and
        // set the other echo following again.
        box.transform.position = V(5, 0, 0);
        Tap(KeyCode.F);
        Assert.Equal(V(3, 0, 0), box.transform.position);
        Assert.True(other.allowtoFollow);
    }

    [Fact]
    public void RewindAwayFromAPlatformStartsNothing()
    {
        Controls();
        Playermovement player = Player();
        TimePlatform platform = Platform(out _);
        // Without a platform trigger, F must neither start recording nor add waypoints.
        Tap(KeyCode.F);
        Assert.False(player.GetComponent<PlayerRecording>().recording);
        Assert.Empty(platform.splineVectors);
    }
}
