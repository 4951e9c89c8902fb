/*
 * Tests the construction vehicles that hand control from one machine to the next: the front
 * loader, loader truck, trailer, concrete mixer and pallet jack. Car adds a car controller with a
 * chosen canControl and a rigidbody to an object. Vehicle wraps the vehicle under test with a
 * driving car, a seat child and both camera rigs. Each handover can then be seen as canControl
 * passing to the next car, with the camera anchor or target following it. Most tests send a
 * destination or collision message and then run time just past the handover delay.
 */
using com.ootii.Cameras;
using UnityEngine;
using UnityStandardAssets.Cameras;
using Xunit;

public class LoaderTests : World
{
    /// <summary>
    /// canControl false marks a car waiting for its turn, and the handover asserts expect it to
    /// become true.
    /// </summary>
    static RCC_CarControllerV3 Car(GameObject g, bool control = true)
    {
        var car = Add<RCC_CarControllerV3>(g);
        car.canControl = control;
        Add<Rigidbody>(g);
        return car;
    }

    /// <summary>
    /// Both camera rigs are created before the vehicle is wired. Later asserts find them with
    /// FindObjectOfType to see which car they follow.
    /// </summary>
    static T Vehicle<T>() where T : Component, new()
    {
        Go().AddComponent<CameraController>();
        Go().AddComponent<FreeLookCam>();
        var v = Wire<T>();
        Car(v.gameObject);
        Child(v.gameObject, "seat");
        return v;
    }

    [Fact]
    public void FrontLoaderButtonsCycleLoadUnloadNormalAndExhaustFollowsGas()
    {
        var front = Vehicle<FrontLoader>();
        front.frontAngleMin = -30;
        front.handAngleMax = 45;
        // Load, unload and normal form a cycle. Each call shows only the next button, and each
        // pose is reached within 2.1 s.
        front.LoadFront();
        Assert.True(front.btnUnload.activeSelf && !front.btnLoad.activeSelf);
        Engine.Run(2.1f);
        // frontAngleMin of -30 reads back as 330 in the 0 to 360 euler range.
        Assert.Equal(330, front.front.transform.localEulerAngles.x, 3);
        front.UnloadFront();
        Assert.True(front.btnNormal.activeSelf && !front.btnUnload.activeSelf);
        Engine.Run(2.1f);
        Assert.Equal(45, front.hand.transform.localEulerAngles.z, 3);
        front.Normal();
        Assert.True(front.btnLoad.activeSelf && !front.btnNormal.activeSelf);
        Engine.Run(2.1f);
        // Normal returns both the hand and the front to zero rotation.
        Assert.Equal(Vector3.zero, front.hand.transform.localEulerAngles + front.front.transform.localEulerAngles);
        Assert.False(front.silencerParticles.activeSelf);
        // The exhaust particles stay off at rest and switch on within 0.05 s of a gas input of -1.
        front.GetComponent<RCC_CarControllerV3>().gasInput = -1;
        Engine.Run(0.05f);
        Assert.True(front.silencerParticles.activeSelf);
    }

    [Theory]
    [InlineData(5)]
    [InlineData(8)]
    public void FrontLoaderBreaksWallsStonesAndWoodThenHandsOverToTheExcavator(int level)
    {
        Level(level);
        for (int i = 0; i < 6; i++) Go("wall", "PickAble");
        var front = Vehicle<FrontLoader>();
        front.level8Position.position = new Vector3(3, 0, 3);
        front.woodParts.SetActive(false);
        front.stones.SetActive(false);
        Car(front.excvator, false);
        Engine.Frame();
        // Only on level 8 is the loader moved to level8Position at start.
        Assert.Equal(level == 8, front.transform.position == new Vector3(3, 0, 3));
        var wall = Go("wall");
        // Two DestroyWalls calls, two BreakStones calls and four DestroyWood calls are made here
        // before the handover is expected by 2.1 s. Only the first call uses the named wall, which
        // must be destroyed.
        front.DestroyWalls(wall);
        front.DestroyWalls(Go());
        front.BreakStones(Go());
        front.BreakStones(Go());
        for (int i = 0; i < 4; i++) front.DestroyWood(Go());
        Engine.Run(2.1f);
        Assert.False(wall);
        // After the handover, control passes to the excavator and the free-look camera targets it.
        // The stones and the excavator controls show, and the loader's controls hide.
        Assert.True(front.excvator.GetComponent<RCC_CarControllerV3>().canControl);
        Assert.False(front.GetComponent<RCC_CarControllerV3>().canControl);
        Assert.Equal(front.excvator.transform, Object.FindObjectOfType<FreeLookCam>().Target);
        Assert.True(front.stones.activeSelf && front.excvatorControls.activeSelf && !front.frontLoaderControls.activeSelf);
        Engine.Run(0.5f);
        // Half a second later, the wood parts appear only on level 5.
        Assert.Equal(level == 5, front.woodParts.activeSelf);
    }

