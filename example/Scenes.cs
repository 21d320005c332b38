/*
 * Builds the game's scenes in code and registers a builder under each scene name, with both back
 * screens sharing one. The level builder makes the HUD texts, three power cells, the home tower,
 * the waypoint legs, the spawner, the player with its starting parts, the garage shop, the pause
 * menu, the camera and the map area. It wires each control to its handler through onChange.
 * Enemies, bullets, missiles and shop parts go under the inactive Prefabs object as templates
 * handed to the components that use them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes in code, as Unity's scene files would hold them. Art and sound are blank.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Layer 8 is named before any builder runs, so NameToLayer("map") in the level returns 8
        // rather than -1.
        LayerMask.layers[8] = "map";
        Engine.AddScene("StartScreen", BuildStartScreen);
        Engine.AddScene("Information", BuildBackScreen);
        Engine.AddScene("Highscore", BuildBackScreen);
        Engine.AddScene("level", BuildLevel);
    }

    static void BuildStartScreen()
    {
        var menu = Add<StartScreen>("StartScreen");
        menu.anim = menu.gameObject.AddComponent<Animator>();
        // When the Animator's "Start" bool turns true, GameStart is sent to this object one second
        // later.
        menu.anim.events.Add(("Start", "GameStart", 1));
        Click<Button>("Start", null, menu.StartPressed);
        Click<Button>("Information", null, menu.Information);
        Click<Button>("Highscore", null, menu.HighScore);
        Click<Button>("Quit", null, menu.Quit);
    }

    /// <summary>
    /// The Information and Highscore screens hold only a Back button, whose handler is Back on a
    /// StartScreen component named Menu.
    /// </summary>
    static void BuildBackScreen() => Click<Button>("Back", null, Add<StartScreen>("Menu").Back);

    static void BuildLevel()
    {
        var hud = Make("Canvas").transform;
        var prefabs = Make("Prefabs");
        // Inactive, so nothing made under it is woken, started, updated or checked for contacts.
        prefabs.SetActive(false);

        var brains = Add<Brains>("Brains");
        brains.money = 500;
        brains.Cooldown = 5;
        brains.units = Add<Text>("Money", hud);
        brains.healthText = Add<Text>("Health kits", hud);
        brains.repairText = Add<Text>("Repair kits", hud);
        brains.tower1 = Cell("power coreA", 0, 0);
        brains.tower2 = Cell("power coreB", -8, -6);
        brains.tower3 = Cell("power coreC", 8, -6);

        // Home sits at (0, -12), below the cells at (0, 0), (-8, -6) and (8, -6). Its solid 2 x 2
        // box means contacts arrive as OnCollisionEnter2D unless the other box is a trigger.
        var home = Add<Home>("hometower", null, 0, -12, "home");
        home.health = 1000;
        Box(home.gameObject, 2, false);
        home.hpBar = Bar("hometower hp", home.transform, 1000);
        home.died = Make("tower", home.transform);
        brains.forceField = Make("force field", home.transform);
        var gameOver = Add<GameOver>("Game over", hud);
        gameOver.gameObject.SetActive(false);
        home.gameover = gameOver.gameObject;
        home.gameoverKills = Add<Text>("Kills", gameOver.transform);

        // Both paths and the four last legs lead on to the same legs toward each cell and home.
        var legs = new[] { Path("Pathleft1", -6, 20, -6, 8, 3), Path("Pathright", 6, 20, 6, 8, 3),
            Path("to A", 0, 7, 0, 3, 2), Path("to B", -6, 1, -6, -4, 2), Path("to C", 6, 1, 6, -4, 2), Path("to D", -3, -6, 0, -9, 2) };
        // Each leg, the last four included, gets a NextWaypointParent naming "to A", "to B", "to
        // C" and "to D" in that order.
        foreach (var leg in legs)
        {
            var next = leg.gameObject.AddComponent<NextWaypointParent>();
            (next.waypointParentA, next.waypointParentB, next.waypointParentC, next.waypointParentD) = (legs[2], legs[3], legs[4], legs[5]);
        }

        var enemyBullet = Projectile<Bullet>("enemy bullet", prefabs.transform, "enemybullet");
        // One enemy bullet template is shared by all eight enemy kinds.
        enemyBullet.speed = 0.2f;
        var spawner = Add<Spawner>("Spawner", null, 0, 22);
        // The spawner sits at (0, 22), above the path starts at y 20, turned 180 degrees about z.
        spawner.transform.rotation = Quaternion.AngleAxis(180, Vector3.forward);
        spawner.coolDown = 30;
        // Makes one enemy template under Prefabs, tagged enemy, with range filling both
        // attackRange and range, rotationSpeed 300 for every kind, and one gun 0.6 ahead. When die
        // is set during Update, DeathSound is sent that same frame, because a zero delay is
        // already due when events run, and Destroy follows half a second later.
        GameObject Enemy<T>(string name, float health, float speed, float range, float damage, float fireCD, float units) where T : Enemy, new()
        {
            var e = Add<T>(name, prefabs.transform, 0, 0, "enemy");
            (e.health, e.speed, e.attackRange, e.range, e.damage, e.fireCD, e.units, e.rotationSpeed) = (health, speed, range, range, damage, fireCD, units, 300);
            e.guns = new[] { Make("gun", e.transform, 0, 0.6f).transform };
            e.bullet = enemyBullet.gameObject;
            e.gameObject.AddComponent<Animator>().events.AddRange(new[] { ("die", "DeathSound", 0f), ("die", "Destroy", 0.5f) });
            Box(e.gameObject, 1, false);
            e.healthCanvas = Make("canvas", e.transform).transform;
            e.healthBar = Add<Slider>(name + " health", e.healthCanvas);
            e.deathSound = new[] { Sound(e.gameObject, 1), Sound(e.gameObject, 1) };
            return e.gameObject;
        }
        // Arguments run health, speed, range, damage, fireCD, units. The walking turret thus has
        // 40 health, speed 1.5, range 5, damage 10, fireCD 1.5 and 50 units.
        spawner.walkingTurret = Enemy<EnemyShip>("walking turret", 40, 1.5f, 5, 10, 1.5f, 50);
        spawner.spaceshipgunner = Enemy<EnemyShip>("spaceship gunner", 30, 2.5f, 5, 8, 1, 40);
        spawner.bomber = Enemy<Bomber>("bomber", 30, 3, 6, 100, 1, 60);
        spawner.battlecar = Enemy<EnemyShip>("battlecar", 50, 2, 4, 10, 1.2f, 60);
        spawner.scout = Enemy<EnemyShip>("scout", 20, 3.5f, 4, 5, 0.7f, 30);
        spawner.sniper = Enemy<EnemyShip>("sniper", 25, 1.5f, 9, 25, 3, 70);
        spawner.groundtank = Enemy<EnemyShip>("ground tank", 100, 1, 5, 20, 2, 100);
        spawner.spaceshipTank = Enemy<EnemyShip>("spaceship tank", 120, 1.2f, 5, 15, 1.5f, 120);
        (spawner.thiryseconds, spawner.twentyseconds, spawner.tenseconds, spawner.fiveseconds, spawner.goodluck) =
            (Sound(spawner.gameObject, 2), Sound(spawner.gameObject, 2), Sound(spawner.gameObject, 2), Sound(spawner.gameObject, 2), Sound(spawner.gameObject, 2));
        // Typing "click Skip wave" calls SetTimer. The spawner keeps the button's object as
        // skipWave.
        spawner.skipWave = Click<Button>("Skip wave", hud, spawner.SetTimer).gameObject;
        spawner.WaveText = Add<Text>("WaveText", hud);

        var player = Add<Player>("Player", null, 4, -12, "Player");
        player.health = 100;
        player.gameObject.AddComponent<Animator>().events.Add(("teleport", "Teleport", 1));
        player.gameObject.AddComponent<SpriteRenderer>();
        Box(player.gameObject, 1, false);
        // The player, garage marker and camera all start at (4, -12). Starting parts hang under
        // builder with set "", while shop parts carry set volo.
        var builder = Make("builder", player.transform, 0, 0, "builder").transform;
        player.wing = Part("wing", builder, 180, 0, "");
        player.guns = Guns("guns", builder, 10, 0.25f, "");
        player.frame = Part("frame", builder, 100, 0, "");
        player.trusters = Trusters("trusters", builder, 10, "");
        player.bullet = Projectile<Bullet>("bullet", prefabs.transform, "bullet").gameObject;
        player.Missle = Missile("missile", prefabs.transform, 30, 2);
        // Unlike the shop's twin turret, this one has no parent, so it is a live top-level object
        // at (-20, -20); only its bullet template goes under Prefabs.
        player.Turret = Turret("Turret", null, -20, -20, prefabs.transform, 5);
        player.garage = Make("garage", null, 4, -12).transform;
        player.miniMap = Make("Minimap", hud);
        player.miniMapFrame = Make("Minimap frame", hud);
        player.healthbar = Add<Slider>("Health", hud);
        player.healthText = Add<Text>("HealthText", hud);
        player.missleCooldownImage = Add<Image>("Missile cooldown", hud);
        player.missleCoolDown = 4;
        player.respawnTimer = Add<Text>("Respawn", hud);
        player.respawnTimer.gameObject.SetActive(false);
        (player.shoot, player.teleportSound) = (Sound(player.gameObject), Sound(player.gameObject));

        var garage = Add<Garage>("Garage", hud);
        garage.gameObject.SetActive(false);
        player.garageCanvas = garage.gameObject;
        garage.type = Add<Text>("Type", garage.transform);
        garage.button = Sound(garage.gameObject);
        var panels = new[] { "Wings", "Guns", "Frames", "Thrusters", "Weapons", "Kits" };
        garage.buttons = Array.ConvertAll(panels, p => Make(p, garage.transform));
        // Panel i is made from panels[i], so the shop's numbers below mean 0 Wings, 1 Guns, 2
        // Frames, 3 Thrusters, 4 Weapons and 5 Kits. Only Wings starts active.
        for (int i = 0; i < panels.Length; i++)
        {
            // panel and kind are new each pass, so each tab's lambda keeps its own pair. Capturing
            // i instead would see 6 after the loop and index past the array.
            var (panel, kind) = (garage.buttons[i], panels[i]);
            panel.SetActive(i == 0);
            Click<Button>(kind + " tab", garage.transform, () => { garage.ButtonPressed(); garage.SetActive(panel); garage.SetText(kind); });
        }
        Shop("Volo wing", 0, BuyPart.parts.wings, 100, Part("volo wing", prefabs.transform, 240, 0, "volo"));
        Shop("Volo guns", 1, BuyPart.parts.gun, 150, Guns("volo guns", prefabs.transform, 15, 0.2f, "volo"));
        Shop("Volo frame", 2, BuyPart.parts.frame, 150, Part("volo frame", prefabs.transform, 150, 0, "volo"));
        Shop("Volo thrusters", 3, BuyPart.parts.truster, 100, Trusters("volo thrusters", prefabs.transform, 12, "volo"));
        Shop("Heavy missiles", 4, BuyPart.parts.missiles, 200, Missile("heavy missile", prefabs.transform, 60, 4));
        Shop("Twin turret", 4, BuyPart.parts.turret, 300, Turret("twin turret", prefabs.transform, 0, 0, prefabs.transform, 10));
        // Puts a BuyPart named for the item on the given panel, with a "Buy N" label and a Button
        // on the same object whose onChange is Buy. Typing "click Volo wing" therefore reaches
        // Buy.
        void Shop(string name, int panel, BuyPart.parts kind, float cost, GameObject part)
        {
            var buy = Add<BuyPart>(name, garage.buttons[panel].transform);
            (buy.thepart, buy.cost, buy.part, buy.buy) = (kind, cost, part, Sound(buy.gameObject));
            Add<Text>(name + " label", buy.transform).text = "Buy " + cost;
            buy.gameObject.AddComponent<Button>().onChange = buy.Buy;
        }
        Click<Button>("Health kit", garage.buttons[5].transform, garage.BuyHealthKit);
        Click<Button>("Repair kit", garage.buttons[5].transform, garage.BuyRepairKit);

        var pause = Add<PauseManager>("Pause menu", hud);
        pause.gameObject.SetActive(false);
        player.pauseMenu = pause.gameObject;
        pause.masterVolume = Click<Slider>("Volume", pause.transform, pause.MasterVolume);
        pause.masterVolume.value = 1;
        // The lambda reads pause.fullscreen when clicked, after this line has stored the toggle
        // there.
        pause.fullscreen = Click<Toggle>("Fullscreen", pause.transform, () => pause.FullScreen(pause.fullscreen));
        pause.resolutionDropdown = Click<Dropdown>("Resolution", pause.transform, pause.SetResolution);
        Click<Button>("Quit", pause.transform, pause.Quit);

        var camera = Add<CameraScript>("Main Camera", null, 4, -12, "MainCamera");
        // Tagged MainCamera so Camera.main finds it. Size 10 spans 20 units over 720 pixels, about
        // 0.028 units a pixel in ScreenToWorldPoint.
        camera.gameObject.AddComponent<Camera>().orthographicSize = 10;
        (camera.player, camera.speed) = (player.transform, 0.1f);

        var map = Make("map area", null, 0, 5);
        map.layer = LayerMask.NameToLayer("map");
        // The trigger box is resized to 26 x 22 around (0, 5), so it spans x -13 to 13 and y -6 to
        // 16.
        Box(map, 1, true).size = new Vector2(26, 22);
    }

    /// <summary>
    /// Every object in the scenes is made here. z is always 0, x and y are local to the parent, and
    /// a null parent leaves the object top-level.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, string tag = "Untagged") where T : Component, new() =>
        Make(name, parent, x, y, tag).AddComponent<T>();

    /// <summary>
    /// The name is what a typed click matches. The control is returned for callers that keep it.
    /// </summary>
    static T Click<T>(string name, Transform parent, Action use) where T : Selectable, new()
    {
        var control = Add<T>(name, parent);
        control.onChange = use;
        return control;
    }

    /// <summary>
    /// clipLength defaults to half a second; countdown voices use 2 and enemy death sounds 1.
    /// </summary>
    static AudioSource Sound(GameObject go, float clipLength = 0.5f)
    {
        var sound = go.AddComponent<AudioSource>();
        sound.clipLength = clipLength;
        return sound;
    }

    /// <summary>
    /// A square box, returned so a caller can reshape it, as the map area does.
    /// </summary>
    static BoxCollider2D Box(GameObject go, float size, bool trigger)
    {
        var box = go.AddComponent<BoxCollider2D>();
        (box.size, box.isTrigger) = (new Vector2(size, size), trigger);
        return box;
    }

    static Slider Bar(string name, Transform parent, float max)
    {
        var bar = Add<Slider>(name, parent);
        (bar.maxValue, bar.value) = (max, max);
        return bar;
    }

    // Death destroys child 1, the cell's core.
    static PowerCell Cell(string name, float x, float y)
    {
        var cell = Add<PowerCell>(name, null, x, y, "powercore");
        cell.health = 1000;
        cell.gameObject.AddComponent<Animator>();
        Box(cell.gameObject, 2, false);
        Make("base", cell.transform);
        Make("core", cell.transform);
        cell.hpBar = Bar(name + " hp", cell.transform, 1000);
        return cell;
    }

    // Four lanes of waypoints side by side, from (x0, y0) to (x1, y1).
    static Transform Path(string name, float x0, float y0, float x1, float y1, int points)
    {
        var path = Make(name).transform;
        for (int lane = 0; lane < 4; lane++)
        {
            var laneParent = Make("lane " + lane, path).transform;
            for (int p = 0; p < points; p++)
            {
                float t = p / (points - 1f), offset = lane * 0.5f - 0.75f;
                Make("waypoint " + p, laneParent, x0 + (x1 - x0) * t + offset, y0 + (y1 - y0) * t);
            }
        }
        return path;
    }

    static T Projectile<T>(string name, Transform parent, string tag) where T : Component, new()
    {
        var shot = Add<T>(name, parent, 0, 0, tag);
        // Every projectile carries a 0.3 trigger box, so its contacts come as trigger enter and
        // exit messages.
        Box(shot.gameObject, 0.3f, true);
        return shot;
    }

    static GameObject Missile(string name, Transform parent, float damage, int pierce)
    {
        // Damage and pierce are 30 and 2 for the player's missile, and 60 and 4 for heavy
        // missiles.
        var missile = Projectile<missle>(name, parent, "missle");
        (missile.damage, missile.pierce) = (damage, pierce);
        return missile.gameObject;
    }

    static GameObject Part(string name, Transform parent, float value, float fireCD, string set)
    {
        var part = Add<Part>(name, parent);
        (part.value, part.fireCD, part.set) = (value, fireCD, set);
        return part.gameObject;
    }

    static GameObject Guns(string name, Transform parent, float damage, float fireCD, string set)
    {
        // Guns are a Part whose value is their damage, with muzzles 0.3 to either side and 0.6
        // ahead.
        var guns = Part(name, parent, damage, fireCD, set);
        Make("muzzle left", guns.transform, -0.3f, 0.6f);
        Make("muzzle right", guns.transform, 0.3f, 0.6f);
        return guns;
    }

    static GameObject Trusters(string name, Transform parent, float speed, string set)
    {
        // Thrusters are a Part whose value is their speed and whose fireCD is 0, with flames 0.6
        // behind.
        var trusters = Part(name, parent, speed, 0, set);
        var flames = Make("flames", trusters.transform, 0, -0.6f).transform;
        Add<ParticleSystem>("flame left", flames);
        Add<ParticleSystem>("flame right", flames);
        return trusters;
    }

    // The guns face along the turret's right, the way Turret aims it.
    static GameObject Turret(string name, Transform parent, float x, float y, Transform prefabs, float damage)
    {
        var turret = Add<Turret>(name, parent, x, y);
        (turret.Cooldown, turret.range, turret.damage, turret.rotationSpeed, turret.fireTimes) = (2, 8, damage, 180, 3);
        turret.bullet = Projectile<Bullet>(name + " bullet", prefabs, "bullet").gameObject;
        turret.bullet.GetComponent<Bullet>().speed = 0.3f;
        turret.guns = new[] { Make("gun", turret.transform, 0.5f, 0.2f).transform, Make("gun", turret.transform, 0.5f, -0.2f).transform };
        foreach (var gun in turret.guns) gun.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
        return turret.gameObject;
    }
}
