// The game's scene, built as the Unity editor would have saved it: every object, name, tag,
// field and prefab that the scripts look up or are handed.
using UnityEngine;

/// <summary>
/// Build is the scene's whole content. It creates every object, wires the script fields that point
/// at each other, and leaves objects hidden or components disabled in the state the scripts expect
/// at start. Shared objects such as the HUD texts, the flames and the pause overlay are created
/// once and handed to several scripts, so any change to one of them reaches every script that holds
/// it.
/// </summary>
public static class Scene
{
    /// <summary>
    /// With no parent, the given x, y and z are world positions.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        // The parent is set before localPosition, so the given coordinates are relative to the
        // parent. In the other order, assigning transform.parent keeps the world position and
        // shifts the local one.
        if (parent != null) o.transform.parent = parent.transform;
        o.transform.localPosition = new Vector3(x, y, z);
        return o;
    }

    /// <summary>
    /// Size gives full extents, and only y and z of the center can be moved. For example, height
    /// 0.5 with centerY -0.25 puts the top face at local y 0, and length 50 with centerZ 25 makes
    /// the box span local z 0 to 50.
    /// </summary>
    static BoxCollider Box(GameObject o, float width, float height, float length, bool trigger = false, float centerY = 0, float centerZ = 0)
    {
        var box = o.AddComponent<BoxCollider>();
        box.size = new Vector3(width, height, length);
        box.center = new Vector3(0, centerY, centerZ);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// A behaviour added with enabled false gets no Start or Update calls until something enables
    /// it. The traffic and coin managers below are held back this way.
    /// </summary>
    static T With<T>(GameObject o, bool enabled = true) where T : Behaviour, new()
    {
        var component = o.AddComponent<T>();
        component.enabled = enabled;
        return component;
    }

    /// <summary>
    /// Active and enabled are separate switches. Active false hides the whole object, while enabled
    /// false keeps the object active with only its GUIText off, which is how Distance and Speed
    /// start.
    /// </summary>
    static GameObject Hud(string name, string text, bool active = true, bool enabled = true)
    {
        var o = Obj(name);
        With<GUIText>(o, enabled).text = text;
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// Each image gets its own 1x1 texture named like its object. pixelInset stays empty unless a
    /// rect is given.
    /// </summary>
    static GUITexture Image(string name, bool enabled, GameObject parent = null, Rect pixels = default)
    {
        var image = With<GUITexture>(Obj(name, parent), enabled);
        image.texture = new Texture2D(1, 1) { name = name };
        image.pixelInset = pixels;
        return image;
    }

    /// <summary>
    /// A sound that starts playing also loops. The others are created stopped and non-looping, for
    /// the scripts they are handed to.
    /// </summary>
    static AudioSource Sound(string name, bool playing = false)
    {
        var sound = Obj(name).AddComponent<AudioSource>();
        sound.loop = playing;
        if (playing) sound.Play();
        return sound;
    }

    static Rigidbody Body(GameObject o, bool kinematic)
    {
        var body = o.AddComponent<Rigidbody>();
        body.isKinematic = kinematic;
        return body;
    }

    /// <summary>
    /// Objects are built in dependency order: every value handed to a script field exists before
    /// that field is set.
    /// </summary>
    public static void Build()
    {
        // The MainCamera tag is what Unity's Camera.main looks up.
        var camera = Obj("Main Camera", null, 0, 3, 5.5f, "MainCamera");
        camera.transform.eulerAngles = new Vector3(10, 135, 0);
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>().Play();
        camera.AddComponent<SmoothFollow>();
        var character = Obj("Character", null, 0, 0.5f, 0);
        // The character is created just above so that its transform exists when it becomes the
        // SmoothLookAt target.
        var lookAt = camera.AddComponent<SmoothLookAt>();
        lookAt.target = character.transform;
        lookAt.damping = 0;

        // Distance and Speed stay active with their text disabled. The coins counter is a UI Text
        // rather than a GUIText, and it, the close-call text and the coin icon all start inactive.
        var distance = Hud("Distance", "", true, false);
        var speed = Hud("Speed", "", true, false);
        var coinsText = Obj("Coins Text");
        With<UnityEngine.UI.Text>(coinsText).text = " X0";
        coinsText.SetActive(false);
        var closeText = Hud("Close Calls", "Close Calls", false);
        var coinIcon = Image("Coin Icon", true).gameObject;
        coinIcon.SetActive(false);
        var pauseOverlay = Image("Pause Overlay", false);
        // Flames is a child of the character, half a unit up and 1.5 behind its origin, so it
        // moves with the bike. BikeManager, CollisionDetect and IngameGUI all receive this same
        // object.
        var flames = Obj("Flames", character, 0, 0.5f, -1.5f);

        // The 1 by 1 by 3 collider gets a rigidbody with gravity off and all position and rotation
        // frozen, so physics forces do not move or turn the character.
        Box(character, 1, 1, 3);
        Body(character, false).useGravity = false;
        character.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
        var movement = character.AddComponent<Movement>();
        movement.controls = Movement.controlType.none;
        movement.build = buildType.build;
        movement.rotationSpeed = 2;
        movement.rotationAngle = 30;
        movement.turnSpeedLimit = 0.3f;
        movement.bikeSpeed = 1.2f;
        movement.mainCamera = camera.transform;
        // The Traffic and Coins holders exist as transforms for Movement. The traffic and coin
        // managers built below are made their children.
        movement.trafficManager = Obj("Traffic").transform;
        movement.coinManager = Obj("Coins").transform;
        movement.distanceTravelledText = distance;
        movement.speedText = speed;
        movement.speedIncreasingText = Hud("Speed Increasing", "Speed Increasing", false);
        var detect = character.AddComponent<CollisionDetect>();
        detect.bikeSound = Sound("Bike Sound", true).gameObject;
        detect.coinSound = Sound("Coin Sound").gameObject;
        detect.crashSound = Sound("Crash Sound").gameObject;
        detect.screamSound = Sound("male").gameObject;
        Sound("Thud");
        detect.onePlus = Obj("Plus One", null, 1000, 0, 0);
        detect.onePlus.AddComponent<TextMesh>().text = "+1";
        detect.coinText = coinsText.GetComponent<UnityEngine.UI.Text>();
        detect.flames = flames;
        // With these values, BikeManager's boost raises bikeSpeed from 1.2 by nitrousSpeed 1 to
        // 2.2 for nitrousTime 3. It then restores the speed it saved when the boost started.
        var bike = character.AddComponent<BikeManager>();
        bike.nitrousSpeed = 1;
        bike.nitrousTime = 3;
        bike.flames = flames;

        // The rider's two bones carry kinematic bodies, so physics forces leave them at 0.75 and
        // 1.25 above the rider.
        var rider = Obj("Rider", character, 0, 0.5f, 0);
        rider.AddComponent<EnableRagdoll>().mainCam = camera.transform;
        foreach (var (bone, height) in new[] { ("Bip001", 0.75f), ("Bip001 Head", 1.25f) })
        {
            var part = Obj(bone, rider, 0, height, 0);
            Box(part, 0.5f, 0.5f, 0.5f);
            Body(part, true);
        }

        Obj("Roads");
        // The road piece is tagged Road. Its two rails, at x -6 and 6 on a road 12 wide, are
        // tagged Rail. Each rail box is 2 high with center 1, so it rises from local y 0 to 2.
        var road = Obj("Road", null, 0, 0, 0, "Road");
        road.transform.localScale = new Vector3(1, 1, 50);
        Box(road, 12, 0.5f, 50, false, -0.25f, 25);
        foreach (var side in new[] { -6f, 6f })
            Box(Obj("Rail", road, side, 0, 0, "Rail"), 0.5f, 2, 50, false, 1, 25);
        var roads = With<RoadManager>(Obj("Road Manager", null, 0, 0, -100));
        roads.prefab = StandIn.Prefab(road).transform;
        roads.numberOfObjects = 12;
        roads.recycleOffset = 30;

        var cars = Obj("Traffic Cars");
        // Each tuple gives the lane's x, whether its traffic is incoming, and how far ahead its
        // manager sits: lane -4 at 150, incoming lane 4 at 250, and lane 2 at 350. Each lane gets
        // its own car prefab and its own disabled TrafficManager.
        foreach (var (lane, incoming, ahead) in new[] { (-4f, false, 150f), (4f, true, 250f), (2f, false, 350f) })
        {
            var car = Obj("Car", null, 0, 1, 0, "Cars");
            Box(car, 2, 2, 4);
            var drive = car.AddComponent<TrafficMovement>();
            drive.incoming = incoming;
            drive.speed = 30;
            drive.nearMissDistance = 4;
            var traffic = With<TrafficManager>(Obj("Traffic Manager", movement.trafficManager.gameObject, 0, 0, ahead), false);
            traffic.incoming = incoming;
            traffic.Vehicles = new[] { StandIn.Prefab(car).transform };
            traffic.trafficParent = cars;
            traffic.numberOfObjects = 3;
            traffic.recycleOffset = 10;
            traffic.spawnDistance = 400;
            traffic.minRoadRange = 80;
            traffic.maxRoadRange = 160;
            traffic.spawnPoint = lane;
        }

        // Each tuple gives the lane's x and the manager's z. A coin group holds five rows 3 units
        // apart, so its trigger coins cover z 0 to 12 inside the group.
        foreach (var (lane, ahead) in new[] { (0f, 60f), (-4f, 100f), (4f, 140f) })
        {
            var group = Obj("Coin Group");
            for (int row = 0; row < 5; row++)
            {
                var coin = Obj("Coin", Obj("Row", group, 0, 0, row * 3), 0, 0, 0, "Coins");
                Box(coin, 1.5f, 1.5f, 1.5f, true);
                coin.AddComponent<MeshRenderer>();
                coin.AddComponent<Destroy>();
            }
            // CoinManager places its 4 groups starting at its own local position plus
            // Movement.distanceTravelled, each next one a random 60 to 120 further on. With
            // distance 0, the lane-0 groups start at z 60. A group moves to the front once its z
            // plus 40 falls below distanceTravelled. Because the manager starts disabled, it reads
            // that distance when it is enabled, not now.
            var coins = With<CoinManager>(Obj("Coin Manager", movement.coinManager.gameObject, lane, 1, ahead), false);
            coins.prefab = StandIn.Prefab(group).transform;
            coins.numberOfObjects = 4;
            coins.recycleOffset = 40;
            coins.minGap = 60;
            coins.maxGap = 120;
        }

        // Menu2D and IngameGUI sit on one GUI object and share the same HUD texts, coin icon and
        // pause overlay. Showing or hiding one of these from either script changes what the other
        // finds.
        var gui = Obj("GUI");
        var menu = gui.AddComponent<Menu2D>();
        menu.nativeAdMenu = Obj("Menu Native Ad");
        menu.logoText = Obj("Logo", camera, 0, 0, 4);
        menu.logoText.AddComponent<TextMesh>().text = "Ride";
        menu.nosTexture = new Texture2D(1, 1) { name = "Nitrous Tutorial" };
        menu.cointext = coinsText;
        menu.closetext = closeText;
        menu.distanceTravelledText = distance;
        menu.speedText = speed;
        menu.tutorialTexture = Image("Tutorial", false).gameObject;
        menu.pauseTexture = pauseOverlay.gameObject;
        menu.coinTexture = coinIcon;
        menu.soundOnTexture = new Texture2D(1, 1) { name = "Sound On" };
        menu.soundOffTexture = new Texture2D(1, 1) { name = "Sound Off" };
        var ingame = gui.AddComponent<IngameGUI>();
        ingame.closecalltext = closeText;
        ingame.coinstext = coinsText;
        ingame.distanceTravelledText = distance;
        ingame.speedText = speed;
        ingame.pauseTexture = pauseOverlay.gameObject;
        ingame.flames = flames;
        ingame.coinTexture = coinIcon;
        ingame.pause_nativead = Obj("Pause Native Ad");
        ingame.pause_nativead.SetActive(false);
        ingame.smallLabelStyle = new GUIStyle();
        ingame.bigLabelStyle = new GUIStyle();
        ingame.overLabelStyle = new GUIStyle();
        ingame.endCoinTexture = new Texture2D(1, 1) { name = "Coin" };

        var panel = Obj("Store Panel");
        var store = Obj("InAppStore").AddComponent<InAppStore>();
        store.storeSceneGO = panel;
        // Button rects run down from y 413 in steps of 108 (413, 305, 197 and 89), each 154 by 77
        // pixels at x 947.
        var buttons = new GUITexture[4];
        for (int i = 0; i < 4; i++)
            buttons[i] = Image("Store Button " + (i + 1), true, panel, new Rect(947, 413 - 108 * i, 154, 77));
        store.button1Tex = buttons[0];
        store.button2Tex = buttons[1];
        store.button3Tex = buttons[2];
        store.button4Tex = buttons[3];
        store.button1 = buttons[0].gameObject;
        store.button2 = buttons[1].gameObject;
        store.button3 = buttons[2].gameObject;
        store.button4 = buttons[3].gameObject;
        // The panel is deactivated after its buttons are built, so they start hidden along with it
        // while staying active themselves.
        panel.SetActive(false);

        Obj("Prefences").AddComponent<Prefences>();
    }
}
