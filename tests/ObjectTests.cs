/*
 * Tests for level objects that respond to ActivateObject and DeactivateObject: logic gates, doors
 * and their plates, gates, moving platforms and what rides on them, box physics helpers, the death
 * zone, the tracking shot, gears, timed enablers, the gecko, and the hover and rotation scripts.
 * Each test builds its objects, calls the activation methods directly or delivers Unity messages
 * such as OnTriggerEnter with SendMessage, runs frames, then reads animator triggers, positions
 * and the FMOD events recorded in RuntimeManager. Private fields are filled by Set, named by a
 * string, which returns the component so calls chain. The timing asserts fit a step of 0.02 s per
 * frame, 50 frames per second.
 */
using System.Linq;
using FMODUnity;
using UnityEngine;
using Xunit;

public class ObjectTests : Host
{
    /// <summary>
    /// Trigger names are set after the build but before the first frame; with AutoActivate the door
    /// opens on that frame.
    /// </summary>
    static Door Door(bool muted = false, bool auto = false)
    {
        Door door = null;
        Engine.Build(() => (door = Add<Door>().Set("isMuted", muted)).AutoActivate = auto);
        door.openAnimationTrigger = "Open";
        door.closeAnimationTrigger = "Close";
        Engine.Frame();
        return door;
    }

    [Fact]
    public void LogicGatesNeedAllInputsAndOnlyResponsiveOnesDrop()
    {
        // Both switch types run through the same steps, and only the final trigger list differs.
        foreach (Switchtype type in new[] { Switchtype.responsiv, Switchtype.permanent })
        {
            Box a = Add<Box>(), b = Add<Box>();
            // Muted, so this door records no sounds, as the door test shows for a muted door.
            Door door = Door(true);
            LogicGates gate = null;
            Engine.Build(() => (gate = Add<LogicGates>()).type = type);
            gate.input.AddRange(new[] { a.gameObject, b.gameObject });
            gate.output.Add(door.gameObject);
            Engine.Frame();
            var triggers = door.GetComponent<Animator>().triggers;
            // One of two inputs on: the door gets no trigger, since a gate needs every input.
            gate.ActivateObject(a);
            Assert.Empty(triggers);
            gate.ActivateObject(b);
            gate.DeactivateObject(a);
            // With both inputs the door opens; dropping one closes a responsive gate's door again
            // (Open, Close) while a permanent gate's door stays open (Open only).
            Assert.Equal(type == Switchtype.responsiv ? new[] { "Open", "Close" } : new[] { "Open" }, triggers);
        }
    }

    [Fact]
    public void DoorsOpenCloseWithSoundsAndPlatesStopThem()
    {
        Door door = Door();
        Animator animator = door.GetComponent<Animator>();
        // The door is driven with a null source object.
        door.ActivateObject(null);
        door.DeactivateObject(null);
        Assert.Equal(new[] { "Open", "Close" }, animator.triggers);
        Assert.Equal(new[] { "event:/Interactables/DoorOpen", "event:/Interactables/DoorClose" }, RuntimeManager.played);
        // With animator speed 0 a further ActivateObject adds no trigger.
        animator.speed = 0;
        door.ActivateObject(null);
        Assert.Equal(2, animator.triggers.Count);
        // A muted door with AutoActivate opens on its first frame without a sound, so played stays
        // at 2.
        Door(true, true);
        Assert.Equal(new[] { "Open" }, Object.FindObjectsOfType<Door>()[1].GetComponent<Animator>().triggers);
        Assert.Equal(2, RuntimeManager.played.Count);
        DoorPlateCollision plate = null;
        Engine.Build(() => (plate = Add<DoorPlateCollision>()).doorParent = door.gameObject);
        Engine.Frame();
        animator.SetFloat("doorLeftSpeed", 1);
        // A plain collider leaves doorLeftSpeed at 1; a Box entering the plate sets it to 0 and
        // the Box leaving sets it back to 1.
        plate.SendMessage("OnTriggerEnter", Add<Collider>());
        Assert.Equal(1, animator.GetFloat("doorLeftSpeed"));
        Collider box = Add<Box>().gameObject.AddComponent<Collider>();
        plate.SendMessage("OnTriggerEnter", box);
        Assert.Equal(0, animator.GetFloat("doorLeftSpeed"));
        plate.SendMessage("OnTriggerExit", box);
        Assert.Equal(1, animator.GetFloat("doorLeftSpeed"));
    }

