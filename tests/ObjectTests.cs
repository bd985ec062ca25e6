using System.Linq;
using FMODUnity;
using UnityEngine;
using Xunit;

public class ObjectTests : Host
{
    static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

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
        foreach (Switchtype type in new[] { Switchtype.responsiv, Switchtype.permanent })
        {
            Box a = Add<Box>(), b = Add<Box>();
            Door door = Door(true);
            LogicGates gate = null;
            Engine.Build(() => (gate = Add<LogicGates>()).type = type);
            gate.input.AddRange(new[] { a.gameObject, b.gameObject });
            gate.output.Add(door.gameObject);
            Engine.Frame();
            var triggers = door.GetComponent<Animator>().triggers;
            gate.ActivateObject(a);
            Assert.Empty(triggers);
            gate.ActivateObject(b);
            gate.DeactivateObject(a);
            Assert.Equal(type == Switchtype.responsiv ? new[] { "Open", "Close" } : new[] { "Open" }, triggers);
        }
    }

    [Fact]
    public void DoorsOpenCloseWithSoundsAndPlatesStopThem()
    {
        Door door = Door();
        Animator animator = door.GetComponent<Animator>();
        door.ActivateObject(null);
        door.DeactivateObject(null);
        Assert.Equal(new[] { "Open", "Close" }, animator.triggers);
        Assert.Equal(new[] { "event:/Interactables/DoorOpen", "event:/Interactables/DoorClose" }, RuntimeManager.played);
        animator.speed = 0;
        door.ActivateObject(null);
        Assert.Equal(2, animator.triggers.Count);
        Door(true, true);
        Assert.Equal(new[] { "Open" }, Object.FindObjectsOfType<Door>()[1].GetComponent<Animator>().triggers);
        Assert.Equal(2, RuntimeManager.played.Count);
        DoorPlateCollision plate = null;
        Engine.Build(() => (plate = Add<DoorPlateCollision>()).doorParent = door.gameObject);
        Engine.Frame();
        animator.SetFloat("doorLeftSpeed", 1);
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
        gate.ActivateObject(null);
        Assert.Equal((1f, 0f, "GateAnim"), (animation["GateAnim"].speed, animation["GateAnim"].time, animation.playing));
        Assert.Equal("event:/Interactables/Gate", RuntimeManager.played.Single());
        gate.DeactivateObject(null);
        Assert.Equal((-1f, 3f), (animation["GateAnim"].speed, animation["GateAnim"].time));
        Assert.True(Gate(true).GetComponent<Animation>().isPlaying);
    }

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

    static Vector3 At(MovingPlatform mover) => mover.transform.GetChild(1).position;

    [Fact]
    public void PlatformMovesOnActivationThroughWaypointsAndReturnsOnDeactivate()
    {
        MovingPlatform mover = Mover(false, 0, V(2, 0, 0));
        Engine.Frames(5);
        Assert.Equal(Vector3.zero, At(mover));
        mover.ActivateObject(null);
        Engine.Frames(50);
        Assert.Equal(V(2, 0, 0), At(mover));
        Engine.Frames(120);
        Assert.Equal(V(0, 0, 4), At(mover));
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
        Assert.Equal(2, path.Count(p => p == V(2, 0, 0)));
        Assert.InRange(path.Count(p => p == V(0, 0, 4)), 50, 60);
        Assert.InRange(path.Count(p => p == Vector3.zero), 24, 30);
    }

    [Fact]
    public void PlatformTimeJumpResetStopAndCarry()
    {
        MovingPlatform mover = Mover(false, 0);
        Transform platform = mover.transform.GetChild(1);
        mover.SaveProperties();
        mover.ActivateObject(null);
        Engine.Frames(25);
        mover.ResetPropertiestoTimeJump();
        Assert.Equal(Vector3.zero, At(mover));
        var check = Add<PlatformCollisionCheck>().Set("movingPlatform", mover);
        check.DisablePlatform();
        Engine.Frames(25);
        Assert.Equal(Vector3.zero, At(mover));
        check.EnablePlatform();
        Collider player = Player().GetComponent<Collider>();
        GameObject crate = Make("Crate");
        Collider box = Make("BoxCollider", crate).AddComponent<Collider>();
        box.gameObject.AddComponent<Box>();
        var carrier = Make("Carrier", platform.gameObject).AddComponent<ReparentOnEnter>();
        carrier.SendMessage("OnTriggerEnter", player);
        carrier.SendMessage("OnTriggerEnter", box);
        Engine.Frames(25);
        Assert.Equal((V(0, 0, 1), V(0, 0, 1)), (player.transform.position, crate.transform.position));
        mover.SaveProperties();
        mover.ResetPropertiestoTimeJump();
        Assert.Equal(V(0, 0, 1), At(mover));
        carrier.SendMessage("OnTriggerExit", player);
        carrier.SendMessage("OnTriggerExit", box);
        Assert.Null(player.transform.parent);
        Assert.Null(crate.transform.parent);
    }
}
