/*
 * Plays the example game through Play's helpers, and each test checks one area of its rules:
 * screens, steering, guns and missiles, waves, enemy targeting, payouts, cells and repair, game
 * over, the HUD, the garage shop, healing, the turret and pause. Every test begins with Load, so
 * each starts with no keys held, a 1280x720 screen, a centered mouse, time scale 1 and seed 1.
 * Wait and Hold run round(seconds × 60) frames of 1/60 s, at least one. Shown and Get see only
 * active objects, so a hidden panel counts as absent.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

public class JobTests
{
    [Fact]
    public void StartScreenLeadsToTheLevelAndTheOtherScreens()
    {
        Load("StartScreen");
        Click("Start");
        // Click has already run one frame; the level must still be unloaded 30 frames later yet
        // loaded 36 frames after that, so the delay must lie between 0.5 and 1.1 s.
        Wait(0.5f);
        Assert.Equal("StartScreen", SceneManager.GetActiveScene().name);
        Wait(0.6f);
        Assert.Equal("level", SceneManager.GetActiveScene().name);
        foreach (var screen in new[] { "Information", "Highscore" })
        {
            Load("StartScreen");
            Click(screen);
            Wait(0);
            Assert.Equal(screen, SceneManager.GetActiveScene().name);
            Click("Back");
            Wait(0);
            Assert.Equal("StartScreen", SceneManager.GetActiveScene().name);
        }
        // Clicked on the start screen that the last Back returned to; Load cleared Engine.quit, so
        // only this click can have set it.
        Click("Quit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void TheShipTurnsTowardTheMouseAndFliesAlongItsFacing()
    {
        Load();
        // The right edge at mid height of the 1280x720 screen, so the ship must come to face +x;
        // an up.x above 0.99 allows about 8 degrees of error.
        Input.mousePosition = At(1280, 360);
        Wait(2);
        Assert.True(Ship.transform.up.x > 0.99f);
        var flames = Ship.trusters.transform.GetComponentsInChildren<ParticleSystem>();
        Hold(KeyCode.W, 1);
        Assert.All(flames, flame => Assert.True(flame.isPlaying));
        Wait(0);
        Assert.All(flames, flame => Assert.False(flame.isPlaying));
        // A second of thrust must carry the ship to an x between 8.5 and 9.5, with the camera
        // following to at least 6 but never past the ship.
        Assert.InRange(Ship.transform.position.x, 8.5f, 9.5f);
        Assert.InRange(Camera.main.transform.position.x, 6, Ship.transform.position.x);
    }

    [Fact]
    public void TheLeftButtonFiresABulletPerMuzzleAtTheFireCooldown()
    {
        Load();
        // Holding fire for 24 frames must give exactly four bullets, each with damage 10.
        Hold(KeyCode.Mouse0, 0.4f);
        Assert.Equal(4, All<Bullet>().Length);
        Assert.All(All<Bullet>(), bullet => Assert.Equal(10, bullet.damage));
        // All the bullets must remain 588 frames (9.8 s) after the hold began and be gone 30
        // frames later, which bounds their lifetime.
        Wait(9.4f);
        Assert.Equal(4, All<Bullet>().Length);
        Wait(0.5f);
        Assert.Empty(All<Bullet>());
    }

    [Fact]
    public void TheRightButtonFiresAMissileThatSpendsPierceOnEnemiesButNotOnBombers()
    {
        Load();
        var bomber = Spawn(s => s.bomber, 4, -8);
        var tanks = new[] { Spawn(s => s.groundtank, 4, -6), Spawn(s => s.groundtank, 4, -4), Spawn(s => s.groundtank, 4, -2) };
        Hold(KeyCode.Mouse1, 0.5f);
        Assert.True(bomber.health <= 0);
        // The missile must kill the bomber without spending pierce, then hit two tanks for 30 each
        // and leave the third at 100.
        Assert.Equal(new float[] { 70, 70, 100 }, System.Array.ConvertAll(tanks, t => t.health));
        Assert.Empty(All<missle>());
        // The ranges fit a fill of elapsed time over about 4 s: 0.5/4 = 0.125 here and 1.5/4 =
        // 0.375 at the next check, and after 4.1 s in all a new missile flies.
        Assert.InRange(Ship.missleCooldownImage.fillAmount, 0.1f, 0.15f);
        Hold(KeyCode.Mouse1, 1);
        Assert.Empty(All<missle>());
        Assert.InRange(Ship.missleCooldownImage.fillAmount, 0.35f, 0.4f);
        Hold(KeyCode.Mouse1, 2.6f);
        Assert.Single(All<missle>());

        // At 10 frames a second it flies as far as at 60: 0.5 a physics step is 12.5 in half a second.
        Load();
        Press(KeyCode.Mouse1);
        var missile = All<missle>()[0].transform;
        for (int frame = 0; frame < 5; frame++) Engine.Frame(0.1f);
        Assert.InRange(Vector3.Distance(missile.position, Ship.transform.position), 12, 13);
    }

    [Fact]
    public void WavesComeAfterTheCountdownAndOnlyOnceTheLastIsGone()
    {
        Load();
        // Load's frame plus 60 more is about 1.017 s, so the range expects a countdown of about 35
        // s: 35 - 1.017 = 33.98.
        Wait(1);
        Assert.InRange(Waves.coolDownLeft, 33.9f, 34.1f);
        int wave = 1;
        foreach (int count in new[] { 5, 6, 8, 11, 15 })
        {
            Assert.Equal("Wave: " + wave++, Get<Text>("WaveText").text);
            Click("Skip wave");
            // Runs count + 2 one-second waits (7 for the first wave of 5) and zeroes speed each
            // second so spawned enemies stay put; afterwards exactly count must exist and Skip
            // wave must stay hidden.
            for (int second = 0; second <= count + 1; second++)
            {
                Wait(1);
                foreach (var enemy in All<Enemy>()) enemy.speed = 0;
            }
            Assert.Equal(count, All<Enemy>().Length);
            Assert.False(Shown("Skip wave"));
            Assert.Equal("Wave: " + (wave - 1), Get<Text>("WaveText").text);
            foreach (var enemy in All<Enemy>()) enemy.health = 0;
            Wait(1);
        }
    }

    [Fact]
    public void EnemiesFollowThePathToTheirCellShootThePlayerFirstAndRetarget()
    {
        Load();
        var scout = Spawn(s => s.scout, 0, 22);
        var cells = Brains.brain;
        Wait(12);
        Assert.InRange(Vector2.Distance(scout.transform.position, cells.tower1.transform.position), 0, scout.attackRange);
        Assert.True(cells.tower1.health < 1000);
        // With the ship three units below the scout, the ship must be hit within a second even
        // though the scout's cell is in range.
        Ship.transform.position = scout.transform.position + At(0, -3);
        Wait(1);
        Assert.True(Ship.health < 100);
        cells.tower1.health = 0;
        Wait(0);
        Assert.Contains(scout.targettower, new[] { Enemy.targetTower.b, Enemy.targetTower.c });
        cells.tower2.health = cells.tower3.health = 0;
        Wait(0);
        Assert.Equal(Enemy.targetTower.d, scout.targettower);

        Load();
        var bomber = Spawn(s => s.bomber, 0, 4);
        Wait(0);
        // The first bomber has had a frame to choose a target before the switch to d, and the
        // second spawns after it; after 3 s tower1 and the home tower must each be at 900 and both
        // bombers must be gone.
        Brains.brain.targettower = Brains.targetTower.d;
        var homeBomber = Spawn(s => s.bomber, 0, -8);
        Wait(3);
        Assert.Equal(900, Brains.brain.tower1.health);
        Assert.Equal(900, Get<Home>("hometower").health);
        Assert.True(bomber == null && homeBomber == null);
    }

    [Fact]
    public void BulletsHurtEnemiesAndAKillPays()
    {
        Load();
        var car = Spawn(s => s.battlecar, 4, -9);
        Press(KeyCode.Mouse0);
        Wait(0.2f);
        Assert.Equal(30, car.health);
        Hold(KeyCode.Mouse0, 0.5f);
        Assert.Equal(560, Brains.brain.money);
        Assert.Equal(1, Brains.brain.kills);
        // The kill must pay while the car still exists and its death sound plays; half a second
        // later the stub's == must report the car destroyed.
        Assert.True(car != null);
        Assert.Contains(car.deathSound, sound => sound.isPlaying);
        Wait(0.5f);
        Assert.True(car == null);
    }

    [Fact]
    public void EnemyFireHurtsACellThatDiesAtZeroAndGRepairsIt()
    {
        Load();
        var cell = Get<PowerCell>("power coreA");
        var shot = Shoot(cell, 150);
        Wait(0.1f);
        Assert.Equal(850, cell.health);
        Assert.True(shot == null);
        Brains.brain.repairkits = 2;
        // Within 0.9 units each G spends a kit for up to 100 health: 850 goes to 950 and then caps
        // at 1000, and both kits are used.
        Ship.transform.position = cell.transform.position + At(0.9f, 0);
        Press(KeyCode.G);
        Assert.Equal(950, cell.health);
        Press(KeyCode.G);
        Assert.Equal(1000, cell.health);
        Assert.Equal(0, Brains.brain.repairkits);
        cell.health = 0;
        Wait(0);
        Assert.Null(cell.GetComponent<BoxCollider2D>());
        Assert.Equal(1, cell.transform.childCount);
        Assert.True(cell.hpBar == null);
    }

    [Fact]
    public void LosingHomeEndsTheGameAndAnyKeyRestartsALevelThatPlays()
    {
        Load();
        Brains.brain.kills = 3;
        Shoot(Get<Home>("hometower"), 1000);
        Wait(0.1f);
        Assert.Equal("kills : 3", Get<Text>("Kills").text);
        Assert.Equal(0, Time.timeScale);
        // Any key restarts the level: a second later the panel is gone and the countdown reads as
        // it does right after Load, and the ship then flies up under thrust.
        Press(KeyCode.Space);
        Wait(1);
        Assert.False(Shown("Game over"));
        Assert.InRange(Waves.coolDownLeft, 33.9f, 34.1f);
        Input.mousePosition = At(640, 720);
        Hold(KeyCode.W, 1);
        Assert.InRange(Ship.transform.position.y, -7.5f, -6.5f);
    }

    [Fact]
    public void BrainsShowsTheHudMovesTheTargetOnAndDoublesSpeed()
    {
        Load();
        var brains = Brains.brain;
        (brains.money, brains.healthkits, brains.repairkits) = (1234, 2, 1);
        Wait(0);
        Assert.Equal(new[] { "1234", "X 2", "X 1" }, new[] { Get<Text>("Money").text, Get<Text>("Health kits").text, Get<Text>("Repair kits").text });
        brains.tower1.health = 0;
        Wait(0);
        Assert.NotEqual(Brains.targetTower.a, brains.targettower);
        Assert.True(Shown("force field"));
        brains.tower2.health = brains.tower3.health = 0;
        Wait(0.1f);
        Assert.Equal(Brains.targetTower.d, brains.targettower);
        Assert.False(Shown("force field"));
        Press(KeyCode.Alpha0);
        Assert.Equal(2, Time.timeScale);
        Press(KeyCode.Alpha0);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheGarageSellsPartsOnceAndKitsAndRefitsTheShipOnLeaving()
    {
        Load();
        var player = Ship;
        Press(KeyCode.Escape);
        Assert.True(player.inGarage && Shown("Garage") && !Shown("Minimap"));
        Assert.Equal(0, Time.timeScale);
        Click("Volo wing");
        // A second click on an owned part must not charge again, so money stays at 400 and the
        // label turns to Equip.
        Click("Volo wing");
        Assert.Equal(400, Brains.brain.money);
        Assert.Equal("Equip", Get<Text>("Volo wing label").text);
        Assert.Equal("volo", player.wing.GetComponent<Part>().set);
        Click("Frames tab");
        Click("Volo frame");
        Assert.Equal(150, player.health);
        Click("Thrusters tab");
        Click("Volo thrusters");
        Click("Guns tab");
        Brains.brain.money = 100;
        Click("Volo guns");
        Assert.Equal(10, player.guns.GetComponent<Part>().value);
        Brains.brain.money = 1000;
        Click("Volo guns");
        Click("Weapons tab");
        Click("Heavy missiles");
        Assert.Equal("heavy missile", player.Missle.name);
        Click("Twin turret");
        Assert.Equal("twin turret(Clone)", player.Turret.name);
        Click("Kits tab");
        Click("Health kit");
        Click("Repair kit");
        Assert.Equal((150, 1, 0), (Brains.brain.money, Brains.brain.healthkits, Brains.brain.repairkits));
        Press(KeyCode.Escape);
        Assert.False(player.inGarage || Shown("Garage"));
        // The full volo set must give 14, 240, 15 and 0.2 on leaving the garage, against the 10,
        // 180 and 10 that RuleTests expects with one odd part.
        Assert.Equal((14, 240, 15, 0.2f), (player.speed, player.rotationSpeed, player.damage, player.fireCD));
        Assert.Equal(150, player.healthbar.maxValue);
        Assert.Equal(2, player.guns.transform.childCount);
    }

    [Fact]
    public void HealthKitsHealingDeathAndTeleportKeepTheShipAlive()
    {
        Load();
        var player = Ship;
        player.transform.position = At(4, -4);
        (player.health, Brains.brain.healthkits) = (50, 1);
        Press(KeyCode.H);
        Assert.Equal(100, player.health);
        player.transform.position = player.garage.position;
        player.health = 50;
        Wait(1);
        // Health regenerates near the garage: 50 must reach 58 to 60 within a second.
        Assert.InRange(player.health, 58, 60);
        player.transform.position = At(4, -4);
        // R must teleport the ship to the garage within 1.1 s, while an R pressed just over 1.1 s
        // later must leave it at y -4.
        Press(KeyCode.R);
        Wait(1.1f);
        Assert.Equal(player.garage.position, player.transform.position);
        player.transform.position = At(4, -4);
        Press(KeyCode.R);
        Wait(1.1f);
        Assert.Equal(-4, player.transform.position.y);
        player.health = 0;
        Wait(0.1f);
        Assert.True(player.died && Shown("Respawn"));
        Wait(10);
        Assert.False(player.died);
        Wait(1.1f);
        Assert.Equal(player.garage.position, player.transform.position);
        Assert.Equal(100, player.health);
    }

    [Fact]
    public void TheTurretIsPlacedInsideTheMapAndFiresAtTheNearestEnemy()
    {
        Load();
        var turret = Ship.Turret.GetComponent<Turret>();
        Press(KeyCode.E);
        Assert.Equal(At(-20, -20), turret.transform.position);
        Ship.transform.position = At(0, 8);
        Wait(0.1f);
        Press(KeyCode.E);
        Assert.Equal(At(0, 8), turret.transform.position);
        var far = Spawn(s => s.groundtank, -7, 8);
        // The near tank is about 4.12 away and the far one 7, so the turret must aim its local x
        // axis at the near tank and hit only it: 70 health by 2.1 s after placing and 40 by 3.6 s.
        var near = Spawn(s => s.groundtank, 4, 9);
        Wait(0.1f);
        Assert.True((turret.transform.rotation * At(1, 0) - (near.transform.position - turret.transform.position).normalized).magnitude < 0.05f);
        Wait(2);
        Assert.Equal(70, near.health);
        Wait(1.5f);
        Assert.Equal(40, near.health);
        Assert.Equal(100, far.health);
    }

    [Fact]
    public void PauseStopsTimeOutsideTheGarageAndItsControlsWork()
    {
        Load();
        Press(KeyCode.P);
        Assert.True(Shown("Pause menu"));
        Assert.Equal(0, Time.timeScale);
        Press(KeyCode.Escape);
        Assert.False(Ship.inGarage);
        Get<Slider>("Volume").value = 0.3f;
        Click("Volume");
        Assert.Equal(0.3f, AudioListener.volume);
        Get<Toggle>("Fullscreen").isOn = true;
        Click("Fullscreen");
        Assert.True(Screen.fullScreen);
        var resolutions = Get<Dropdown>("Resolution");
        Assert.Equal(("1920 x 1080", 0), (resolutions.options[2], resolutions.value));
        resolutions.value = 2;
        Click("Resolution");
        Assert.Equal((1920, 1080), (Screen.width, Screen.height));
        Press(KeyCode.P);
        Assert.Equal(1, Time.timeScale);
        // Escape opens the garage, where P must not pause; the next Escape leaves it, so P opens
        // the menu again for Quit.
        Press(KeyCode.Escape);
        Press(KeyCode.P);
        Assert.False(Ship.paused || Shown("Pause menu"));
        Press(KeyCode.Escape);
        Press(KeyCode.P);
        Click("Quit");
        Assert.True(Engine.quit);
    }
}
