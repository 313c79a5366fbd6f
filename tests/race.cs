/*
 * Runs the checkpoint script through a race: the countdown and game over, catching cars for a time
 * bonus, the checkpoint's jumps, the distance display, the air bonus, the crash penalty, the pause
 * menu and game mode 1. Each test starts a fresh game with play.start and steps it with the
 * console's commands. It then reads the drawn GUI text, the checkpoint's fields and the shared
 * state in main.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class race {
	/// <summary>
	/// These are the x positions the checkpoint may jump to after a catch.
	/// </summary>
	static float[] lanes = [608.2f, 605.33f, 468.53f, 465.66f, 420.8f, 417.81f, 413.56f, 410.90f];

	[Fact]
	public void countdown_blinks_and_ends_in_game_over() {
		play.start();
		play.run("wait 0.02");
		Assert.Contains("01:30:00", play.drawn);
		play.run("wait 1.98");
		Assert.Equal(5, main.levelscore);
		// Together with the earlier waits, this brings the clock to 84 s. The 15 frames that
		// follow sample the color of the fourth drawn text while it blinks.
		play.run("air 2", "wait 80");
		var colors = Enumerable.Range(0, 15).Select(i => { play.run("wait 0.02"); return GUI.drawn[3].color; }).ToList();
		Assert.Contains(Color.red, colors);
		Assert.Contains(Color.white, colors);
		// The highscore is set low so that the final score must replace it at game over.
		PlayerPrefs.SetInt("highscore", 1);
		play.run("wait 10");
		Assert.Contains("Game Over!", play.drawn);
		Assert.Contains("Score: " + main.levelscore, play.drawn);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(main.levelscore, PlayerPrefs.GetInt("highscore"));
		play.run("click Menu");
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void the_player_catches_cars_for_a_time_bonus() {
		var o = play.start();
		var other = new GameObject("other");
		other.AddComponent(typeof(Collider));
		other.transform.position = new Vector3(410.9f, 0, 100);
		// The checkpoint has not moved after 1 s, so a collider other than the car does not count
		// as a catch.
		play.run("wait 1");
		Assert.Equal(new Vector3(410.9f, 0, 100), game.cp.transform.position);
		// Driving the car onto the trigger moves the checkpoint 600 units along z onto one of the
		// lanes and adds a second explosion.
		play.run("drive 410.9 100", "wait 0.02");
		var p = game.cp.transform.position;
		Assert.Contains(p.x, lanes);
		Assert.Equal(600, Math.Abs(p.z - 100));
		Assert.Equal(2, GameObject.all.Count(g => g.name == "explosion"));
		Assert.Contains(play.drawn, t => t.StartsWith("01:00:"));
		play.run("wait 5", $"drive {p.x} {p.z}");
		// The bonus truncates guiTime before multiplying; for example, a guiTime of 85.7 gives 85
		// * 10 + 100 = 950.
		var b = (int)game.cp.guiTime * 10 + 100;
		play.run("wait 0.02");
		Assert.Contains($"Car 1: +{b} Time Bonus", play.drawn);
		// guiframes / 20 is integer division, so any remainder is dropped.
		Assert.Equal(b + game.cp.guiframes / 20, main.levelscore);
		Assert.Contains("play checksound", o.ToString());
		// Only one sound has played, the checkpoint's.
		Assert.Single(o.ToString().Split("play").Skip(1));
		play.run("wait 4.1");
		Assert.DoesNotContain($"Car 1: +{b} Time Bonus", play.drawn);
	}

	[Fact]
	public void from_the_third_car_on_the_checkpoint_goes_twice_as_far() {
		play.start();
		play.run("wait 1");
		game.cp.erreichtecheckpoints = 3;
		// With 3 cars the factor is 30, three times the first car's 10.
		var b = (int)game.cp.guiTime * 30 + 300;
		play.run("drive 410.9 100", "wait 0.02");
		Assert.Equal(1200, Math.Abs(game.cp.transform.position.z - 100));
		Assert.Contains($"Car 3: +{b} Time Bonus", play.drawn);
	}

	[Fact]
	public void the_distance_shows_beyond_80_meters() {
		play.start();
		play.run("wait 0.02");
		Assert.Contains("Distance: 100 meters", play.drawn);
		// At 70 units, which is 80 or less, the distance line is no longer drawn.
		play.run("drive 410.9 30", "wait 0.02");
		Assert.DoesNotContain(play.drawn, t => t.StartsWith("Distance"));
	}

	[Fact]
	public void air_time_gives_a_bonus_on_landing() {
		play.start();
		play.run("air 2");
		// air 2 runs 100 frames; the landing is handled in the next frame, after isGrounded is
		// back to 1.
		var n = Mathf.Round(game.cp.myTimer);
		Assert.Contains(play.drawn, t => t.StartsWith('+') && int.Parse(t) > 100);
		play.run("wait 0.02");
		Assert.Equal(n + 5, main.levelscore);
	}

	[Fact]
	public void a_crash_costs_5_seconds_a_car() {
		play.start();
		play.run("wait 1");
		game.cp.erreichtecheckpoints = 2;
		var t = game.cp.guiTime;
		play.run("crash", "wait 0.04");
		// With 2 cars caught, a crash costs 10 s, plus the 0.04 s that pass during the wait.
		Assert.Equal(t - 10.04f, game.cp.guiTime, 0.01f);
		Assert.Equal(Color.red, play.color(play.drawn[2]));
		play.run("wait 5");
		Assert.Equal(Color.white, play.color(play.drawn[3]));
	}

	[Fact]
	public void the_pause_menu_resumes_restarts_and_leaves() {
		play.start();
		// While paused, timeScale is 0, so the frames advance no time and only the pause menu is
		// drawn.
		play.run("pause", "wait 1");
		Assert.Equal(["[Resume]", "[Menu]"], play.drawn);
		Assert.Equal(0, AudioListener.volume);
		play.run("click Resume", "wait 10");
		Assert.Equal(1, AudioListener.volume);
		var cp = game.cp;
		play.run("pause", "wait 0.02", "click Restart", "wait 0.02");
		// Restart reloads the level, which builds a new checkpoint and stores it in game.cp.
		Assert.NotSame(cp, game.cp);
		Assert.Equal(1, Time.timeScale);
		play.run("pause", "click Menu");
		// The pause menu leads to "mainmenu", whereas game over leads to "menu".
		Assert.Equal("mainmenu", Application.loadedLevelName);
	}

	[Fact]
	public void game_mode_1_switches_the_checkpoint_off() {
		play.start();
		main.gamemodus = 1;
		play.run("wait 1", "drive 410.9 100", "wait 1");
		Assert.Null(GameObject.Find("checkpoint"));
		Assert.Empty(play.drawn);
	}
}
