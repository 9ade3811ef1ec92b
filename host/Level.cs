// The level's scene, built in code as the game's scene holds it: the 16 x 32 grid at the origin with
// Animal Control and the trucks on its reserved cells, the round, both players' money, the attacker's
// spawn buttons and overview camera, the toy room's dressing, and the VR rig with its hands and the
// spawners of the defender's pieces beside the grid.
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using unityutilities;

/// <summary>
/// The hands are kept static so the host's commands can reach them by side.
/// </summary>
public static class Level
{
    public static Hand leftHand, rightHand;

    public static void Build(int scene)
    {
        Display.displays = new[] { new Display(), new Display() };

        GridManager grid = Make("Grid").AddComponent<GridManager>();
        Transform g = grid.transform;
        grid.gridWidth = 16;
        grid.gridLength = 32;
        // Order matters: startZones[0], Truck 1, is the spawn point the spawn buttons use for
        // invaders.
        grid.startZones = new[] { Make("Truck 1", g, 14.5f, 0.5f, 11.5f).transform, Make("Truck 2", g, 1.5f, 0.5f, 22.5f).transform, Make("Truck 3", g, 7.5f, 0.5f, 30.5f).transform };
        GameObject home = Make("Animal Control", g, 2.5f, 0.5f, 3);
        // Only this object carries the home tag, so a lookup by that tag finds it.
        home.tag = "home";
        grid.endZone = home.transform;
        grid.pathTester = Make("Path tester", g);
        grid.pathTester.AddComponent<NavMeshAgent>();
        grid.failSound = Sound("Fail", g);
        grid.successSound = Sound("Success", g);

        // The round and both players' money.
        HEALTH health = Make("Game").AddComponent<HEALTH>();
        Transform ui = Make("Monitor").transform;
        Transform room = Make("Room").transform;
        health.wait = Label("Wait", ui, "Waiting for the players: press space");
        health.helpText = Label("Help", ui, "Buy invaders: soldier, dino, car").gameObject;
        // Both Game Over labels start disabled, and the host's show command lists only enabled
        // Text, so neither appears until it is enabled.
        health.gameOver1 = Label("Game Over 2D", ui, "Game Over", false);
        health.gameOver2 = Label("Game Over 3D", room, "Game Over", false);
        health.time2D = Label("Time 2D", ui, "");
        health.time3D = Label("Time 3D", room, "");

        AttackerManager attacker = Make("Attacker").AddComponent<AttackerManager>();
        attacker.display = Label("Attacker money", ui, "");
        attacker.gameManager = health;
        attacker.timeBetweenPayraises = 10;
        // The defender's money is a TextMesh in the room rather than a UI Text, so show lists it
        // whether or not it is enabled.
        DefenderResourceManager defender = Make("Defender money", room, -2, 2, 0).AddComponent<DefenderResourceManager>();
        defender.display = defender.gameObject.AddComponent<TextMesh>();
        defender.gameManager = health;

        // The attacker's spawn buttons.
        SpawnUIManager spawns = Make("Spawn buttons", ui).AddComponent<SpawnUIManager>();
        spawns.spawnPoint = grid.startZones[0];
        spawns.attackerManager = attacker;
        spawns.grid = g;
        spawns.progressBar = Make("Progress bar", ui).AddComponent<Image>();
        spawns.soldier = Invader("Soldier", 30, 1.5f, 10);
        spawns.dino = Invader("Dino", 100, 1, 30);
        spawns.car = Invader("Car", 50, 3, 20);

        // The overview camera on the second display.
        CameraController overview = Make("Overview camera", null, 8, 10, 16).AddComponent<CameraController>();
        overview.speed = 5;
        overview.scrollSensitivity = 1;
        overview.mouseSensitivity = 0.02f;
        overview.cam = Make("Camera", overview.transform).AddComponent<Camera>();
        // Only the child camera is pitched. Positive x tilts it forward and down by 60 degrees,
        // onto the grid.
        overview.cam.transform.localRotation = Quaternion.Euler(60, 0, 0);

        // The toy room's dressing: letter blocks on some environment cells, the door block last.
        GameObject[] blocks = { Block("Block A", null), Block("Block B", null), Block("Block C", new[] { new Material("Plastic"), new Material("Felt") }), Block("Door", null) };
        foreach (Vector3 spot in new[] { new Vector3(0.5f, 0.5f, 6.5f), new Vector3(2.5f, 0.5f, 6.5f), new Vector3(4.5f, 0.5f, 6.5f), new Vector3(12.5f, 0.5f, 12.5f) })
        {
            GameObject letters = Make("Letter spot", g, spot.x, spot.y, spot.z);
            letters.AddComponent<MeshFilter>();
            // Each spot gets a Material of its own.
            letters.AddComponent<MeshRenderer>().sharedMaterial = new Material("Debug box");
            letters.AddComponent<LetterBlockInstantiator>().letterBlocks = blocks;
        }
        Make("Ceiling fan", room, 8, 4, 16).AddComponent<Spin>().speed = 45;

        // Tools: a navigation test agent, and a dummy that walks straight ahead.
        NavmeshTest test = Make("Test agent", g, 10.5f, 0.5f, 25.5f).AddComponent<NavmeshTest>();
        test.gameObject.AddComponent<NavMeshAgent>().speed = 2;
        test.target = Make("Test target", g, 10.5f, 0.5f, 20.5f).transform;
        // This dummy is made with Make, not Prefab, so it is in the scene from the start.
        Unit<dummyWalkForward>(Make("Walking dummy", g, 10.5f, 0.5f, 2.5f), 30, 0.5f).gameObject.AddComponent<NavMeshAgent>();

        // The VR player: the rig with its two hands, and a spawner for each piece beside the grid.
        Transform rig = Make("VR rig", null, -3, 0, 8).transform;
        rig.gameObject.AddComponent<AdjustPos>();
        leftHand = MakeHand("Left hand", rig, -0.3f, OVRInput.Controller.LTouch);
        rightHand = MakeHand("Right hand", rig, 0.3f, OVRInput.Controller.RTouch);
        // The hands are linked only once both exist.
        leftHand.otherHand = rightHand;
        rightHand.otherHand = leftHand;

        // Spawners sit at odd z from 1 to 17, two units apart, so their half-unit boxes never
        // touch. The ball follows at z 19.
        Spawner(1, WallPiece("Wall 1x1", Wall.WallType.Unit1x1, 1));
        Spawner(3, WallPiece("Wall 2x1", Wall.WallType.Unit2x1, 2));
        Spawner(5, Tower<DefendingUnit>("Tower", 100, 4, 10, 1).gameObject);
        Spawner(7, Tower<AreaEffectTower>("Spikes", 40, 1.5f, 5, 1, true).gameObject);

        DiskTower disks = Tower<DiskTower>("Disk tower", 120, 10, 10, 1);
        // The muzzle is a child of the pivot, so turning the pivot aims it. The pivot is 0.8 above
        // the base and the muzzle 0.5 ahead of the pivot.
        disks.pivot = Make("Pivot", disks.transform, 0, 0.8f, 0).transform;
        disks.spawnPoint = Make("Muzzle", disks.pivot, 0, 0, 0.5f).transform;
        disks.diskPrefab = Shot<Disk>("Disk", 8, 3);
        Spawner(9, disks.gameObject);

        BubbleTower bubbles = Tower<BubbleTower>("Bubble tower", 80, 4, 5, 1);
        bubbles.pivot = Make("Pivot", bubbles.transform, 0, 0.8f, 0).transform;
        bubbles.spawnPoint = Make("Wand", bubbles.pivot, 0, 0, 0.5f).transform;
        bubbles.bubblePrefab = Shot<Bubble>("Bubble", 2, 4);
        Spawner(11, bubbles.gameObject);

        SodaSpillTower soda = Tower<SodaSpillTower>("Soda spill", 60, 1.5f, 0, 1, true);
        soda.speedModifier = 0.5f;
        soda.health = 20;
        soda.destructable = true;
        soda.healthBar = Make("Health bar", soda.transform, 0, 0.5f, 0).transform;
        // The health bar and the chewed model start hidden; the package model is the one shown.
        soda.healthBar.gameObject.SetActive(false);
        soda.packageModel = Make("Package", soda.transform);
        soda.chewedModel = Make("Chewed", soda.transform);
        soda.chewedModel.SetActive(false);
        Spawner(13, soda.gameObject);

        YoYoTower yoyo = Tower<YoYoTower>("Yoyo tower", 100, 3, 20, 1);
        // The yoyo hangs 0.5 below the arm's end: the arm is at (1, 1, 0) and the yoyo at (1, 0.5,
        // 0), so the string starts half a unit long.
        yoyo.YoYoObject = Make("Yoyo", yoyo.transform, 1, 0.5f, 0);
        Rigidbody body = yoyo.YoYoObject.AddComponent<Rigidbody>();
        // Kinematic and without gravity, so physics never moves the yoyo; only code does.
        body.isKinematic = true;
        body.useGravity = false;
        yoyo.YoYoObject.AddComponent<Yoyo>().damage = 20;
        Collider hit = yoyo.YoYoObject.AddComponent<BoxCollider>();
        hit.isTrigger = true;
        // hit.transform is the yoyo's own transform, so this shrinks the whole yoyo object to 0.3,
        // not just its collider.
        hit.transform.localScale = Vector3.one * 0.3f;
        yoyo.cylinderCollider = Make("Cylinder", yoyo.transform, 0, 0.5f, 0).AddComponent<MeshCollider>();
        yoyo.cylinderCollider.enabled = false;
        GameObject selector = Make("Selector", yoyo.transform, 0, 1, 0);
        selector.AddComponent<BoxCollider>().isTrigger = true;
        selector.AddComponent<YoYoSelect>().yoyo = yoyo;
        StringResizer line = yoyo.gameObject.AddComponent<StringResizer>();
        line.yoyoString = Make("String", yoyo.transform);
        line.endPoint0 = Make("Arm", yoyo.transform, 1, 1, 0).transform;
        line.endPoint1 = yoyo.YoYoObject.transform;
        Spawner(15, yoyo.gameObject);

        Spawner(17, Tower<ExampleTriggeredTower>("Triggered tower", 80, 3, 10, 1).gameObject);

        // The ball is a scene object, not a prefab, and it has no spawner.
        GameObject ball = Make("Ball", null, -2, 1, 19);
        ball.tag = "grabbable";
        BouncyBall bouncy = ball.AddComponent<BouncyBall>();
        bouncy.damage = 15;
        bouncy.lifespan = 600;
        ball.AddComponent<Rigidbody>().useGravity = false;
        ball.AddComponent<SphereCollider>().radius = 0.15f;
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var made = new GameObject(name);
        // With worldPositionStays false, x, y and z are taken in the parent's space. With no
        // parent they are world coordinates.
        made.transform.SetParent(parent, false);
        made.transform.localPosition = new Vector3(x, y, z);
        return made;
    }