    [Fact]
    public void FrontLoaderHandsOverToTheForklift()
    {
        Level(8);
        var front = Vehicle<FrontLoader>();
        // The jack starts disabled on a forklift with a hidden seat. Calling SwitchToForkLifter
        // must count the one PickAble load into totalObjects at once.
        var jack = Car(front.forkLifter, false).gameObject.AddComponent<PalletJack>();
        jack.enabled = false;
        Child(front.forkLifter, "seat", false);
        front.forkLifterPosition.transform.position = new Vector3(7, 0, 7);
        Go("load", "PickAble");
        front.SwitchToForkLifter();
        Assert.Equal(1, jack.totalObjects);
        // By 2.6 s the forklift is driven with its seat shown and moved to forkLifterPosition. The
        // loader is stopped with its seat hidden.
        Engine.Run(2.6f);
        Assert.True(jack.GetComponent<RCC_CarControllerV3>().canControl && jack.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(front.GetComponent<RCC_CarControllerV3>().canControl || front.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(new Vector3(7, 0, 7), jack.transform.position);
        Assert.Equal(jack.transform, Object.FindObjectOfType<FreeLookCam>().Target);
        Assert.True(front.deactiveObjects.activeSelf && !front.frontLoaderControls.activeSelf);
    }

    [Fact]
    public void LoaderTruckCountsItsDestinationHandsOverToTheCraneThenDumpsForTheExcavator()
    {
        var loader = Vehicle<Loader>();
        loader.level1Pillars.SetActive(false);
        loader.activatedObjects.SetActive(false);
        Car(loader.mobileCrane, false);
        Car(loader.excvator, false);
        var bar = Wire<ProgressBar>();
        bar.totalObjects = 2;
        Engine.Frame();
        Assert.True(loader.level1Pillars.activeSelf);
        var destination = Go("destination", "Destination");
        // Reaching one of two destinations sets the bar to 50 and the truck's drag to 200 at once.
        Touch(loader, destination);
        Assert.Equal("50", bar.progressCount.text);
        Assert.Equal(200, loader.GetComponent<Rigidbody>().drag);
        Engine.Run(1.6f);
        // By 1.6 s the destination is destroyed and control and the camera anchor pass to the
        // mobile crane. The activated objects and crane controls replace the pillars.
        Assert.False(destination);
        Assert.True(loader.mobileCrane.GetComponent<RCC_CarControllerV3>().canControl);
        Assert.Equal(loader.mobileCrane.transform, Object.FindObjectOfType<CameraController>().Anchor);
        Assert.True(loader.activatedObjects.activeSelf && loader.mobileCraneControls.activeSelf && !loader.level1Pillars.activeSelf);

        // Unloading tips the trailer to about 311.48 degrees by 3.05 s and brings it back to 0 by
        // 7.55 s. Within 2.6 s more it hides the truck and gives control and the camera to the
        // excavator.
        loader.UnloadLoader();
        Engine.Run(3.05f);
        Assert.Equal(311.477f, loader.trailer.transform.localEulerAngles.x, 2);
        Engine.Run(4.5f);
        Assert.Equal(0, loader.trailer.transform.localEulerAngles.x);
        Assert.True(loader.gameObject.activeSelf);
        Engine.Run(2.6f);
        Assert.False(loader.gameObject.activeSelf);
        Assert.True(loader.excvator.GetComponent<RCC_CarControllerV3>().canControl && loader.excvatorControls.activeSelf);
        Assert.Equal(loader.excvator.transform, Object.FindObjectOfType<CameraController>().Anchor);
    }

    [Fact]
    public void TrailerOnLevelEightHandsOverToTheMobileCrane()
    {
        Level(8);
        var trailer = Vehicle<Trailer>();
        // The mobile crane starts kinematic. The handover must make it dynamic and turn the
        // trailer kinematic.
        Car(trailer.mobileCrane, false).GetComponent<Rigidbody>().isKinematic = true;
        // The pillars are parented to the trailer so the test can see the handover detach them.
        trailer.pillars.transform.SetParent(trailer.transform);
        trailer.level8NewPosition.transform.position = new Vector3(9, 0, 9);
        Touch(trailer, Go("destination", "Destination"));
        Assert.Equal(200, trailer.GetComponent<Rigidbody>().drag);
        Engine.Run(1.6f);
        Assert.True(trailer.mobileCrane.GetComponent<RCC_CarControllerV3>().canControl);
        Assert.False(trailer.mobileCrane.GetComponent<Rigidbody>().isKinematic || trailer.GetComponent<RCC_CarControllerV3>().canControl);
        Assert.True(trailer.GetComponent<Rigidbody>().isKinematic);
        // The trailer ends at level8NewPosition.
        Assert.Equal(new Vector3(9, 0, 9), trailer.transform.position);
        Assert.Equal(trailer.mobileCrane.transform, Object.FindObjectOfType<CameraController>().Anchor);
        Assert.Null(trailer.pillars.transform.parent);
    }

    [Fact]
    public void MixerDrumTurnsAndOnLevelFiveParksBlinksPoursAndCompletes()
    {
        Level(5);
        var gm = Manager();
        var mixer = Vehicle<Mixture>();
        mixer.controls.SetActive(false);
        mixer.fillingParticles.SetActive(false);
        mixer.newPosition.position = new Vector3(4, 0, 4);
        // After 1 s the drum has turned to between 48 and 51 degrees on x.
        Engine.Run(1);
        Assert.InRange(mixer.rotatePart.transform.localEulerAngles.x, 48, 51);
        Touch(mixer, Go("destination", "Destination"));
        // Parking at newPosition and showing the controls happen by 1.6 s. 0.3 s later the unload
        // button is mid-blink, scaled between 0.9 and 0.99.
        Engine.Run(1.6f);
        Assert.True(mixer.controls.activeSelf);
        Assert.Equal(new Vector3(4, 0, 4), mixer.transform.position);
        Engine.Run(0.3f);
        Assert.InRange(mixer.btnUnlod.transform.localScale.x, 0.9f, 0.99f);
        // Unloading hides the button and starts the pour within 2.1 s. After 20 s more the
        // concrete sits at -2.22 and the level is complete.
        mixer.UnloadMixture();
        Assert.False(mixer.btnUnlod.activeSelf);
        Engine.Run(2.1f);
        Assert.True(mixer.fillingParticles.activeSelf);
        Engine.Run(20);
        Assert.Equal(-2.22f, mixer.fillingConcrete.transform.localPosition.y);
        Assert.True(gm.pnLevelComplete.activeSelf);
    }

    [Fact]
    public void MixerOnLevelSevenHandsOverToThePump()
    {
        Level(7);
        var mixer = Vehicle<Mixture>();
        mixer.pumpControls.SetActive(false);
        mixer.level7NewPosition.transform.position = new Vector3(2, 0, 2);
        Touch(mixer, Go("destination", "Destination"));
        // On level 7 the mixer is moved and the camera follows pumpFillingObject by 1.6 s. After
        // 6.5 s more, the pump controls show and the camera moves to camFollwPart.
        Engine.Run(1.6f);
        Assert.Equal(new Vector3(2, 0, 2), mixer.transform.position);
        Assert.Equal(mixer.pumpFillingObject.transform, Object.FindObjectOfType<CameraController>().Anchor);
        Engine.Run(6.5f);
        Assert.True(mixer.pumpControls.activeSelf);
        Assert.Equal(mixer.camFollwPart.transform, Object.FindObjectOfType<CameraController>().Anchor);
    }

    [Fact]
    public void MixerHandsOverToTheForkliftAndTheCrane()
    {
        var mixer = Vehicle<Mixture>();
        Car(mixer.forkLifter, false);
        Child(mixer.forkLifter, "seat", false);
        mixer.forLifterPosition.transform.position = new Vector3(1, 0, 0);
        mixer.cranPosition.transform.position = new Vector3(0, 0, 1);
        // Both handovers are coroutines started directly, and each completes within 2.6 s.
        mixer.StartCoroutine(mixer.SwitchToForkLifter());
        Engine.Run(2.6f);
        Assert.True(mixer.forkLifter.GetComponent<RCC_CarControllerV3>().canControl && mixer.forkLifter.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(mixer.GetComponent<RCC_CarControllerV3>().canControl || mixer.mixtureControls.activeSelf);
        Assert.Equal(new Vector3(1, 0, 0), mixer.forkLifter.transform.position);
        Assert.Equal(mixer.forkLifter.transform, Object.FindObjectOfType<FreeLookCam>().Target);
        mixer.StartCoroutine(mixer.SwitchToCrane());
        Engine.Run(2.6f);
        Assert.Equal(new Vector3(0, 0, 1), mixer.crane.transform.position);
        // The crane handover moves the crane, shows craneFreak and placer, and hides the mixer.
        Assert.True(mixer.craneFreak.activeSelf && mixer.placer.activeSelf && !mixer.gameObject.activeSelf);
    }

    /// <summary>
    /// Returns a pallet jack already holding the load. The lifter is made a child of the jack, and
    /// the loader car with a hidden seat and the player camera wait for a later handover.
    /// </summary>
    static PalletJack Jack(GameObject load)
    {
        var jack = Vehicle<PalletJack>();
        jack.lifter.transform.SetParent(jack.transform);
        jack.objectPos.position = new Vector3(0, 1, 2);
        Car(jack.loader, false);
        Child(jack.loader, "seat", false);
        jack.playerCam.AddComponent<RCC_Camera>();
        jack.btnUnload.SetActive(false);
        jack.playerCam.SetActive(false);
        jack.arrows.SetActive(false);
        Engine.Frame();
        // The collision carries the load's BoxCollider. The jack loses control at once, and within
        // 1.05 s the load is parented under the lifter.
        jack.gameObject.SendMessage("OnCollisionEnter", new Collision(Add<BoxCollider>(load).gameObject));
        Assert.False(jack.GetComponent<RCC_CarControllerV3>().canControl);
        Engine.Run(1.05f);
        Assert.Equal(jack.lifter.transform, load.transform.parent);
        return jack;
    }

    [Fact]
    public void PalletJackParkedOnLevelSevenPicksLiftsAndUnloadsAtFinal()
    {
        Level(7);
        var load = Go("load", "PickAble");
        var arrow = Child(load, "Arrow");
        var jack = Jack(load);
        // On level 7 the jack is placed at level7Position and marked static. The load sits at
        // objectPos (0, 1, 2) plus the lifter's local offset, and its Arrow child is hidden.
        Assert.Equal(jack.level7Position.transform.position, jack.transform.position);
        Assert.True(jack.gameObject.isStatic);
        Assert.Equal(new Vector3(0, 1, 2), load.transform.position - jack.lifter.transform.localPosition);
        Assert.False(arrow.activeSelf);
        Engine.Run(1);
        // One more second raises the lifter to between 0.5 and 0.52.
        Assert.InRange(jack.lifter.transform.localPosition.y, 0.5f, 0.52f);
        // Staying in Final shows Unload. Unloading then frees the load within 1.5 s, sets its tag
        // to Untagged and hides the button.
        Touch(jack, Go("Final"), "OnTriggerStay");
        Assert.True(jack.btnUnload.activeSelf);
        jack.Unload();
        Engine.Run(1.5f);
        Assert.Null(load.transform.parent);
        Assert.Equal("Untagged", load.tag);
        Assert.False(jack.btnUnload.activeSelf);
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(3, false)]
    public void PalletJackDeliversToTheLoaderAndHandsOverExceptOnLevelsThreeAndNine(int level, bool handover)
    {
        Level(level);
        var load = Go("load", "PickAble");
        var jack = Jack(load);
        // The loader is both named and tagged Loader before the collision.
        jack.loader.name = jack.loader.tag = "Loader";
        jack.loaderPlacePos.transform.position = new Vector3(5, 1, 0);
        jack.gameObject.SendMessage("OnCollisionEnter", new Collision(jack.loader));
        // By 3.1 s the load is parented to the loader at loaderPlacePos.
        Engine.Run(3.1f);
        Assert.Equal(jack.loader.transform, load.transform.parent);
        Assert.Equal(new Vector3(5, 1, 0), load.transform.position);
        // On level 1, control, the player camera and the arrows pass to the loader. On level 3
        // none of them do.
        Assert.Equal(handover, jack.loader.GetComponent<RCC_CarControllerV3>().canControl);
        Assert.Equal(handover, jack.playerCam.activeSelf && jack.arrows.activeSelf);
        Assert.Equal(handover ? jack.loader.transform : null, jack.playerCam.GetComponent<RCC_Camera>().playerCar);
        var next = Go("next", "PickAble");
        // After a handover the jack ignores a new load, so myObject stays null. Without a handover
        // the next load is taken.
        jack.gameObject.SendMessage("OnCollisionEnter", new Collision(Add<BoxCollider>(next).gameObject));
        Assert.Equal(handover ? null : next, jack.myObject);
    }
}