    [Fact]
    public void GatePlaysForwardAndBackward()
    {
        // Builds an Animation holding a 3-second GateAnim clip next to the GateAnimation, with
        // autoActivate set by name.
        GateAnimation Gate(bool auto)
        {
            GateAnimation gate = null;
            Engine.Build(() =>
            {
                gate = Add<Animation>().gameObject.AddComponent<GateAnimation>().Set("autoActivate", auto);
                gate.GetComponent<Animation>().AddClip(new AnimationClip { length = 3 }, "GateAnim");
            });
            Engine.Frame();
            return gate;
        }
        GateAnimation gate = Gate(false);
        Animation animation = gate.GetComponent<Animation>();
        Assert.False(animation.isPlaying);
        // Activating plays the clip forward from time 0 at speed 1 and records the gate sound.
        gate.ActivateObject(null);
        Assert.Equal((1f, 0f, "GateAnim"), (animation["GateAnim"].speed, animation["GateAnim"].time, animation.playing));
        Assert.Equal("event:/Interactables/Gate", RuntimeManager.played.Single());
        // Deactivating plays it backward: speed -1 starting from the clip's end at 3 s.
        gate.DeactivateObject(null);
        Assert.Equal((-1f, 3f), (animation["GateAnim"].speed, animation["GateAnim"].time));
        // With autoActivate the gate starts playing on its first frame.
        Assert.True(Gate(true).GetComponent<Animation>().isPlaying);
    }

    /// <summary>
    /// Child 0 is the Target at (0,0,4) and child 1 the Platform that moves; waypoints are separate
    /// root objects at the given points, visited between the start and the target.
    /// </summary>
    static MovingPlatform Mover(bool looping, float wait, params Vector3[] waypoints)
    {
        MovingPlatform mover = null;
        Engine.Build(() =>
        {
            mover = Add<MovingPlatform>();
            GameObject target = Make("Target", mover.gameObject);
            target.AddComponent<MeshRenderer>();
            target.transform.position = V(0, 0, 4);
            mover.Set("platformTransform", Make("Platform", mover.gameObject).AddComponent<MeshRenderer>().transform)
                .Set("targetTransform", target.transform).Set("soundSource", Add<StudioEventEmitter>()).Set("looping", looping)
                .Set("waypoints", waypoints.Select(p => { var point = Make(); point.transform.position = p; return point.transform; }).ToArray());
            mover.waitTimeBeforeLoopBack = wait;
            mover.movementSpeed = 2;
        });
        return mover;
    }

    /// <summary>
    /// The moving platform is child 1, after Target.
    /// </summary>
    static Vector3 At(MovingPlatform mover) => mover.transform.GetChild(1).position;

    [Fact]
    public void PlatformMovesOnActivationThroughWaypointsAndReturnsOnDeactivate()
    {
        MovingPlatform mover = Mover(false, 0, V(2, 0, 0));
        Engine.Frames(5);
        // Without activation the platform stays at its start.
        Assert.Equal(Vector3.zero, At(mover));
        mover.ActivateObject(null);
        // The first leg is 2 units at speed 2, 1 s or 50 frames; the next leg to (0,0,4) is about
        // 4.47 units, about 2.24 s or 112 frames, inside the following 120.
        Engine.Frames(50);
        Assert.Equal(V(2, 0, 0), At(mover));
        Engine.Frames(120);
        Assert.Equal(V(0, 0, 4), At(mover));
        // Reaching the target records the finish sound.
        Assert.Contains("event:/Interactables/MovingPlatformFinish", RuntimeManager.played);
        mover.DeactivateObject(null);
        Engine.Frames(110);
        Assert.Equal(Vector3.zero, At(mover));
    }

    [Fact]
    public void LoopingPlatformWaitsAtTheEndsAndLoopsThroughItsWaypoints()
    {
        MovingPlatform mover = Mover(true, 0.5f, V(2, 0, 0));
        mover.ActivateObject(null);
        var path = Enumerable.Range(0, 600).Select(_ => { Engine.Frame(); return At(mover); }).ToList();
        // Over 600 frames the waypoint is hit exactly on 2 frames while the target shows on 50 to
        // 60 and the start on 24 to 30, so the platform pauses at the ends, with
        // waitTimeBeforeLoopBack 0.5 s being about 25 frames.
        Assert.Equal(2, path.Count(p => p == V(2, 0, 0)));
        Assert.InRange(path.Count(p => p == V(0, 0, 4)), 50, 60);
        Assert.InRange(path.Count(p => p == Vector3.zero), 24, 30);
    }

