/*
 * Drives whole levels through the GameTest base: each test starts one with Play, advances the
 * engine with Run or RunFrame, and checks panels, saved PlayerPrefs, GameConstants and printed
 * analytics lines. Run counts 0.02 s frames and rounds, so Run(1.1f) is 55 frames, and a check
 * after it shows that something happened within that span, not at an exact moment. Many tests call
 * the manager's public methods directly and set activeLevel or saved progress to the case they
 * need.
 */
using System.Linq;
using Invector.CharacterController;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Jobs 1 to 5 and 11: starting, winning, losing and pausing a level, free roam, cutscenes.</summary>
public class LevelTests : GameTest
{
    [Fact]
    public void Start_shows_the_level_places_the_chosen_hero_and_briefs_then_hides_the_briefing()
    {
        // Level and hero numbers start at one while the arrays start at zero, so level 3 is
        // levels[2] and hero 2 is mainPlayers[1].
        var gpm = Play(3, hero: 2);
        Assert.True(gpm.lm.levels[2].activeSelf);
        Assert.Same(gpm.mainPlayers[1], gpm.player);
        Assert.True(gpm.player.activeSelf);
        Assert.Equal(gpm.lm.startingPoints[2].transform.position, gpm.player.transform.position);
        Assert.True(gpm.fireFromAboveBtn.activeSelf);
        var dialog = gpm.dialogScript;
        Assert.StartsWith("前往目的地阻止两个机器人", dialog.dialogText.text);
        // After 280 frames the briefing animator is marked complete but the dialog is still up.
        // Sixty frames later it is gone, so it hides between about 5.6 and 6.8 seconds.
        Run(5.6f);
        Assert.True(dialog.GetComponent<Animator>().GetBool("complete"));
        Assert.True(dialog.gameObject.activeSelf);
        Run(1.2f);
        Assert.False(dialog.gameObject.activeSelf);
        Assert.Contains("design screenName:GamePlay", Output.ToString());
        Assert.Contains("progression Start:GamePlay:Level score 3", Output.ToString());
    }

    [Fact]
    public void Reaching_the_goal_completes_the_level_a_second_later_and_saves_progress()
    {
        var gpm = Play(1);
        foreach (var enemy in Enemies())
        {
            enemy.die();
        }

        // One frame after the last enemy dies the panel is still hidden, and within 55 more frames
        // it shows, so the win lands about a second later.
        Engine.RunFrame();
        Assert.False(gpm.levelCompletePanel.activeSelf);
        Run(1.1f);
        Assert.True(gpm.levelCompletePanel.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt(GameConstants.unlockedLevels));
        Assert.Equal(2, GameConstants.activeLevel);
        Assert.Contains("progression Complete:GamePlay:Level score 1", Output.ToString());
    }

    [Fact]
    public void A_two_stage_level_brings_in_its_wave_before_it_completes()
    {
        var gpm = Play(2);
        foreach (var enemy in Enemies())
        {
            enemy.die();
        }

        Engine.RunFrame();
        // Killing the first group does not end a two-stage level: on the next frame the second
        // wave appears with a new dialog line.
        Assert.Equal("现在阻止屋顶上的寒冰怪兽", gpm.dialogScript.dialogText.text);
        Assert.True(gpm.lm.level2Enemy.activeSelf);
        Run(2);
        Assert.False(gpm.levelCompletePanel.activeSelf);
        Enemies().Single(e => !e.isDead).die();
        Run(1.6f);
        Assert.True(gpm.levelCompletePanel.activeSelf);
    }

