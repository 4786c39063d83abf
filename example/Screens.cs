/*
 * Creates in code the object trees that each screen needs, wires their fields, and returns the
 * script that Program then drives. Every object comes from Make, which names, tags, parents,
 * places and activates it. GamePlay builds the manager and the level manager, which point at each
 * other, along with the canvas panels, three heroes, fifteen levels with their enemies, waves and
 * cars, and fourteen objectives. The per-level tables set how many enemies and cars each level
 * gets, and the wave objects handed to LevelManager line up with the nonzero wave entries.
 */
using System.Linq;
using DigitalRuby.PyroParticles;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Builds the screens that the scene files would hold, each field wired as the scene wires it.
/// How many enemies and cars a level holds is scene data, kept in the tables below.
/// </summary>
public static class Screens
{
    // Per level: enemies at the start, enemies of the second wave, cars to destroy.
    static readonly int[] enemies = { 2, 2, 2, 0, 0, 3, 0, 2, 3, 2, 6, 2, 4, 3, 6 };
    /// <summary>
    /// Index n is level n + 1. Level 3, for example, gets 2 enemies at the start, 2 more in its
    /// wave and no cars. The levels with a nonzero wave entry (2, 3, 6, 8 and 9) are exactly those
    /// whose wave object LevelManager receives below.
    /// </summary>
    static readonly int[] wave = { 0, 1, 2, 0, 0, 3, 0, 2, 2, 0, 0, 0, 0, 0, 0 };
    static readonly int[] cars = { 0, 0, 0, 3, 0, 0, 2, 0, 0, 0, 0, 0, 0, 0, 0 };
    /// <summary>
    /// Objectives take these tags in turn by index modulo 4, so Objective6 (index 5) is tagged
    /// spider.
    /// </summary>
    static readonly string[] objectiveTags = { "gorilla", "spider", "attack", "robbery" };

    public static GameObject Make(string name, GameObject parent = null, string tag = "Untagged", bool active = true)
    {
        var made = new GameObject(name) { tag = tag };
        // With no parent the object stays at the root and sits at the origin; otherwise it copies
        // the parent's position.
        made.transform.SetParent(parent?.transform);
        made.transform.position = parent?.transform.position ?? default;
        made.SetActive(active);
        return made;
    }

    static GameObject Make(string name, GameObject parent, Vector3 position, string tag = "Untagged", bool active = true)
    {
        // The position is set after parenting, so the given position wins over the parent's.
        var made = Make(name, parent, tag, active);
        made.transform.position = position;
        return made;
    }

    /// <summary>
    /// Names run from 1, so Many(3, "Arrow") makes Arrow1, Arrow2 and Arrow3.
    /// </summary>
    static GameObject[] Many(int count, string name, GameObject parent = null, bool active = true) =>
        Enumerable.Range(1, count).Select(i => Make(name + i, parent, active: active)).ToArray();

    /// <summary>The main menu's part: the music that plays through every scene, and analytics.</summary>
    public static void MainMenu()
    {
        // Tagged music; as a root object it survives the next scene load only if it is marked
        // kept.
        var music = Make("Music", tag: "music");
        music.AddComponent<AudioSource>().Play();
        music.AddComponent<BgSoundController>();
        Analytics.init();
    }