    [Fact]
    public void PlatformTimeJumpResetStopAndCarry()
    {
        // No waypoints, so the platform heads straight for the target.
        MovingPlatform mover = Mover(false, 0);
        Transform platform = mover.transform.GetChild(1);
        // SaveProperties stores the state; ResetPropertiestoTimeJump restores it, here the start
        // at zero after 25 frames of movement.
        mover.SaveProperties();
        mover.ActivateObject(null);
        Engine.Frames(25);
        mover.ResetPropertiestoTimeJump();
        Assert.Equal(Vector3.zero, At(mover));
        var check = Add<PlatformCollisionCheck>().Set("movingPlatform", mover);
        // DisablePlatform halts the still-activated platform: 25 more frames leave it at zero.
        check.DisablePlatform();
        Engine.Frames(25);
        Assert.Equal(Vector3.zero, At(mover));
        check.EnablePlatform();
        Controls();
        Collider player = Player().GetComponent<Collider>();
        GameObject crate = Make("Crate");
        Collider box = Make("BoxCollider", crate).AddComponent<Collider>();
        box.gameObject.AddComponent<Box>();
        // The carrier sits on the platform; the player and the crate, entered through its child
        // collider that has a Box, are carried along, so the crate root moves too.
        var carrier = Make("Carrier", platform.gameObject).AddComponent<ReparentOnEnter>();
        carrier.SendMessage("OnTriggerEnter", player);
        carrier.SendMessage("OnTriggerEnter", box);
        Engine.Frames(25);
        // 25 frames at speed 2 cover 25 × 0.02 × 2 = 1 unit toward (0,0,4).
        Assert.Equal((V(0, 0, 1), V(0, 0, 1)), (player.transform.position, crate.transform.position));
        mover.SaveProperties();
        mover.ResetPropertiestoTimeJump();
        // Saving at (0,0,1) and resetting right after keeps the platform there.
        Assert.Equal(V(0, 0, 1), At(mover));
        Add<ReparentOnEnter>().SendMessage("OnTriggerEnter", player);
        carrier.SendMessage("OnTriggerExit", player);
        carrier.SendMessage("OnTriggerExit", box);
        // The player entered another ReparentOnEnter first, so leaving the old carrier keeps that
        // new parent, while the crate ends with no parent.
        Assert.Equal("ReparentOnEnter", player.transform.parent.name);
        Assert.Null(crate.transform.parent);
    }

    [Fact]
    public void BoxTouchesPlatformsGravityCheckAndCarriedCube()
    {
        Box box = Add<Box>();
        GameObject platform = Add<PlatformCollisionCheck>().gameObject;
        // Collision is built directly with the touched object, which carries a
        // PlatformCollisionCheck.
        box.SendMessage("OnCollisionEnter", new Collision(platform));
        Assert.Equal((true, platform), (box.isCollidingWithPlatform, box.collidingPlatform.gameObject));
        box.SendMessage("OnCollisionExit", new Collision(platform));
        Assert.False(box.isCollidingWithPlatform);
        Rigidbody body = box.gameObject.AddComponent<Rigidbody>();
        BoxCollider own = box.gameObject.AddComponent<BoxCollider>();
        var gravity = Make("Check", box.gameObject).AddComponent<BoxGravityCheck>();
        // The box's own collider entering the check leaves gravity on; another collider turns it
        // off and that collider's exit turns it on again.
        gravity.SendMessage("OnTriggerEnter", own);
        Assert.True(body.useGravity);
        gravity.SendMessage("OnTriggerEnter", Add<Collider>());
        Assert.False(body.useGravity);
        gravity.SendMessage("OnTriggerExit", Add<Collider>());
        Assert.True(body.useGravity);
        movePlayerWithBox carry = null;
        Engine.Build(() =>
        {
            carry = Add<movePlayerWithBox>();
            carry.movingCube = own.transform;
            carry.StaticCube = Add<BoxCollider>().transform;
        });
        box.transform.position = V(1, 0, 0);
        Engine.Frame();
        // Box at (1,0,0) puts StaticCube at (1,1,0), one unit above it.
        Assert.Equal(V(1, 1, 0), carry.StaticCube.position);
    }

    [Fact]
    public void DeathZoneStopsAndFadesThePlayerAndReloads()
    {
        Controls();
        Fader();
        // Scene 6 is built with the player, a main-camera orbit and a DeathZone given renderers to
        // fade.
        Load(6, () =>
        {
            Player();
            Add<bl_CameraOrbit>().tag = "MainCamera";
            DeathZone zone = Add<DeathZone>();
            zone.playerCloths = new[] { Add<SkinnedMeshRenderer>() };
            zone.Hair = Add<MeshRenderer>();
        });
        var zone = Object.FindObjectOfType<DeathZone>();
        // Right after entering the zone no Playermovement is found and the camera orbit is
        // disabled.
        zone.SendMessage("OnTriggerEnter", Object.FindObjectOfType<Playermovement>().GetComponent<Collider>());
        Assert.Null(Object.FindObjectOfType<Playermovement>());
        Assert.False(Object.FindObjectOfType<bl_CameraOrbit>().enabled);
        Engine.Frames(10);
        // After 10 frames the hair material's _PlayerFade reads 0.2.
        Assert.Equal(0.2f, zone.Hair.material.floats["_PlayerFade"], 3);
        // The reload builds scene 6 again, bringing a Playermovement back.
        ChangeScene();
        Assert.NotNull(Object.FindObjectOfType<Playermovement>());
    }