    [Fact]
    public void Progress_rises_only_from_the_highest_level_and_each_hero_unlocks_once()
    {
        var gpm = Play(1);
        // With saved progress 5 and active level 3, finishing an older level still advances the
        // active level to 4 but leaves progress at 5.
        PlayerPrefs.SetInt(GameConstants.unlockedLevels, 5);
        GameConstants.activeLevel = 3;
        gpm.nextLevel();
        Assert.Equal(4, GameConstants.activeLevel);
        Assert.Equal(5, PlayerPrefs.GetInt(GameConstants.unlockedLevels));

        // Active level 6 is past saved progress, so finishing it raises progress to 7 and unlocks
        // the hero saved under car1, showing the unlock panel.
        GameConstants.activeLevel = 6;
        gpm.nextLevel();
        Assert.Equal(7, PlayerPrefs.GetInt(GameConstants.unlockedLevels));
        Assert.Equal(1, PlayerPrefs.GetInt(GameConstants.car1));
        Assert.True(gpm.unlockPanel.activeSelf);
        gpm.toggleUnlockPanel(false);
        GameConstants.activeLevel = 6;
        gpm.nextLevel();
        Assert.False(gpm.unlockPanel.activeSelf);

        GameConstants.activeLevel = 12;
        gpm.nextLevel();
        Assert.Equal(1, PlayerPrefs.GetInt(GameConstants.car2));
        Assert.True(gpm.unlockPanel.activeSelf);
    }

    [Fact]
    public void The_last_level_has_no_next_button()
    {
        Assert.False(Play(15).nextBtn.activeSelf);
    }

    [Fact]
    public void The_rate_prompt_comes_every_fourth_win_until_the_player_rates()
    {
        var gpm = Play(1);
        // Wins are counted across calls: the first three show no prompt and the fourth does. Once
        // RateUs has saved rateUs as 1, the eighth win shows nothing.
        for (var win = 1; win <= 3; win++)
        {
            gpm.LevelComplete();
            Assert.False(gpm.rateUsPanel.activeSelf);
        }

        gpm.LevelComplete();
        Assert.True(gpm.rateUsPanel.activeSelf);
        gpm.RateUs();
        Assert.False(gpm.rateUsPanel.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt(GameConstants.rateUs));
        Assert.Contains("OpenURL: " + GameConstants.rateUsLink, Output.ToString());
        for (var win = 1; win <= 4; win++)
        {
            gpm.LevelComplete();
        }

        Assert.False(gpm.rateUsPanel.activeSelf);
    }

    [Fact]
    public void The_hero_at_zero_health_fails_the_level_and_restart_replays_it()
    {
        var gpm = Play(2);
        gpm.player.GetComponent<vThirdPersonController>().currentHealth = 0;
        Engine.RunFrame();
        Assert.False(gpm.levelFailPanel.activeSelf);
        Run(1.1f);
        Assert.True(gpm.levelFailPanel.activeSelf);
        Assert.Contains("progression Fail:GamePlay:Level score 2", Output.ToString());
        gpm.toggleConfirmPanel(true);
        Assert.True(gpm.confirmPanel.activeSelf);
        Assert.False(gpm.levelFailPanel.activeSelf);
        gpm.toggleConfirmPanel(false);
        Assert.False(gpm.confirmPanel.activeSelf);
        Assert.True(gpm.levelFailPanel.activeSelf);
        // restartGame loads the scene on the next frame and keeps the active level at the one that
        // failed.
        gpm.restartGame();
        Engine.RunFrame();
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        Assert.Equal(2, GameConstants.activeLevel);
        gpm = Play(2);
        Run(1.1f);
        Assert.False(gpm.levelFailPanel.activeSelf);
    }

    [Fact]
    public void Restart_after_a_win_replays_the_level_won()
    {
        var gpm = Play(4);
        // A win moves the active level on to 5, so restart must step it back to replay level 4
        // rather than the next one.
        gpm.LevelComplete();
        Assert.Equal(5, GameConstants.activeLevel);
        gpm.restartGame();
        Assert.Equal(4, GameConstants.activeLevel);
    }