    /// <summary>
    /// isPrefab keeps the object and its children out of the scene; Instantiate makes the live
    /// copies.
    /// </summary>
    static GameObject Prefab(string name, string tag = "Untagged") => new GameObject(name) { isPrefab = true, tag = tag };

    static AudioSource Sound(string name, Transform parent) => Make(name, parent).AddComponent<AudioSource>();

    static Text Label(string name, Transform parent, string text, bool shown = true)
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        label.enabled = shown;
        return label;
    }

    // What the inspector sets on a serialized field that is not public.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    static T Unit<T>(GameObject made, float health, float speed) where T : AttackingUnit, new()
    {
        T unit = made.AddComponent<T>();
        unit.health = health;
        unit.speedMax = speed;
        // These fields are not public, so the sounds go in through Set. If GetField finds no such
        // name it returns null, and the call then throws. Each sound is a child named after the
        // unit.
        Set(unit, "damagedSound", Sound(made.name + " hurt", made.transform));
        Set(unit, "deathSound", Sound(made.name + " dies", made.transform));
        // The health bar floats 1.2 above the unit and starts hidden.
        unit.healthBar = Make("Health bar", made.transform, 0, 1.2f, 0).transform;
        unit.healthBar.gameObject.SetActive(false);
        made.AddComponent<BoxCollider>();
        return unit;
    }

    static GameObject Invader(string name, float health, float speed, float cost)
    {
        AttackingUnit unit = Unit<AttackingUnit>(Prefab(name), health, speed);
        unit.deploymentCost = cost;
        // The agent's speed is kept equal to speedMax.
        unit.gameObject.AddComponent<NavMeshAgent>().speed = speed;
        return unit.gameObject;
    }

    static GameObject Block(string name, Material[] materials)
    {
        GameObject block = Prefab(name);
        RandomChildColorChanger changer = block.AddComponent<RandomChildColorChanger>();
        changer.possibleColors = new[] { new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1), new Color(1, 1, 0) };
        // A null list becomes empty, so the changer never holds null.
        changer.possibleMaterials = materials ?? new Material[0];
        var wood = new Material("Wood");
        // Both sides share one wood Material, so a change to that material reaches both. Only the
        // sides carry the color_changing tag; the letter does not.
        for (int i = 0; i < 2; i++)
        {
            GameObject side = Make("Side", block.transform);
            side.tag = "color_changing";
            side.AddComponent<MeshRenderer>().sharedMaterial = wood;
        }
        Make("Letter", block.transform).AddComponent<MeshRenderer>().sharedMaterial = new Material("Letter");
        return block;
    }

    static Hand MakeHand(string name, Transform rig, float x, OVRInput.Controller controller)
    {
        GameObject made = Make(name, rig, x, 1, 0);
        SphereCollider touch = made.AddComponent<SphereCollider>();
        touch.radius = 0.1f;
        touch.isTrigger = true;
        Hand hand = made.AddComponent<Hand>();
        hand.thisController = controller;
        return hand;
    }

    static void Spawner(float z, GameObject prefab)
    {
        // The spawner is named after its prefab and stands at x -2, outside the grid's x 0 edge, 1
        // unit up.
        GameObject spawner = Make(prefab.name + " spawner", null, -2, 1, z);
        spawner.AddComponent<BoxCollider>().size = Vector3.one * 0.5f;
        spawner.AddComponent<Spawner>().prefab = prefab;
    }

    static GameObject Ghost(string name)
    {
        GameObject ghost = Prefab(name + " ghost");
        ghost.AddComponent<MeshRenderer>().sharedMaterial = new Material("Ghost");
        return ghost;
    }

    static GameObject WallPiece(string name, Wall.WallType type, float length)
    {
        GameObject piece = Prefab(name, "grabbable");
        Wall wall = piece.AddComponent<Wall>();
        wall.type = type;
        wall.ghostPrefab = Ghost(name);
        piece.AddComponent<Rigidbody>().useGravity = false;
        // The collider runs along x for the wall's length: 2x1 gives (2, 1, 1).
        piece.AddComponent<BoxCollider>().size = new Vector3(length, 1, 1);
        return piece;
    }

    static T Tower<T>(string name, int cost, float range, float damage, float seconds, bool onGround = false) where T : DefendingUnit, new()
    {
        GameObject piece = Prefab(name, "grabbable");
        T tower = piece.AddComponent<T>();
        tower.unitCost = cost;
        tower.attackRange = range;
        tower.damagePerAttack = damage;
        tower.secondsPerAttack = seconds;
        // Every tower attacks on its own. placedOnGround is true only for Spikes and Soda spill.
        tower.attackAutomatically = true;
        tower.placedOnGround = onGround;
        tower.ghostPrefab = Ghost(name);
        // The range sphere is a trigger child, handed to the tower through the non-public
        // detectionSphere field.
        GameObject sphere = Make("Range", piece.transform);
        sphere.AddComponent<SphereCollider>().isTrigger = true;
        Set(tower, "detectionSphere", sphere);
        Set(tower, "attackSound", Sound(name + " attacks", piece.transform));
        piece.AddComponent<Rigidbody>().useGravity = false;
        piece.AddComponent<BoxCollider>();
        return tower;
    }

    static GameObject Shot<T>(string name, float speed, float lifespan) where T : Projectile, new()
    {
        GameObject shot = Prefab(name);
        T projectile = shot.AddComponent<T>();
        projectile.speed = speed;
        projectile.lifespan = lifespan;
        SphereCollider touch = shot.AddComponent<SphereCollider>();
        touch.radius = 0.2f;
        touch.isTrigger = true;
        return shot;
    }
}
