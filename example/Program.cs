// The start: plays the engine's part for the game's scripts on the stand-in. It registers the
// scenes, makes their objects and sets their fields as a scene would (blank placeholders, no art),
// drives the frames and sends what a player and the physics would: button taps, touch axes and
// contacts. The scripts do the rest.
using System;
using ControlFreak2;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static MainMenuUI menu;
    static GameManager gm;
    static ProgressBar bar;
    static GameObject truck, mobileCrane, pillar, position, destination, hook;
    static CranController towerCrane;

    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent);
        g.SetActive(active);
        return g;
    }

    static T Make<T>(string name, Transform parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

    static void MainMenu()
    {
        menu = Make<MainMenuUI>("MainMenuUI");
        menu.BtnClickClip = new AudioClip();
        menu.MainMenu = Make("MainMenu");
        menu.panelLevel = Make("panelLevel", null, false);
        menu.helpScreen = Make("helpScreen", null, false);
        menu.exit_Panel = Make("exit_Panel", null, false);
    }

    static void LoadingScene()
    {
        var loading = Make<Loading>("Loading");
        loading.Image = Make<Image>("LoadBar");
        loading.fill = Make<Image>("Fill");
        loading.blackImage = Make("Black", null, false).AddComponent<Image>();
        loading.level = "gameplay";
    }

    static void Gameplay()
    {
        gm = Make<GameManager>("GameManager");
        gm.audioSource = gm.gameObject.AddComponent<AudioSource>();
        gm.blkScreen = Make<Image>("BlackScreen");
        gm.pnGamePlay = Make("pnGamePlay");
        gm.pnLevelComplete = Make("pnLevelComplete", null, false);
        gm.nextButton = Make("btnNext", gm.pnLevelComplete.transform);
        gm.pnGameOver = Make("pnGameOver", null, false);
        gm.pnPause = Make("pnPause", null, false);
        gm.pnPleaseWait = Make("pnPleaseWait", null, false);
        gm.camInner = Make("camInner");
        gm.camOuter = Make("camOuter");
        gm.camArm = Make("camArm");
        Make<AudioListener>("AudioListener");
        Make<com.ootii.Cameras.CameraController>("Camera");

        var levels = Make<LevelManager>("LevelManager");
        levels.Levels = new GameObject[10];
        for (int i = 0; i < levels.Levels.Length; i++) levels.Levels[i] = Make("Level " + (i + 1));
        var level = levels.Levels[0].transform;

        bar = Make<ProgressBar>("ProgressBar");
        bar.progressBar = Make("Bar", null, false);
        bar.progressCount = Make<Text>("Percent");
        bar.fillImage = Make<Image>("BarFill");
        bar.totalObjects = 2;

        mobileCrane = Make("MobileCrane", level);
        mobileCrane.AddComponent<RCC_CarControllerV3>().canControl = false;
        var crane = mobileCrane.AddComponent<MobileTowerCrane>();
        crane.body = Make("Body", mobileCrane.transform).transform;
        crane.lBow = Make("Boom", crane.body).transform;
        crane.extendPart1 = Make("Extend1", crane.lBow);
        crane.extendPart2 = Make("Extend2", crane.lBow);
        crane.followPoint = Make("HookPoint", crane.extendPart2.transform).transform;
        crane.followPoint.localPosition = new Vector3(0, -2, 8);
        crane.rope = Make("Rope", crane.followPoint);
        crane.audioSource = mobileCrane.AddComponent<AudioSource>();
        crane.operatingControls = Make("MobileCraneOperating", null, false);
        crane.minBody = -90;
        crane.maxBody = 90;

        hook = Make("Hook", level);
        crane.hook = hook;
        var hookScript = hook.AddComponent<Hook>();
        hookScript.mobileCrane = crane;
        hookScript.pickObjectPos = Make("PickPos", hook.transform);
        hookScript.pickObjectPos.transform.localPosition = new Vector3(0, -1, 0);

        towerCrane = Make<CranController>("TowerCrane", level);
        towerCrane.rotatePart = Make("Jib", towerCrane.transform).transform;
        towerCrane.trolley = Make("Trolley", towerCrane.rotatePart).transform;
        towerCrane.minRotate = -90;
        towerCrane.maxRotate = 90;
        towerCrane.maxScroll = 20;
        hookScript.towerCrane = towerCrane;

        var excavator = Make<ExcavatorControl>("Excavator", level);
        excavator.Excavator = excavator.gameObject;
        excavator.gameObject.AddComponent<RCC_CarControllerV3>().canControl = false;
        excavator.body = Make("ExcavatorBody", excavator.transform).transform;
        excavator.lBow = Make("ExcavatorBoom", excavator.body).transform;
        excavator.arm = Make("ExcavatorArm", excavator.lBow).transform;
        excavator.hand = Make("myhand", excavator.arm).transform;
        excavator.chainRigh = excavator.chainLeft = excavator.chainRighback = excavator.chainLeftback = Make<MeshRenderer>("Chain", excavator.transform);
        var freak = Make<FreakManager>("FreakManager");
        freak.excavator = excavator;
        freak.Crane = towerCrane;
        freak.mobilerTowerCrane = crane;

        truck = Make("Loader", level);
        truck.AddComponent<Rigidbody>();
        truck.AddComponent<RCC_CarControllerV3>();
        var loader = truck.AddComponent<Loader>();
        loader.trailer = Make("Trailer", truck.transform);
        loader.trailerDoor = Make("TrailerDoor", loader.trailer.transform);
        loader.level1Pillars = Make("TruckPillars", loader.trailer.transform, false);
        loader.mobileCrane = mobileCrane;
        loader.activatedObjects = Make("CranePillars", level, false);
        loader.mobileCraneControls = Make("MobileCraneControls", null, false);
        loader.excvator = excavator.gameObject;
        loader.excvatorControls = Make("ExcavatorControls", null, false);

        pillar = Make("Pillar", loader.activatedObjects.transform);
        pillar.tag = "PickAble";
        pillar.AddComponent<BoxCollider>();
        pillar.transform.position = new Vector3(0, 0, 8);
        position = Make("Position", level);
        position.AddComponent<BoxCollider>();
        Make("Target", position.transform).transform.position = new Vector3(6, 0, 4);
        destination = Make("Destination", level);
        destination.tag = "Destination";
        destination.AddComponent<BoxCollider>();
    }

    static void Until(Func<bool> done, float limit = 30)
    {
        for (float t = 0; !done(); t += 1 / 60f)
        {
            if (t > limit) throw new TimeoutException("The run stopped short of its next step.");
            Engine.Frame();
        }
    }

    static void Contact(GameObject who, GameObject other) => who.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());

    static void Main()
    {
        Engine.Scene("mainMenu", MainMenu);
        Engine.Scene("LoadingScene", LoadingScene);
        Engine.Scene("gameplay", Gameplay);

        Application.LoadLevel("mainMenu");
        Engine.Frame();
        Console.WriteLine("Scene opened: " + Engine.scene);
        menu.btn_Play();
        Console.WriteLine("Tap Play: level panel shown = " + menu.panelLevel.activeSelf);
        menu.btn_Level(2);
        Engine.Frame();
        Console.WriteLine("Tap level 2 (unlocked up to " + Preferences.Instance.LevelUnlock + "): still in " + Engine.scene);
        menu.btn_Level(1);
        Engine.Frame();
        Console.WriteLine("Tap level 1: scene opened: " + Engine.scene + ", level " + Preferences.Instance.Level);
        float start = Time.time;
        Until(() => Engine.scene == "gameplay");
        Console.WriteLine("Loading bars full after " + (Time.time - start).ToString("F1") + " s; scene opened: " + Engine.scene);
        Engine.Run(2);
        Console.WriteLine("Active level root: " + Array.Find(FindLevels(), g => g.activeSelf).name + "; black screen faded: " + !gm.blkScreen.gameObject.activeSelf);

        Contact(truck, destination);
        Engine.Run(2);
        Console.WriteLine("Truck at its destination: progress " + bar.progressCount.text);
        Console.WriteLine("Handover: mobile crane controllable = " + mobileCrane.GetComponent<RCC_CarControllerV3>().canControl
            + ", camera on " + UnityEngine.Object.FindObjectOfType<com.ootii.Cameras.CameraController>().Anchor.name
            + ", crane pillars shown = " + pillar.activeInHierarchy);

        CF2Input.SetAxis("SCranRotateHor", 1);
        CF2Input.SetAxis("MobilerCranRH", -1);
        Engine.Run(1);
        CF2Input.SetAxis("SCranRotateHor", 0);
        CF2Input.SetAxis("MobilerCranRH", 0);
        Engine.Frame();
        Console.WriteLine("Touch axes held 1 s: tower crane jib at " + towerCrane.rotatePart.localEulerAngles.y.ToString("F1")
            + " deg, mobile crane body at " + mobileCrane.GetComponent<MobileTowerCrane>().body.localEulerAngles.y.ToString("F1") + " deg");

        Contact(hook, pillar);
        Engine.Frame();
        Console.WriteLine("Hook picks the pillar: cranes paused = " + towerCrane.stop + ", pillar on the hook = " + (pillar.transform.parent == hook.transform));
        Engine.Run(1);
        Console.WriteLine("0.7 s later: cranes paused = " + towerCrane.stop);
        Contact(hook, position);
        Engine.Run(2.5f);
        Console.WriteLine("Pillar set down at " + pillar.transform.position + ": progress " + bar.progressCount.text);

        Until(() => gm.pnLevelComplete.activeSelf);
        Console.WriteLine("Level complete panel shown; level 2 unlocked = " + (Preferences.Instance.LevelUnlock == 2));
        gm.btn_Next();
        Engine.Frame();
        Console.WriteLine("Tap Next: scene opened: " + Engine.scene + ", level " + Preferences.Instance.Level + " loading");
    }

    static GameObject[] FindLevels() => UnityEngine.Object.FindObjectOfType<LevelManager>().Levels;
}