    [Fact]
    public void Pause_stops_time_until_resumed_and_leaving_sets_it_running()
    {
        var gpm = Play(1);
        // The key press is read on the next frame. It pauses the game: time scale becomes 0 and
        // Time.time stays frozen through a further 50 frames.
        Engine.PressKey(KeyCode.Escape);
        Engine.RunFrame();
        Assert.Equal(0, Time.timeScale);
        Assert.True(gpm.pausePanel.activeSelf);
        var paused = Time.time;
        Run(1);
        Assert.Equal(paused, Time.time);
        gpm.resumeGame();
        Assert.Equal(1, Time.timeScale);
        Assert.False(gpm.pausePanel.activeSelf);
        // pauseCheck stays set 15 frames after resuming and is cleared by 25, so it lasts between
        // 0.3 and 0.5 seconds of play.
        Run(0.3f);
        Assert.True(GameConstants.pauseCheck);
        Run(0.2f);
        Assert.False(GameConstants.pauseCheck);
        gpm.pauseGame();
        gpm.toMainMenu();
        Assert.Equal(1, Time.timeScale);
        gpm.pauseGame();
        gpm.restartGame();
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Free_roam_shows_the_map_and_four_objectives_that_each_spawn_one_wave()
    {
        var gpm = Play(1, mode: 2);
        Assert.True(gpm.miniMap.activeSelf);
        Assert.Same(gpm.player, gpm.miniMap.GetComponent<KGFMapSystem>().target);
        Assert.True(gpm.modeTutorial.activeSelf);
        Assert.False(gpm.dialogScript.gameObject.activeSelf);
        Assert.Equal(4, gpm.objectivePoints.Count(o => o.activeSelf));

        var objective = gpm.objectivePoints.First(o => o.activeSelf).GetComponent<ObjectivePosition>();
        // SendMessage delivers the trigger with the hero's collider. A wave of two enemies spawns,
        // the touched point turns off and another turns on, keeping four active.
        objective.gameObject.SendMessage("OnTriggerEnter", Collider(gpm.player));
        Assert.True(gpm.dialogScript.gameObject.activeSelf);
        Assert.StartsWith("Stop ", gpm.dialogScript.dialogText.text);
        Assert.Equal(2, Enemies().Length);
        Assert.False(objective.gameObject.activeSelf);
        Assert.Equal(4, gpm.objectivePoints.Count(o => o.activeSelf));
        // A second touch in the same physics step.
        objective.OnTriggerEnter(Collider(gpm.player));
        Assert.Equal(2, Enemies().Length);
    }

    [Fact]
    public void The_next_objective_is_one_not_yet_active()
    {
        var gpm = Play(1, mode: 2);
        foreach (var point in gpm.objectivePoints)
        {
            // Only point 13 is inactive, so it is the only valid next objective. The fixed seed
            // makes the random draws repeat from run to run.
            point.SetActive(point != gpm.objectivePoints[13]);
        }

        Random.InitState(1);
        gpm.loadNextObjective();
        Assert.True(gpm.objectivePoints[13].activeSelf);
    }

    [Fact]
    public void A_cutscene_hides_the_game_fades_at_five_seconds_and_level_nine_replays_its_briefing()
    {
        var gpm = Play(9);
        var dialog = gpm.dialogScript.gameObject;
        Assert.False(gpm.mainCam.activeSelf);
        Assert.False(gpm.mainCanvas.activeSelf);
        Assert.False(dialog.activeSelf);
        // No fade object exists at 245 frames and one is fading by 260, so the fade starts close
        // to the five-second mark.
        Run(4.9f);
        Assert.Null(Object.FindObjectOfType<iTween>());
        Run(0.3f);
        Assert.True(Object.FindObjectOfType<iTween>().amount > 0);
        Run(1.1f);
        Assert.True(gpm.mainCam.activeSelf);
        Assert.True(gpm.mainCanvas.activeSelf);
        Assert.True(dialog.activeSelf);
        Assert.False(gpm.lm.level9CS.activeSelf);
        Run(0.6f);
        Assert.False(dialog.activeSelf);
        Run(0.7f);
        Assert.True(dialog.activeSelf);
        Assert.StartsWith("两个帮派", gpm.dialogScript.dialogText.text);
    }
}