    public static GamePlayManager GamePlay(int level, int hero, int mode)
    {
        // Prefabs sit under an inactive holder, so only their copies take part.
        var prefabs = Make("Prefabs", active: false);
        var gpm = Make("GamePlayManager").AddComponent<GamePlayManager>();
        // The manager and the level manager hold each other, so either can reach the other's
        // fields.
        var lm = gpm.lm = Make("LevelManager").AddComponent<LevelManager>();
        lm.gpm = gpm;
        lm.testMode = true;
        lm.level = level;
        lm.character = hero;
        lm.mode = mode;
        Make("RewardedVideo").AddComponent<RewardedVideo>();
        gpm.fireBallExp = gpm.gameObject.AddComponent<AudioSource>();
        gpm.mainCam = Make("Main Camera");
        var canvas = gpm.mainCanvas = Make("Canvas");
        // Every panel starts hidden; Program stops playing when levelCompletePanel or
        // levelFailPanel becomes active.
        gpm.pausePanel = Make("PausePanel", canvas, active: false);
        gpm.levelFailPanel = Make("LevelFailPanel", canvas, active: false);
        gpm.levelCompletePanel = Make("LevelCompletePanel", canvas, active: false);
        gpm.confirmPanel = Make("ConfirmPanel", canvas, active: false);
        gpm.rateUsPanel = Make("RateUsPanel", canvas, active: false);
        gpm.unlockPanel = Make("UnlockPanel", canvas, active: false);
        // NextBtn is a child of the level-complete panel, so it is hidden along with it.
        gpm.nextBtn = Make("NextBtn", gpm.levelCompletePanel);
        gpm.rewardText = Make("RewardText", canvas).AddComponent<Text>();
        gpm.healthBar = Make("HealthBar", canvas).AddComponent<Slider>();
        gpm.haduKinBtn = Make("HaduKinBtn", canvas, active: false);
        gpm.fireFromAboveBtn = Make("FireFromAboveBtn", canvas, active: false);
        gpm.fireFromAboveBtn.AddComponent<Button>();
        gpm.meteoritesBtn = Make("MeteoritesBtn", canvas, active: false);
        gpm.meteoritesBtn.AddComponent<Button>();
        gpm.loadingBarForBtn = Make("LoadingBar", canvas, active: false);
        gpm.loadingBarForBtn.AddComponent<Image>().fillAmount = 0.1f;
        gpm.tutorial = Make("Tutorial", canvas);
        gpm.modeTutorial = Make("ModeTutorial", canvas, active: false);
        gpm.miniMap = Make("MiniMap", canvas, active: false);
        gpm.miniMap.AddComponent<KGFMapSystem>();
        gpm.arrow = Many(3, "Arrow");
        foreach (var arrow in gpm.arrow)
        {
            arrow.AddComponent<MyLookAt>();
        }

        // The dialog's text sits on the same object as its script and animator, and Program prints
        // this text when it changes.
        var dialog = gpm.dialogScript = Make("Dialog", canvas).AddComponent<DialogScript>();
        dialog.gameObject.AddComponent<Animator>();
        dialog.dialogText = dialog.gameObject.AddComponent<Text>();
        dialog.gpm = gpm;

        // The fireball carries a FireCollider child because FireProjectileScript, on Start, hands
        // itself to the FireCollisionForwardScript among its children. With Duration 3 and
        // StopTime 1, a started copy stops after 3 s and is gone a second later.
        var fireball = Make("Fireball", prefabs, "Fire").AddComponent<FireProjectileScript>();
        fireball.AudioSource = fireball.gameObject.AddComponent<AudioSource>();
        fireball.Duration = 3;
        fireball.StopTime = 1;
        Make("FireCollider", fireball.gameObject).AddComponent<FireCollisionForwardScript>();
        gpm.haduKin = fireball.gameObject;
        var superPower = Make("SuperPower", prefabs).AddComponent<FireBaseScript>();
        superPower.Duration = 2;
        superPower.StopTime = 1;

        gpm.mainPlayers = new GameObject[3];
        gpm.allFlameThrowFires = new GameObject[3];
        gpm.allHaduKinPOS = new GameObject[3];
        for (var i = 0; i < 3; i++)
        {
            // Heroes stand apart on the x axis, with Hero1 at (-20, 0, -20) and Hero3 at (-60, 0,
            // -20); all start inactive and tagged Player.
            var body = gpm.mainPlayers[i] = Make("Hero" + (i + 1), null, new Vector3(-20 * (i + 1), 0, -20), "Player", false);
            body.AddComponent<Animator>();
            body.AddComponent<vThirdPersonController>().currentHealth = 100;
            body.AddComponent<Collider>().radius = 1;
            var player = body.AddComponent<Player>();
            player.gpm = gpm;
            player.rayOrigin = Make("RayOrigin", body);
            // All three heroes share the one SuperPower under the inactive holder.
            player.superPower = superPower.gameObject;
            // Program finds the hero's blow by this name when it strikes an enemy.
            Make("hitBox", body).AddComponent<Collider>();
            var flames = gpm.allFlameThrowFires[i] = Make("Flames", body, "Fire", false);
            var fire = flames.AddComponent<FireConstantBaseScript>();
            fire.AudioSource = flames.AddComponent<AudioSource>();
            fire.StartTime = fire.StopTime = 0.5f;
            // The hand sits offset by (0.5, 1.5, 0.5) from its hero's position.
            gpm.allHaduKinPOS[i] = Make("Hand", body, body.transform.position + new Vector3(0.5f, 1.5f, 0.5f));
        }

        // The scene's own reference, until loadActivePlayer sets the chosen hero.
        gpm.player = gpm.mainPlayers[0];

        lm.levels = new GameObject[15];
        lm.startingPoints = new GameObject[15];
        var waves = new GameObject[15];
        for (var n = 0; n < 15; n++)
        {
            // Levels are 100 apart on x, so level 1 starts at (100, 0, 0) and level 15 at (1500,
            // 0, 0); each starting point is turned 90 degrees about y.
            var start = new Vector3(100 * (n + 1), 0, 0);
            var levelObject = lm.levels[n] = Make("Level" + (n + 1), active: false);
            lm.startingPoints[n] = Make("StartingPoint" + (n + 1), null, start);
            lm.startingPoints[n].transform.rotation = Quaternion.Euler(0, 90, 0);
            waves[n] = Make("Wave", levelObject, active: false);
            // The first enemies[n] enemies go straight under the level and the rest under its
            // inactive wave. For level 3 (n = 2), k = 0 and 1 join the level and k = 2 and 3 join
            // the wave, at x offsets 0, 6, 12 and 18 and 20 ahead on z.
            for (var k = 0; k < enemies[n] + wave[n]; k++)
            {
                Enemy(k < enemies[n] ? levelObject : waves[n], start + new Vector3(6 * k, 0, 20));
            }

            for (var k = 0; k < cars[n]; k++)
            {
                // Cars sit 10 apart and 10 behind the start on z, tagged Vehicle. Each has a
                // hidden explosion, which Program checks to skip wrecked cars.
                var car = Make("Car" + (k + 1), levelObject, start + new Vector3(10 * k, 0, -10), "Vehicle").AddComponent<ObjectivePosition>();
                car.explosion = Make("Explosion", car.gameObject, active: false);
                car.gameObject.AddComponent<Collider>().radius = 2;
            }
        }

        // Only level 5 gets a destination, at (500, 0, 200), which is 200 ahead of that level's
        // start; it is tagged ways so Program can find it.
        Make("Destination", lm.levels[4], new Vector3(500, 0, 200), "ways").AddComponent<ObjectivePosition>();
        // Level 1 has two enemies under its level object, so this takes the first of them.
        lm.level1Enemy = lm.levels[0].GetComponentInChildren<EnemyAI>().gameObject;
        lm.level2Enemy = waves[1];
        lm.level3Enemy = waves[2];
        lm.level6Enemy = waves[5];
        lm.level8Enemy = waves[7];
        lm.level9Enemy = waves[8];
        lm.level9CS = Make("Level9CS");
        lm.level10CS = Make("Level10CS");
        lm.level11CS = Make("Level11CS");
        lm.level12CS = Make("Level12CS");
        lm.level13CS = Make("Level13CS");
        lm.level14CS = Make("Level14CS");
        lm.level15CS = Make("Level15CS");
        // Ten inactive cars, each with large and small children for its SelectVehicle and four
        // siren lights.
        lm.levelCar = Many(10, "LevelCar", active: false);
        foreach (var vehicle in lm.levelCar)
        {
            var select = vehicle.AddComponent<SelectVehicle>();
            select.largeCar = Make("LargeCar", vehicle);
            select.smallCar = Make("SmallCar", vehicle);
            vehicle.AddComponent<SirenScript>().siren = Many(4, "SirenLight", vehicle);
        }

        lm.levelBike = Many(10, "LevelBike", active: false);

        // One enemy under the inactive holder, at the origin, is handed to every objective below.
        var enemyPrefab = Enemy(prefabs, default);
        gpm.objectivePoints = new GameObject[14];
        // Fourteen inactive objectives sit 40 apart on x at z = 600, each with two creation points
        // 5 to either side and 15 further on. Objective1 sits at (0, 0, 600), with points at (-5,
        // 0, 615) and (5, 0, 615).
        for (var i = 0; i < 14; i++)
        {
            var place = new Vector3(40 * i, 0, 600);
            var objective = Make("Objective" + (i + 1), null, place, objectiveTags[i % 4], false).AddComponent<ObjectivePosition>();
            objective.gameObject.AddComponent<Collider>().radius = 3;
            objective.enemy = enemyPrefab;
            objective.creationPoint = new[] { Make("CreationPoint1", null, place + new Vector3(-5, 0, 15)), Make("CreationPoint2", null, place + new Vector3(5, 0, 15)) };
            gpm.objectivePoints[i] = objective.gameObject;
        }

        return gpm;
    }

