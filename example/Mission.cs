// The start's mission scene (scene 4), laid out along +z: spawn points at the origin, the camera
// behind and above them looking down +z, and in its centre ray a treasure box, an item of the
// item group, then the mission's enemies with a military vehicle and a barrel near them.
using com.ootii.AI.Controllers;
using com.ootii.Cameras;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Builds every object first and calls Placeholders(manager) last, so that step only fills the
    /// GameManager references still null. The arrays must be filled here, because Placeholders
    /// leaves array fields untouched.
    /// </summary>
    static void Mission()
    {
        GameManager manager = Make("GameManager").AddComponent<GameManager>();
        // Index i of each of these four arrays holds the objects named with i + 1, so SpawnPoint1
        // and CameraPoint1 share index 0.
        manager.initPos = new Transform[6];
        manager.cameraInitPos = new Transform[6];
        manager.missionBriefingsUI = new GameObject[6];
        manager.missionBriefingsCam = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            manager.initPos[i] = Make("SpawnPoint" + (i + 1)).transform;
            // With no parent the local position is the world position. Each camera point is 3.5 up
            // and 5 back from the origin, where all six spawn points stay at their default
            // position.
            manager.cameraInitPos[i] = Point("CameraPoint" + (i + 1), null, 0f, 3.5f, -5f);
            // The briefing UI and cameras start inactive, unlike the spawn and camera points.
            manager.missionBriefingsUI[i] = Make("missionBriefingUI" + (i + 1), null, false);
            manager.missionBriefingsCam[i] = Make("missionBriefingCam" + (i + 1), null, false);
        }
        // Three inactive environment roots. Like the other arrays, this one would stay null if it
        // were not set here.
        manager.environment = new[] { Make("Environment1", null, false), Make("Environment2", null, false), Make("Environment3", null, false) };

        GameObject rig = Make("CameraHandler");
        // The rig component starts disabled while its object stays active. cameraHandler and
        // mainCameraHandler below are this same object and its transform.
        rig.AddComponent<AdventureRig>().enabled = false;
        manager.cameraHandler = rig;
        manager.mainCameraHandler = rig.transform;
        // As a child of the rig, the camera moves with it. Camera.main looks for an active object
        // with the MainCamera tag and a Camera component.
        GameObject camera = Make("Main Camera", rig.transform);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>();
        Make("ButtonSound").AddComponent<AudioSource>();
        manager.myTouchController = Make("TouchController").AddComponent<TouchController>();

        // Horse and cart come from the same builder and differ only in isCart and in the cart's
        // four wheel points.
        manager.mainHorsePlayer = Mount("Horse", false);
        manager.mainCart = Mount("Cart", true);
        // The character's transform is kept so that each enemy built below can be given it as its
        // target.
        manager.mainCharacter = Character();

        GameObject ui = Make("mainUIPanel");
        manager.mainUIPanel = ui;
        // missionNumber starts inactive under the panel. The two failure labels further down are
        // inactive roots with no parent.
        manager.missionNumber = Label("missionNumber", ui, false);
        manager.bulletAmmo_Label = Label("bulletAmmo_Label", ui, true);
        manager.grenadeAmmo_Label = Label("grenadeAmmo_Label", ui, true);
        manager.time_Label = Label("time_Label", ui, true);
        manager.score = Label("score", ui, true);
        manager.enemyLabel = Label("enemyLabel", ui, true);
        manager.level_Fails_no_Health = Label("level_Fails_no_Health", null, false);
        manager.level_Fails_no_Time = Label("level_Fails_no_Time", null, false);
        manager.healthBar = Make("healthBar", ui.transform).AddComponent<UISlider>();
        manager.touchValue = Make("touchValue", ui.transform).AddComponent<UISlider>();
        // The touch slider starts at 0.5 instead of the field's default of 0.
        manager.touchValue.value = 0.5f;
        manager.healthSprite = Make("healthSprite", ui.transform).AddComponent<UIBasicSprite>();
        // aimSprite is held as a GameObject, so its UISprite is added on a separate line and not
        // stored. jumpButton starts inactive, and its sprite is stored.
        manager.aimSprite = Make("aimSprite", ui.transform);
        manager.aimSprite.AddComponent<UISprite>();
        manager.jumpButton = Make("jumpButton", ui.transform, false);
        manager.jumpSprite = manager.jumpButton.AddComponent<UISprite>();
        // Five root panels, each inactive with a TweenAlpha on it.
        manager.pausePanel = Panel("pausePanel");
        manager.clearPanel = Panel("clearPanel");
        manager.failPanel = Panel("failPanel");
        manager.backgroundPanel = Panel("backgroundPanel");
        manager.comingSoonPanel = Panel("comingSoonPanel");

        // The box is a 0.5 radius sphere at z 10. Its particle object comes from Prefab, so it is
        // an active object passed to SceneRunner.Prefab.
        GameObject box = Solid("TreasureBox", null, "Box", 0f, 3.5f, 10f, 0.5f);
        box.AddComponent<TreasureBehaviour>().particle = Prefab("TreasureParticle");
        GameObject items = Make("ItemGroup");
        items.AddComponent<ItemPhaseBehaviour>();
        // Four items at x 0, 1.5, 3 and 4.5 (i times 1.5), all at z 20 beyond the box. Only the
        // group carries ItemPhaseBehaviour.
        for (int i = 0; i < 4; i++)
        {
            Solid("Item" + (i + 1), items.transform, "Box", i * 1.5f, 3.5f, 20f, 0.5f).AddComponent<EnemyItemBehaviour>();
        }

        // Six inactive groups. Each gets the five clustered enemies plus a sixth at (2, 4, 3) near
        // the spawn points, so each group holds six enemies.
        manager.levelMembers = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            manager.levelMembers[i] = Make("LevelMembers" + (i + 1), null, false);
            Enemies(manager.levelMembers[i].transform, manager.mainCharacter);
            Enemy(manager.levelMembers[i].transform, manager.mainCharacter, 2f, 4f, 3f);
        }
        // The two later phases are inactive children of the AIManager. Each holds five enemies in
        // the same cluster at z 30 to 33 used in every level group.
        AIManager waves = Make("AIManager").AddComponent<AIManager>();
        waves.phase_2 = Make("phase_2", waves.transform, false).transform;
        waves.phase_3 = Make("phase_3", waves.transform, false).transform;
        Enemies(waves.phase_2, manager.mainCharacter);
        Enemies(waves.phase_3, manager.mainCharacter);

        // The vehicle group is made inline and only the vehicle is kept. It is tagged AIPlayer
        // like the enemies, has a larger 1.5 radius, and its explosion is an inactive child.
        GameObject vehicle = Solid("MilitaryVehicle", Make("VehicleGroup").transform, "AIPlayer", 5f, 2f, 32f, 1.5f);
        vehicle.AddComponent<MilitaryVehicleBehaviour>().explosion = Make("VehicleExplosion", vehicle.transform, false).transform;
        // The barrel sits at x -4, z 31, beside the enemy cluster, and is also tagged AIPlayer.
        Solid("Barrel", Make("BarrelGroup").transform, "AIPlayer", -4f, 1f, 31f, 0.5f).AddComponent<BarrelBehaviour>();
        // The obstacle at z 15 stands between the box and the items. The wall at z -6 stands
        // behind the spawn points.
        Solid("Obstacle", null, "Obstacle", 0f, 1f, 15f, 1f);
        Solid("Wall", null, "Wall", 0f, 1f, -6f, 1f);

        // Runs last, so every reference set above is kept. Only fields still null get blank
        // inactive objects named after them.
        Placeholders(manager);
    }

    /// <summary>The horse or the cart, with its front and back ray points and, on the cart, wheels.</summary>
    static Transform Mount(string name, bool isCart)
    {
        GameObject mount = Make(name);
        mount.AddComponent<Animator>();
        MainHorseBehaviour horse = mount.AddComponent<MainHorseBehaviour>();
        horse.isCart = isCart;
        // Ray points 1 up, at 1.5 ahead of and 1.5 behind the mount's origin.
        horse.frontRay = Point("frontRay", mount.transform, 0f, 1f, 1.5f);
        horse.backRay = Point("backRay", mount.transform, 0f, 1f, -1.5f);
        // The horse gets an empty array rather than null, so the loop below is skipped and the
        // field is still set.
        horse.cartWheel = new Transform[isCart ? 4 : 0];
        for (int i = 0; i < horse.cartWheel.Length; i++)
        {
            // Wheel positions follow from i: wheel1 (-1, 0.5, -1), wheel2 (-1, 0.5, 1), wheel3 (1,
            // 0.5, -1), wheel4 (1, 0.5, 1).
            horse.cartWheel[i] = Point("wheel" + (i + 1), mount.transform, i < 2 ? -1f : 1f, 0.5f, i % 2 == 0 ? -1f : 1f);
        }
        return mount.transform;
    }

    /// <summary>The main character on layer 10, which the aim ray passes through.</summary>
    static Transform Character()
    {
        GameObject character = Make("MainCharacter");
        character.tag = "MainPlayer";
        character.layer = 10;
        character.AddComponent<SphereCollider>();
        // The controller starts disabled while its object is active.
        character.AddComponent<AdventureController>().enabled = false;
        character.AddComponent<Animator>();
        character.AddComponent<CharacterController>();
        PlayerBehaviour player = character.AddComponent<PlayerBehaviour>();
        player.catridge_Pos = Point("catridge_Pos", character.transform, 0.3f, 1f, 0.3f);
        player.aoc_catridge_Pos = Point("aoc_catridge_Pos", character.transform, 0.3f, 1f, 0.5f);
        player.m4_shotPos = Point("m4_shotPos", character.transform, 0.3f, 1f, 0.8f);
        player.grenadeThrowPos = Point("grenadeThrowPos", character.transform, 0.5f, 1f, 0.5f);
        // Two weapon models under the character; only the first starts active.
        player.weapon = new[] { Make("WhiteEagleModel", character.transform), Make("M4Model", character.transform, false) };
        // The blood splats are inactive roots, not children of the character.
        player.hdBloodSplat = new[] { Make("hdBloodSplat1", null, false), Make("hdBloodSplat2", null, false), Make("hdBloodSplat3", null, false) };
        player.mgCatridge = Prefab("Cartridge");
        // The grenade is built by hand with a 0.2 collider, a rigidbody and an explosion prefab.
        // It is then passed to SceneRunner.Prefab, like the objects Prefab() makes.
        GameObject grenade = Make("Grenade");
        grenade.AddComponent<SphereCollider>().radius = 0.2f;
        grenade.AddComponent<Rigidbody>();
        grenade.AddComponent<GrenadeBehaviour>().explosion = Prefab("Explosion");
        SceneRunner.Prefab(grenade);
        player.grenade = grenade;
        // Fills only PlayerBehaviour's own fields that are still null. The grenade and the other
        // references set above are kept.
        Placeholders(player);
        return character.transform;
    }

    /// <summary>Five enemies close together in the line of fire, within a grenade's reach.</summary>
    static void Enemies(Transform group, Transform player)
    {
        Enemy(group, player, 0f, 3.5f, 30f);
        Enemy(group, player, 1f, 3.5f, 31f);
        Enemy(group, player, -1f, 3.5f, 31f);
        Enemy(group, player, 0f, 3.5f, 32f);
        Enemy(group, player, 1f, 3.5f, 33f);
    }

    /// <summary>
    /// Each enemy is an AIPlayer-tagged sphere of radius 0.5 at a world position, given the player
    /// transform it sends damage to.
    /// </summary>
    static void Enemy(Transform group, Transform player, float x, float y, float z)
    {
        Solid("Enemy", group, "AIPlayer", x, y, z, 0.5f).AddComponent<AIPlayerBehaviour>().player = player;
    }

    /// <summary>
    /// Sets the parent first, then the world position, so x, y and z are world coordinates whatever
    /// the parent.
    /// </summary>
    static GameObject Solid(string name, Transform parent, string tag, float x, float y, float z, float radius)
    {
        GameObject go = Make(name, parent);
        go.tag = tag;
        go.transform.position = new Vector3(x, y, z);
        go.AddComponent<SphereCollider>().radius = radius;
        return go;
    }

    /// <summary>
    /// Unlike Solid, this sets the local position. x, y and z are offsets from the parent, or world
    /// coordinates when parent is null.
    /// </summary>
    static Transform Point(string name, Transform parent, float x, float y, float z)
    {
        Transform point = Make(name, parent).transform;
        point.localPosition = new Vector3(x, y, z);
        return point;
    }

    /// <summary>
    /// A null parent gives a root label; active decides whether it starts shown.
    /// </summary>
    static UILabel Label(string name, GameObject parent, bool active)
    {
        return Make(name, parent == null ? null : parent.transform, active).AddComponent<UILabel>();
    }

    static GameObject Panel(string name)
    {
        GameObject panel = Make(name, null, false);
        panel.AddComponent<TweenAlpha>();
        return panel;
    }

    /// <summary>
    /// An active root object, handed to SceneRunner.Prefab and returned for a field to hold.
    /// </summary>
    static GameObject Prefab(string name)
    {
        GameObject prefab = Make(name);
        SceneRunner.Prefab(prefab);
        return prefab;
    }
}