    [Fact]
    public void TrackingShotStopsThePlayerForItsLength()
    {
        Controls();
        Add<Camera>().tag = "MainCamera";
        // The shot copies this camera position to VMCamBase when it starts.
        Camera.main.transform.position = V(1, 2, 3);
        GotTrackingShot shot = null;
        Engine.Build(() =>
        {
            shot = Add<UnityEngine.Playables.PlayableDirector>().gameObject.AddComponent<GotTrackingShot>();
            shot.VMCamBase = Make().transform;
            shot.VMCamDolly = Make().transform;
            shot.VMPoints.Add(Make());
            shot.player = Player();
            // Length 1 s: the player is still off after 49 frames and back on, with the points and
            // base hidden, after 51.
            shot.AnimationLengh = 1;
        });
        shot.ActivateObject(null);
        Assert.Equal((V(1, 2, 3), false), (shot.VMCamBase.position, shot.player.enabled));
        Engine.Frames(49);
        Assert.True(shot.VMPoints[0].activeSelf && shot.VMCamDolly.gameObject.activeSelf);
        Engine.Frames(2);
        Assert.True(shot.player.enabled && !shot.VMPoints[0].activeSelf && !shot.VMCamBase.gameObject.activeSelf);
    }

    [Fact]
    public void GearsPlayTheirAnimationsInTurn()
    {
        var gears = Add<GearsOfTimeAnimationController>();
        gears.gameObject.AddComponent<Animator>();
        // Each activation fires the next gear animation: GearAnim01, then GearAnim02.
        gears.ActivateObject(null);
        gears.ActivateObject(null);
        Assert.Equal(new[] { "GearAnim01", "GearAnim02" }, gears.GetComponent<Animator>().triggers);
    }

    [Fact]
    public void EnableGameObjectSwapsAfterItsTime()
    {
        var enabler = Add<EnableGameObject>();
        enabler.children = new System.Collections.Generic.List<GameObject> { Make() };
        enabler.children[0].SetActive(false);
        enabler.DeaktivateObject = Make();
        // time = 1: the child is still hidden after 49 frames and shown, with DeaktivateObject
        // hidden, after 51.
        enabler.time = 1;
        enabler.ActivateObject(null);
        Engine.Frames(49);
        Assert.False(enabler.children[0].activeSelf);
        Engine.Frames(2);
        Assert.True(enabler.children[0].activeSelf && !enabler.DeaktivateObject.activeSelf);
    }

    [Fact]
    public void GeckoRunsOnceFromAFastPlayer()
    {
        Controls();
        Collider player = Player().GetComponent<Collider>();
        CheckPlayerSpeed gecko = null;
        Engine.Build(() => (gecko = Add<CheckPlayerSpeed>()).Gecko = Add<Animator>().transform);
        gecko.Endpoint = V(0, 0, 3);
        gecko.speed = 1;
        // A stay while the player stands still leaves Speed at 0; after W is held for a frame the
        // next stay starts the gecko toward Endpoint.
        gecko.SendMessage("OnTriggerStay", player);
        Engine.Press(KeyCode.W);
        Engine.Frame();
        Assert.Equal(0, gecko.Gecko.GetComponent<Animator>().GetFloat("Speed"));
        gecko.SendMessage("OnTriggerStay", player);
        Engine.Frames(60);
        Assert.Equal((1f, V(0, 0, 3)), (gecko.Gecko.GetComponent<Animator>().GetFloat("Speed"), gecko.Gecko.localPosition));
    }

    [Fact]
    public void HoverStartsAndStopsWhenTheBoxMovesAndRotatorTurns()
    {
        Rigidbody body = Add<Rigidbody>();
        Animation hover = Make("Hover", body.gameObject).AddComponent<Animation>();
        hover.AddClip(new AnimationClip(), "Hover");
        hover.gameObject.AddComponent<hoverRandomizer>();
        var turn = Add<rotator>();
        Add<eintausend>();
        // After 250 frames the hover clip plays on the still body and rotator has turned y to 10
        // degrees; a velocity on the body stops the hover within one frame.
        Engine.Frames(250);
        Assert.True(hover.isPlaying);
        Assert.Equal(10f, turn.transform.eulerAngles.y, 1);
        body.velocity = V(1, 0, 0);
        Engine.Frame();
        Assert.False(hover.isPlaying);
    }
}