    static GameObject Enemy(GameObject parent, Vector3 position)
    {
        // Enemies are tagged Enemy2 and start at full health of 100, with a matching bar value.
        var enemy = Make("Enemy", parent, position, "Enemy2");
        enemy.AddComponent<Animator>();
        enemy.AddComponent<NavMeshAgent>();
        enemy.AddComponent<Collider>();
        var ai = enemy.AddComponent<EnemyAI>();
        ai.stopDistance = 2;
        ai.currentHealth = 100;
        ai.deathSound = enemy.AddComponent<AudioSource>();
        ai.healthBar = Make("EnemyHealthBar", enemy).AddComponent<Slider>();
        ai.healthBar.value = 100;
        Make("PlayerDetect", enemy).AddComponent<PlayerDetect>();
        return enemy;
    }

    public static CharacterSelection CharacterSelection()
    {
        var screen = Make("CharacterSelection").AddComponent<CharacterSelection>();
        screen.btnSound = screen.gameObject.AddComponent<AudioSource>();
        screen.loading = Make("Loading", active: false);
        screen.characters = Many(3, "Character");
        screen.powersImg = Many(3, "Powers");
        screen.lockImg = Make("Lock");
        screen.dialog = Make("Dialog");
        screen.dialogTxt = screen.dialog.AddComponent<Text>();
        screen.selectBtn = Make("SelectBtn");
        screen.unlockBtn = Make("UnlockBtn");
        // Only these panels and the loading object start hidden; the lock, the dialog and both
        // buttons start shown.
        screen.confirmationPanel = Make("ConfirmationPanel", active: false);
        screen.completionPanel = Make("CompletionPanel", active: false);
        screen.storePanel = Make("StorePanel", active: false);
        screen.removeAdsStoreBtn = Make("RemoveAdsBtn", screen.storePanel).AddComponent<Button>();
        screen.unlockCharactersBtn = Make("UnlockCharactersBtn", screen.storePanel).AddComponent<Button>();
        screen.unlockLevelsBtn = Make("UnlockLevelsBtn", screen.storePanel).AddComponent<Button>();
        screen.unlockAllBtn = Make("UnlockAllBtn", screen.storePanel).AddComponent<Button>();
        return screen;
    }

    public static VehicleSelection VehicleSelection()
    {
        var screen = Make("VehicleSelection").AddComponent<VehicleSelection>();
        screen.btnSound = screen.gameObject.AddComponent<AudioSource>();
        screen.largeCar = Make("LargeCar");
        screen.smallCar = Make("SmallCar");
        screen.carName = Make("CarName").AddComponent<Text>();
        return screen;
    }
}
