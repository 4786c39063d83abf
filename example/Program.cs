/*
 * Runs one of three scripted sessions picked by the first argument: a level played, the hero
 * screen, or the vehicle screen. Each session first goes through FromMainMenu, then has Screens
 * build the target screen and lets Engine.RunFrame step time while the session taps buttons, or,
 * in GamePlay, lets Act choose one action per game second. What the game shows is read back from
 * panels, texts, static fields and PlayerPrefs and printed. Main returns 1 on bad arguments;
 * otherwise it sends the quit message and returns 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// Starts the game on the engine stand-in: opens the main menu, builds the screen asked for as its
/// scene would, runs frames, and plays or taps as a player would, printing what the game did.
/// </summary>
public static class Program
{
    // Objectives the hero has walked into; a cleared one may be picked again, but holds nothing.
    static readonly HashSet<GameObject> visited = new HashSet<GameObject>();

    public static int Main(string[] args)
    {
        switch (args.FirstOrDefault())
        {
            // The level must parse and fall in 1 to 15, because GamePlay indexes the fifteen
            // starting points with level - 1; hero and mode only need to parse as integers. A
            // failed guard falls through to the usage text.
            case "GamePlay" when args.Length == 4 && int.TryParse(args[1], out var level) && level >= 1 && level <= 15
                                 && int.TryParse(args[2], out var hero) && int.TryParse(args[3], out var mode):
                GamePlay(level, hero, mode);
                break;
            case "CharacterSelection":
                CharacterSelection();
                break;
            case "VehicleSelection":
                VehicleSelection();
                break;
            default:
                Console.WriteLine("usage: dotnet run --project example -- GamePlay <level 1-15> <hero 1-3> <mode 1-2>");
                Console.WriteLine("       dotnet run --project example -- CharacterSelection");
                Console.WriteLine("       dotnet run --project example -- VehicleSelection");
                // Exit code 1 marks bad arguments; no frame has run and Quit is skipped.
                return 1;
        }

        // The player closes the app.
        Engine.Quit();
        return 0;
    }

    /// <summary>The main menu comes first, then the scene asked for is loaded.</summary>
    static void FromMainMenu(string scene)
    {
        SceneManager.LoadScene("MainMenu");
        Engine.RunFrame();
        Screens.MainMenu();
        // The main menu's objects live through one frame. That frame runs their Awake and Start,
        // and its end destroys every root object not kept, before the caller builds the new
        // screen.
        SceneManager.LoadScene(scene);
        Engine.RunFrame();
    }

    static void GamePlay(int level, int hero, int mode)
    {
        FromMainMenu("GamePlay");
        // The screen is built after the load frame, so the scene switch does not destroy it; the
        // next frame gives its scripts Awake and Start.
        var gpm = Screens.GamePlay(level, hero, mode);
        Engine.RunFrame();
        // The starting point is printed only in mode 1, and level - 1 turns the 1-based level into
        // an index, so level 3 reads startingPoints[2].
        Console.WriteLine(gpm.player.name + " starts at " + gpm.player.transform.position
                          + (mode == 1 ? ", level " + level + "'s starting point is at " + gpm.lm.startingPoints[level - 1].transform.position : ""));
        var dialog = gpm.dialogScript;
        string shown = null;
        // The loop ends after 120 seconds of game time or as soon as either end panel shows. act
        // holds the game time of the next action, first at 1 s.
        for (var act = 1f; Time.time < 120 && !gpm.levelCompletePanel.activeSelf && !gpm.levelFailPanel.activeSelf;)
        {
            Engine.RunFrame();
            // A line is printed only while the dialog shows and its text has changed since the
            // last print, so a text held for many frames appears once.
            if (dialog.gameObject.activeSelf && dialog.dialogText.text != shown)
            {
                shown = dialog.dialogText.text;
                Console.WriteLine("Dialog: " + shown);
            }

            // act advances by one each time, so at time scale 1 and the default 0.02 s frames an
            // action comes about every 50 frames.
            if (Time.time >= act)
            {
                act++;
                Act(gpm);
            }
        }

        Console.WriteLine(gpm.levelCompletePanel.activeSelf ? "Panel: level complete" : gpm.levelFailPanel.activeSelf ? "Panel: level failed" : "Two minutes played");
        if (gpm.unlockPanel.activeSelf || gpm.rateUsPanel.activeSelf)
        {
            Console.WriteLine(gpm.unlockPanel.activeSelf ? "Panel: a hero is unlocked" : "Panel: rate us");
        }

        Console.WriteLine("Saved unlockedLevels " + PlayerPrefs.GetInt(GameConstants.unlockedLevels) + ", activeLevel " + GameConstants.activeLevel);
    }

    /// <summary>Each second the player fights the next enemy, crashes into a car, or walks on.</summary>
    static void Act(GamePlayManager gpm)
    {
        var hero = gpm.player;
        var enemy = Object.FindObjectsOfType<EnemyAI>().FirstOrDefault(e => !e.isDead);
        var car = Object.FindObjectsOfType<ObjectivePosition>().FirstOrDefault(c => c.tag == "Vehicle" && !c.explosion.activeSelf);
        var destination = GameObject.FindGameObjectWithTag("ways");
        var objective = gpm.objectivePoints.FirstOrDefault(o => o.activeSelf && !visited.Contains(o));
        // Only one action runs per call, in this order: a living enemy, a car whose explosion is
        // not yet showing, the object tagged ways, then an active objective not yet visited.
        if (enemy != null)
        {
            // The blow arrives as the enemy's own trigger message, carrying the first collider
            // named hitBox, which is the child Screens gives each hero.
            enemy.gameObject.SendMessage("OnTriggerEnter", Object.FindObjectsOfType<Collider>().First(c => c.name == "hitBox"));
            Console.WriteLine("The hero hits an enemy: health " + enemy.currentHealth);
        }
        else if (car != null)
        {
            Console.WriteLine("The hero crashes into " + car.name);
            car.gameObject.SendMessage("OnCollisionEnter", new Collision(hero));
        }
        else if (destination != null)
        {
            Console.WriteLine("The hero reaches the destination");
            destination.SendMessage("OnTriggerEnter", hero.GetComponent<Collider>());
        }
        else if (objective != null)
        {
            Console.WriteLine("The hero walks into the " + objective.tag + " objective");
            // The objective is added before the message is sent, so it is skipped later even if it
            // stays active.
            visited.Add(objective);
            objective.SendMessage("OnTriggerEnter", hero.GetComponent<Collider>());
        }
    }

    static void CharacterSelection()
    {
        FromMainMenu("CharacterSelection");
        var screen = Screens.CharacterSelection();
        Engine.RunFrame();
        Show(screen, "start");
        // Taps next three times, prev three times, then next once, printing the screen after each
        // tap.
        foreach (var next in new[] { true, true, true, false, false, false, true })
        {
            if (next)
            {
                screen.nextCar();
            }
            else
            {
                screen.prevCar();
            }

            Show(screen, next ? "next" : "prev");
        }

        if (screen.unlockBtn.activeSelf)
        {
            // This runs only when the unlock button shows, and the print tells which panel the tap
            // opened.
            screen.unlockCharacter();
            Console.WriteLine("unlock -> " + (screen.confirmationPanel.activeSelf ? "confirmation" : "completion") + " panel");
        }

        Engine.RunFrame();
        screen.ShowRewardedAd();
        Show(screen, "rewarded ad");
        screen.toLevelSelection();
        // The active scene name changes only when a frame ends after the load request, so the
        // print comes after this frame.
        Engine.RunFrame();
        Console.WriteLine("select -> hero " + GameConstants.activeCharacter + ", scene " + SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// FindIndex is 0-based, so the first active character prints as hero 1, and no active
    /// character prints as hero 0.
    /// </summary>
    static void Show(CharacterSelection screen, string tap) =>
        Console.WriteLine(tap + " -> hero " + (Array.FindIndex(screen.characters, c => c.activeSelf) + 1)
                          + (screen.lockImg.activeSelf ? ", locked" : "") + (screen.selectBtn.activeSelf ? ", select button" : "")
                          + (screen.unlockBtn.activeSelf ? ", unlock button" : "") + (screen.dialogTxt.text != null ? ", dialog: " + screen.dialogTxt.text : ""));

    static void VehicleSelection()
    {
        FromMainMenu("VehicleSelection");
        var screen = Screens.VehicleSelection();
        Engine.RunFrame();
        Console.WriteLine("start -> " + screen.carName.text);
        foreach (var next in new[] { true, true, false, false, true })
        {
            if (next)
            {
                screen.nextCar();
            }
            else
            {
                screen.prevCar();
            }

            Engine.RunFrame();
            Console.WriteLine((next ? "next" : "prev") + " -> " + screen.carName.text + (screen.largeCar.activeSelf ? ", large car" : ", small car"));
        }

        screen.toLevelSelection();
        Engine.RunFrame();
        Console.WriteLine("continue -> activeCar " + GameConstants.activeCar + ", scene " + SceneManager.GetActiveScene().name);
    }
}
