using System.Collections.Generic;
using DG.Tweening;
using SYVIRO;
using UnityChan;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The game's scene, built in code as the Unity scene holds it: the objects the scripts look up,
/// the inspector's field values, and the prefabs they load.
/// </summary>
public static class Scene
{
    static GameObject Make(string name, Transform parent = null, bool active = true, string tag = null)
    {
        GameObject go = new GameObject(name);
        // SetParent with false keeps local values, so a child starts at its parent's local origin.
        if (parent != null) go.transform.SetParent(parent, false);
        if (tag != null) go.tag = tag;
        // Activation comes last, after parent and tag are set.
        go.SetActive(active);
        return go;
    }

    static GameObject Box(GameObject go, Vector3 size, Vector3 center, bool trigger = false)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.center = center;
        box.isTrigger = trigger;
        return go;
    }

    static GameObject Marker(string name, string tag, float z, bool active)
    {
        // A trigger strip 10 wide, 4 high and 0.5 deep, centred at world z.
        GameObject go = Box(Make(name, null, active, tag), new Vector3(10, 4, 0.5f), Vector3.zero, true);
        go.transform.position = new Vector3(0, 0, z);
        return go;
    }

    static T Ui<T>(string name, Transform parent, bool active = true) where T : Component, new()
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    static GameObject Hamper<T>(string name, HamperType type) where T : Hamper, new()
    {
        // A unit box raised by 0.5, so its base sits at the object's origin.
        GameObject go = Box(Make(name, null, true, "hamper"), Vector3.one, new Vector3(0, 0.5f, 0));
        go.layer = LayerMask.NameToLayer("hamper");
        go.AddComponent<MeshRenderer>();
        go.AddComponent<T>().HamperType = type;
        return Engine.Asset(go);
    }

    static GameObject Prop(string tag)
    {
        GameObject go = Box(Make(tag, null, true, tag), new Vector3(2, 2, 6), Vector3.zero, true);
        go.layer = LayerMask.NameToLayer("prop");
        go.AddComponent<MeshRenderer>();
        go.AddComponent<Prop>();
        return Engine.Asset(go);
    }

    static AnimationCurve Wave()
    {
        return new AnimationCurve(new Keyframe(0, 0), new Keyframe(5, 1), new Keyframe(10, 0));
    }

    public static void Build()
    {
        Engine.Reset();
        // Layer names go in before Hamper and Prop look them up with NameToLayer.
        LayerMask.names = new List<string> { "Default", "hamper", "prop" };

        // Prefabs loaded by path.
        GameObject fence = Make("Fence", null, true, "fence");
        fence.transform.eulerAngles = new Vector3(-90, 0, 0);
        fence.AddComponent<Fence>();
        GameObject fx = Make("fx", fence.transform);
        Make("bottom", fx.transform).AddComponent<ParticleSystemRenderer>();
        Make("trail_b", fx.transform);
        Resources.Add("Prefab/Fence", fence);
        Resources.Add("Prefab/fx", Make("fx"));
        Resources.Add("Prefab/lightningMAX", Make("lightningMAX"));
        Resources.Add("Prefab/Lightning", Make("Lightning"));

        // Camera with its own canvas.
        GameObject cam = Make("MainCamera", null, true, "MainCamera");
        cam.transform.position = new Vector3(0, 1.5f, -7);
        cam.AddComponent<Camera>();
        cam.AddComponent<Animator>();
        Transform camCanvas = Make("Canvas", cam.transform).transform;
        // Names such as ctiem and levelt must match the paths Status reads, like
        // "MainCamera/Canvas/ctiem".
        Ui<Image>("number", Make("ctiem", camCanvas, false).transform);
        Transform tutorials = Make("Tutorials", camCanvas, false).transform;
        foreach (string arrow in new[] { "left", "up", "down" }) Ui<Image>(arrow, tutorials, false);
        // Looked up after the loop that made the left arrow.
        UIEffects arrowEffect = tutorials.Find("left").gameObject.AddComponent<UIEffects>();
        arrowEffect.isMove = arrowEffect.isAlpha = true;
        arrowEffect.pos = new Vector2(-0.2f, 0);
        arrowEffect.alphaRange = new Vector2(0.3f, 1);
        arrowEffect.moveCurve = arrowEffect.alphaCurve = Wave();
        Transform pause = Make("pause", camCanvas, false).transform;
        Ui<Button>("continue", pause);
        Ui<Button>("restart", pause);
        GameObject levelt = Make("levelt", camCanvas, false);
        levelt.AddComponent<DOTweenAnimation>();
        Ui<Text>("Text", levelt.transform);
        Transform hud = Make("hud", camCanvas).transform;
        Image timeUi = Ui<Image>("time_ui", hud);
        Text distanceTxt = Ui<Text>("distanceTxt", hud);
        Text goldTxt = Ui<Text>("goldTxt", hud);
        Slider hpSlider = Ui<Slider>("hpSlider", hud);
        Ui<Text>("debug", camCanvas).gameObject.AddComponent<NewBehaviourScript>();
        GameObject pointer = Make("GvrReticlePointer", cam.transform);
        pointer.transform.localPosition = new Vector3(0, 0, 2);
        Ui<Image>("wait", pointer.transform, false);
        Make("click", pointer.transform);
        MVLVRPointer gaze = pointer.AddComponent<MVLVRPointer>();
        gaze.WaitTime = 2;

        // Menu canvas.
        GameObject menu = Make("Canvas");
        menu.transform.position = new Vector3(0, 1.1f, -0.2f);
        GameObject play = Make("play_btn", menu.transform);
        play.AddComponent<Image>();
        play.AddComponent<EventTrigger>();
        Effects pulse = play.AddComponent<Effects>();
        pulse.isScale = true;
        pulse.sca = new Vector3(0.1f, 0.1f, 0);
        pulse.scaleCurve = Wave();
        GameObject clearing = Make("clearing", menu.transform, false);
        SelectMode select = clearing.AddComponent<SelectMode>();
        Image[] choices = new Image[3];
        string[] names = { "revive", "res", "end_btn" };
        for (int i = 0; i < 3; i++)
        {
            choices[i] = Ui<Image>(names[i], clearing.transform);
            choices[i].gameObject.AddComponent<EventTrigger>();
        }
        select.UIRevive = choices[0];
        select.UIRes = choices[1];
        select.UIEnd = choices[2];
        Ui<Button>("back", menu.transform);
        // Active from the start, unlike the other menus.
        GameObject loginWindow = Make("loginWindow", menu.transform);

        // The hero.
        GameObject heroGo = Box(Make("hero", null, true, "hero"), new Vector3(1, 2, 1), new Vector3(0, 1, 0));
        heroGo.transform.eulerAngles = new Vector3(0, 180, 0);
        heroGo.AddComponent<Animator>();
        Hero hero = heroGo.AddComponent<Hero>();
        MoveListener move = heroGo.AddComponent<MoveListener>();
        Make("Shield", heroGo.transform, false);
        // Made before LightningLock, which finds it by name under the hero.
        Make("LookPos_candy", heroGo.transform).transform.localPosition = new Vector3(0, 1, 0);
        Make("tips", heroGo.transform, false);
        hero.light = Make("light", heroGo.transform, false);
        hero.speed = 20;
        hero.time_ui = timeUi;
        hero.distanceTxt = distanceTxt;
        hero.goldTxt = goldTxt;
        hero.hpSlider = hpSlider;
        // Both markers start hidden at z 0, while the speed marker is live at z 10.
        move.objUpdate = Marker("objUpdate", "obj", 0, false);
        move.changeLane = Marker("changeLane", "change", 0, false);
        Marker("speed", "speed", 10, true);

        // The track.
        GameObject roads = Make("Roads");
        roads.AddComponent<Road>();
        // The same layout RoadPos sets: Road1–Road5 at z 0, 30, 60, 90 and 120, and Road6 at -30
        // behind.
        for (int i = 1; i <= 6; i++) Make("Road" + i, roads.transform).transform.position = new Vector3(0, 0, i == 6 ? -30 : (i - 1) * 30);
        Marker("_road", "road", 0, true);

        // The game manager and its pools.
        GameObject manager = Make("GameManager");
        // Two sources. Only the first is given a clip.
        manager.AddComponent<AudioSource>().clip = new AudioClip { name = "music", length = 120 };
        manager.AddComponent<AudioSource>();
        Make("level", manager.transform);
        Make("hamper", manager.transform);
        Make("prop", manager.transform);
        GameManager gm = manager.AddComponent<GameManager>();
        // When these are the pool's props, their names become the pool keys, and "hamper1" is the
        // one its row rule singles out.
        gm.hamper = new[] { Hamper<Hamper1>("hamper1", HamperType.Bench), Hamper<Hamper2>("hamper2", HamperType.Barrel), Hamper<Hamper3>("hamper3", HamperType.Bonsai) };
        gm.prop = new[] { Prop("lightning"), Prop("medipack"), Prop("shield"), Prop("star") };
        gm.guide = Engine.Asset(Marker("guide", "guide", 0, true));

        // The older obstacle pool, off the track until switched on.
        GameObject oldPools = Make("HamperPools", null, false);
        oldPools.transform.position = new Vector3(50, 0, 0);
        // Shares gm.hamper, the same prefab array.
        oldPools.AddComponent<HamperPools>().props = gm.hamper;

        // Input, controller and effects.
        Make("UserInput").AddComponent<UserInput>();
        GameObject joy = Make("Joy");
        joy.AddComponent<Joy>().IceAxe = Make("IceAxe", joy.transform).transform;
        GameObject beam = Make("LightningLock");
        LightningLock lightningLock = beam.AddComponent<LightningLock>();
        lightningLock.lightning = Make("lightning", beam.transform);
        lightningLock.lightning.AddComponent<ParticleSystemRenderer>();
        // p is looked up by name, so LookPos_candy must already exist under the hero.
        lightningLock.p = hero.transform.Find("LookPos_candy");
        lightningLock.isMoveing = true;
        Make("EventSystem").AddComponent<GvrPointerInputModule>();

        // UnityChan's music starter and wind, the BLE bridge and the login SDK.
        GameObject musicStarter = Make("MusicStarter");
        // refAudioSource is this object's only AudioSource, the one given a clip on the next line.
        musicStarter.AddComponent<MusicStarter>().refAudioSource = musicStarter.AddComponent<AudioSource>();
        musicStarter.GetComponent<AudioSource>().clip = new AudioClip { name = "unitychan_theme", length = 90 };
        GameObject hair = Make("unitychan_hair");
        SpringManager springs = hair.AddComponent<SpringManager>();
        springs.springBones = new SpringBone[3];
        for (int i = 0; i < 3; i++) springs.springBones[i] = Make("bone" + i, hair.transform).AddComponent<SpringBone>();
        hair.AddComponent<RandomWind>();
        Make("BLEInteractive").AddComponent<BLEInteractive>();
        Make("SyviroLogin").AddComponent<SyviroLogin>();

        // The login window.
        User user = Make("User").AddComponent<User>();
        user.loginWindow = loginWindow;
        user.userName = Ui<InputField>("userName", loginWindow.transform);
        user.pass = Ui<InputField>("pass", loginWindow.transform);
        user.login = Ui<Button>("login", loginWindow.transform);
        user.register = Ui<Button>("register", loginWindow.transform);

        // Begin and the first Frame run only once every object and field above is in place.
        Engine.Begin();
        Engine.Frame();
    }
}
