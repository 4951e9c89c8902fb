/*
 * Exercises the task scripts that drive progress and completion: loads hitting destroyers or
 * finals, staged placing of pieces, the progress bar, the concrete pump and rising concrete. It
 * also covers well rebuilding, snow clearing, generic parking, texture scrolling and waypoint
 * gizmos. Where behaviour depends on the level, each test sets the level first. It then feeds
 * collision, trigger or particle messages and checks the bar text, objects and the level-complete
 * panel after time steps.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Cameras;
using Xunit;

public class TaskTests : World
{
    [Fact]
    public void DestroyerRemovesALoadOnLevelThreeAndFinalCountsOnLevelOne()
    {
        var bar = Wire<ProgressBar>();
        bar.totalObjects = 4;
        var load = Go().AddComponent<PickObjects>();
        // Before Level(3) a Destroyer hit leaves the load. Final adds one of four objects, giving
        // 25.
        load.gameObject.SendMessage("OnCollisionEnter", new Collision(Go("Destroyer")));
        Touch(load, Go("Final"));
        Assert.Equal("25", bar.progressCount.text);
        // On level 3, Final no longer counts. A Destroyer hit removes the load by the next frame.
        Level(3);
        Touch(load, Go("Final"));
        Assert.Equal("25", bar.progressCount.text);
        Engine.Frame();
        Assert.True(load);
        load.gameObject.SendMessage("OnCollisionEnter", new Collision(Go("Destroyer")));
        Engine.Frame();
        Assert.False(load);
    }

    [Fact]
    public void PiecesArePlacedOneByOneThenTheNextGroupOnLevelTen()
    {
        Level(10);
        var hook = Wire<Hook>();
        hook.isPick = true;
        var placing = Wire<PlacingObjects>();
        placing.placer.SetActive(false);
        // The second group starts inactive and replaces the first only after all its pieces are
        // placed.
        placing.placingParents = new[] { Go("first"), Go("second", null, false) };
        placing.placingObjects = new[] { Go(), Go() };
        placing.placingObjectsPositions = new[] { Go().transform, Go().transform };
        placing.placingObjectsPositions[0].position = new Vector3(1, 0, 0);
        placing.placingObjectsPositions[1].position = new Vector3(0, 0, 1);
        // Pieces are placed one at a time about a second apart: the first by 1.05 s and the second
        // by 2.05 s. At that point placer shows and isPick is cleared, and 2.5 s later the groups
        // swap.
        placing.PlacingNow();
        Engine.Run(1.05f);
        Assert.Equal(new Vector3(1, 0, 0), placing.placingObjects[0].transform.position);
        Assert.NotEqual(new Vector3(0, 0, 1), placing.placingObjects[1].transform.position);
        Engine.Run(1);
        Assert.Equal(new Vector3(0, 0, 1), placing.placingObjects[1].transform.position);
        Assert.True(placing.placer.activeSelf);
        Assert.False(hook.isPick);
        Engine.Run(2.5f);
        Assert.Equal(new[] { false, true }, placing.placingParents.Select(p => p.activeSelf));
    }

    [Theory]
    [InlineData(2)]
    [InlineData(10)]
    public void ProgressShowsPercentAndCompletesAtHundredOrShowsCreditsOnLevelTen(int level)
    {
        Level(level);
        var gm = Manager();
        var bar = Wire<ProgressBar>();
        bar.totalObjects = 2;
        bar.progressBar.SetActive(false);
        bar.zalrefenCredits.SetActive(false);
        Engine.Frame();
        Assert.True(bar.progressBar.activeSelf);
        Assert.Equal("0%", bar.progressCount.text);
        // Each Progress call shows about 2 s later. With totalObjects 2, the first call gives 50%
        // and a fill of 0.5.
        bar.Progress(100);
        Engine.Run(2.1f);
        Assert.Equal("50%", bar.progressCount.text);
        Assert.Equal(0.5f, bar.fillImage.fillAmount);
        bar.Progress(100);
        // The outcome of reaching 100% comes between 1.9 and 2.2 s after the call. Below level 10
        // the level completes. On level 10 the credits show instead and all controls hide.
        Engine.Run(1.9f);
        Assert.False(gm.pnLevelComplete.activeSelf);
        Engine.Run(0.3f);
        Assert.Equal("100%", bar.progressCount.text);
        Assert.Equal(level != 10, gm.pnLevelComplete.activeSelf);
        Assert.Equal(level == 10, bar.zalrefenCredits.activeSelf && !bar.allControls.activeSelf);
    }

    [Fact]
    public void PumpArmUnfoldsPoursAndTurnsWhileHeldThenThreeMissionsComplete()
    {
        var gm = Manager();
        var pump = Wire<PumpFiller>();
        pump.fillingParticles.SetActive(false);
        pump.collectionDetector.AddComponent<BoxCollider>().enabled = false;
        var button = Go("btnFill");
        // The fill button hides at once. The arm takes between 24.9 and 25.1 s to unfold, and then
        // pouring and controls show with part2 at 290 degrees. The detector collider is enabled 2
        // s later.
        pump.StartFilling(button);
        Assert.False(button.activeSelf);
        Engine.Run(24.9f);
        Assert.False(pump.fillingParticles.activeSelf);
        Engine.Run(0.2f);
        Assert.True(pump.fillingParticles.activeSelf && pump.controls.activeSelf);
        Assert.Equal(290, pump.part2.transform.localEulerAngles.z, 3);
        Engine.Run(2);
        Assert.True(pump.collectionDetector.GetComponent<BoxCollider>().enabled);
        // Holding right for 1 s turns the base to about 350, that is -10. Holding left for 2 s
        // lands near 10, so the base turns about 10 degrees a second.
        pump.DownPointerRight();
        Engine.Run(1);
        pump.UpPointerRight();
        Assert.InRange(pump.basePart.transform.localEulerAngles.y, 349.5f, 350.5f);
        pump.DownPointerLeft();
        Engine.Run(2);
        Assert.InRange(pump.basePart.transform.localEulerAngles.y, 9.5f, 10.5f);
        // The third MissionDone completes the level, and two are not enough.
        pump.MissionDone();
        pump.MissionDone();
        Assert.False(gm.pnLevelComplete.activeSelf);
        pump.MissionDone();
        Assert.True(gm.pnLevelComplete.activeSelf);
    }

    [Theory]
    [InlineData(7, 7.84f, 10)]
    [InlineData(9, 10, 15)]
    public void RisingConcreteCountsProgress(int level, float height, float seconds)
    {
        Level(level);
        var bar = Wire<ProgressBar>();
        bar.totalObjects = 2;
        var rising = Go("UpComing");
        rising.AddComponent<BoxCollider>();
        // A single particle hit on the UpComing object starts the rise. The collider is removed
        // before the rise ends, progress is still 0% then, and it shows 50% about 2 s later. Level
        // 7 rises to 7.84 in 10 s and level 9 to 10 in 15 s.
        Go().AddComponent<SandParticles>().gameObject.SendMessage("OnParticleCollision", rising);
        Engine.Run(seconds - 0.1f);
        Assert.Null(rising.GetComponent<BoxCollider>());
        Assert.Equal("0%", bar.progressCount.text);
        Engine.Run(0.2f);
        Assert.Equal(height, rising.transform.localPosition.y);
        Engine.Run(2);
        Assert.Equal("50%", bar.progressCount.text);
    }

    /// <summary>
    /// A builder, a camera, a "Blinking" marker and a "Well" of pieces in a row, on that level.
    /// </summary>
    static (WellConstruction, GameObject) Well(int level, int pieces)
    {
        Level(level);
        Go().AddComponent<FreeLookCam>().gameObject.AddComponent<ProtectCameraFromWallClip>();
        var builder = Wire<WellConstruction>();
        builder.isAllow = true;
        builder.gameObject.AddComponent<MeshRenderer>();
        builder.placingPrefab.AddComponent<MeshRenderer>();
        builder.placingPrefab.AddComponent<MeshFilter>();
        Go("blink", "Blinking");
        var well = Go("well", "Well");
        for (int i = 0; i < pieces; i++)
        {
            var piece = Child(well, "piece");
            piece.transform.position = new Vector3(i, 2, 0);
            piece.AddComponent<MeshRenderer>();
            // Each piece gets its own mesh, so the asserts can check that every copy shares its
            // original's mesh.
            piece.AddComponent<MeshFilter>().mesh = new Mesh();
        }
        return (builder, well);
    }

    [Fact]
    public void WellPiecesAreRebuiltOneByOneAndTheLevelCompletes()
    {
        var gm = Manager();
        var (builder, well) = Well(5, 3);
        var cam = Object.FindObjectOfType<FreeLookCam>();
        // The two touches act like one. The Blinking marker is gone and the camera targets
        // level5NewCamTarget with a wall-clip distance of 40.
        Touch(builder, well);
        Touch(builder, well);
        Assert.Null(GameObject.FindGameObjectWithTag("Blinking"));
        Assert.Equal(builder.level5NewCamTarget.transform, cam.Target);
        Assert.Equal(40, cam.GetComponent<ProtectCameraFromWallClip>().closestDistance);
        Engine.Run(1.6f);
        // By 1.6 s each of the 3 pieces has a copy with the same position and mesh, appended after
        // the originals as children 3 to 5.
        Assert.Equal(6, well.transform.childCount);
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(new Vector3(i, 2, 0), well.transform.GetChild(3 + i).position);
            Assert.Same(well.transform.GetChild(i).GetComponent<MeshFilter>().mesh, well.transform.GetChild(3 + i).GetComponent<MeshFilter>().mesh);
        }
        Assert.False(builder.GetComponent<MeshRenderer>().enabled);
        // The builder's renderer is off and its y scale is 8/27, about 0.2963.
        Assert.Equal(8f / 27, builder.transform.localScale.y, 4);
        // Completion lands between 4.4 and 4.6 s after the touches.
        Engine.Run(2.8f);
        Assert.False(gm.pnLevelComplete.activeSelf);
        Engine.Run(0.2f);
        Assert.True(gm.pnLevelComplete.activeSelf);
    }

    [Fact]
    public void WellOnLevelSixEndsItsBuildAtPiece176AndCompletes()
    {
        var gm = Manager();
        // With 177 pieces and timeSpeed 0.1, 25 s is enough for the build to stop at 176 copies
        // and still complete the level.
        var (builder, well) = Well(6, 177);
        builder.timeSpeed = 0.1f;
        Touch(builder, well);
        Engine.Run(25);
        Assert.Equal(177 + 176, well.transform.childCount);
        Assert.True(gm.pnLevelComplete.activeSelf);
    }

    [Fact]
    public void SnowFliesAndShrinksAndTheThirtiethExitCompletes()
    {
        var gm = Manager();
        var plough = Go().AddComponent<scrapperHand>();
        plough.gm = gm;
        plough.mySnow = Go().AddComponent<ParticleSystem>();
        var snow = Go("snow", "Snow");
        for (int i = 0; i < 30; i++)
        {
            // Each entry starts snow emission and each exit stops it. Completion shows within 1.1
            // s of the 30th exit, and not before.
            Touch(plough, snow);
            Assert.True(plough.mySnow.emission.enabled);
            Touch(plough, snow, "OnTriggerExit");
            Assert.False(plough.mySnow.emission.enabled);
            Engine.Run(1.1f);
            Assert.Equal(i == 29, gm.pnLevelComplete.activeSelf);
        }
        // After another 1.5 s the snow has shrunk to zero scale.
        Engine.Run(1.5f);
        Assert.Equal(Vector3.zero, snow.transform.localScale);
    }

    [Fact]
    public void ParkingStopsTheTaggedCarAndFiresCompletion()
    {
        var parking = Go().AddComponent<GenericParking>();
        parking.Tag = "Player";
        parking.fixrigidbody = true;
        parking.car = Go("car", "Player").AddComponent<Rigidbody>();
        int fired = 0;
        parking.completion.AddListener(() => fired++);
        // A touch by an object that is not tagged Player fires nothing. The car fires completion
        // once and, with fixrigidbody set, becomes kinematic.
        Touch(parking, Go("other"));
        Assert.Equal(0, fired);
        Touch(parking, parking.car.gameObject);
        Assert.Equal(1, fired);
        Assert.True(parking.car.isKinematic);
    }

    [Fact]
    public void TextureScrollsAndWaypointLinesJoinTheChildren()
    {
        var scroll = Go().AddComponent<MoveOfset>();
        scroll.gameObject.AddComponent<MeshRenderer>();
        Engine.Run(2);
        // The material offset scrolls on x at 0.5 per second of Time.time.
        Assert.Equal(Time.time * 0.5f, scroll.rend.material.GetTextureOffset("_MainTex").x);
        var path = Go().AddComponent<WayPoints>();
        var points = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(1, 0, 1) };
        foreach (var p in points) Child(path.gameObject, "point").transform.position = p;
        // The gizmos join consecutive children with red lines and draw a 0.3 sphere on every child
        // after the first.
        path.gameObject.SendMessage("OnDrawGizmos");
        Assert.Equal(new[] { (points[0], points[1], Color.red), (points[1], points[2], Color.red) }, Gizmos.lines);
        Assert.Equal(new[] { (points[1], 0.3f), (points[2], 0.3f) }, Gizmos.spheres);
    }
}
