/*
 * Drives the play scene through a simulated host and checks shooting, reloading, scoring,
 * achievements, the zombie's behaviour, the camera, the crosshair and self-destroying objects.
 * Each test gets a freshly built scene from the constructor, moves time with Host.Step or Host.Run
 * and gives input with Host.Press and Host.Release. The zombie's private state and highAlert
 * fields are read through reflection, so renaming them breaks these tests.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class PlayTests
{
	readonly Scenes.Play play;
	readonly EnemyAI ai;
	readonly NavMeshAgent nav;
	readonly Transform player;

	public PlayTests()
	{
		// Wiping PlayerPrefs first means the saved achIndex always starts unset, which the
		// achievement assertions rely on.
		PlayerPrefs.DeleteAll();
		play = Scenes.BuildPlay();
		(ai, player) = (play.zombie, play.player.transform);
		nav = ai.GetComponent<NavMeshAgent>();
		// One 0.02 s step lets the scene's objects start, so the zombie already has a state
		// ("walk") before any test body runs.
		Host.Step(0.02f);
	}
	/// <summary>
	/// Reads a non-public instance field by name; a misspelled name makes GetField return null and
	/// the call throw.
	/// </summary>
	static object Field(object o, string name) => o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
	string State => (string)Field(ai, "state");
	static int Bullets => Host.objects.Count(g => g.name == "Bullet(Clone)");
	/// <summary>
	/// Capped at 5000 steps of 0.02 s, which is 100 simulated seconds; if the condition never holds
	/// it returns quietly and the following assertion reports the failure.
	/// </summary>
	void StepUntil(System.Func<bool> done) { for (int i = 0; i < 5000 && !done(); i++) Host.Step(0.02f); }
	void Fire(float seconds) { Host.Press(KeyCode.Mouse0); Host.Run(seconds); Host.Release(KeyCode.Mouse0); }

	[Fact]
	public void HoldingFireShootsEveryFireRateWhileRoundsLastAndRReloads()
	{
		Fire(0.02f);
		var bullet = Host.objects.Single(g => g.name == "Bullet(Clone)");
		Assert.Equal(new Vector3(0, 0, 20), bullet.GetComponent<Rigidbody>().velocity);
		Assert.Equal(true, play.gun.GetComponent<Animator>().parameters["Shoot"]);
		// A 0.06 s hold right after the first shot adds no bullet, so the gap between shots is
		// longer than that, while the 0.1 s hold adds one.
		Fire(0.06f);
		Assert.Equal(1, Bullets);
		Fire(0.1f);
		Assert.Equal(2, Bullets);
		Fire(1);
		// Holding for a second uses up the rest of the magazine: five bullets in total, with the
		// count at 0.
		Assert.Equal((0, 5), (play.gun.maxAmmoCout, Bullets));
		Host.Run(10);
		Assert.Equal(0, Bullets);
		Host.Press(KeyCode.R);
		Host.Step(0.02f);
		Assert.Equal((5, true), (play.gun.maxAmmoCout, play.gun.GetComponent<Animator>().parameters["Reload"]));
	}

	[Fact]
	public void FiringStopsAtTheAmmoFloor()
	{
		// With a floor of 2, firing stops after three shots and leaves the count at 2.
		play.gun.minAmmoCount = 2;
		Fire(1);
		Assert.Equal((2, 3), (play.gun.maxAmmoCout, Bullets));
	}

	[Fact]
	public void EachHitTakesALifeAndRaisesTheScoreAndTheLastKillsAndCounts()
	{
		ai.enabled = false;
		var health = ai.GetComponent<EnemyHealth>();
		Fire(0.02f);
		Host.Run(0.5f);
		Assert.Equal((4, "Score : 1"), (health.lives, play.score.text));
		Fire(1);
		Assert.DoesNotContain(ai.gameObject, Host.objects);
		Assert.Equal((1, "Score : 5", "First Blood"), (play.achievements.zombieKillCounter, play.score.text, play.achievements.achDisplayText.text));
	}

	[Fact]
	public void OnlyAnExactTargetCompletesAnAchievementAndTheLastStaysCounted()
	{
		var manager = play.achievements;
		manager.zombieKillCounter = 1;
		manager.OnAchievementCompleted();
		Assert.True(manager.achievementPopup.activeSelf);
		Assert.Equal(("First Blood", 1), (manager.achDisplayText.text, PlayerPrefs.GetInt("achIndex")));
		manager.zombieKillCounter = 3;
		manager.OnAchievementCompleted();
		Assert.Equal(1, PlayerPrefs.GetInt("achIndex"));
		manager.zombieKillCounter = 2;
		manager.OnAchievementCompleted();
		// Calling again at the same target leaves achIndex at 2, so a completed achievement is not
		// counted twice.
		manager.OnAchievementCompleted();
		Assert.Equal(("Double Kill", 2), (manager.achDisplayText.text, PlayerPrefs.GetInt("achIndex")));
	}

	[Fact]
	public void IdleZombieWalksToANearbyPointSearchesFiveSecondsThenWandersAgain()
	{
		Assert.Equal("walk", State);
		Assert.InRange(Vector3.Distance(nav.destination, ai.transform.position), 0, 20);
		StepUntil(() => State != "walk");
		var facing = ai.transform.rotation;
		Host.Run(1);
		Assert.Equal("search", State);
		Assert.NotEqual(facing, ai.transform.rotation);
		Host.Run(4.2f);
		Assert.Equal("walk", State);
		ai.footstep(1);
		Assert.Same(ai.footsounds[1], ai.GetComponent<AudioSource>().played.Last());
	}

	[Fact]
	public void ASeenPlayerIsChasedHuntedAndKilled()
	{
		ai.checkSight();
		Assert.Equal(("chase", ai.speed), (State, nav.speed));
		// Moving the player 20 units away takes it out of sight, which switches the zombie from
		// chase to hunt within one step.
		player.position = new Vector3(20, 0, 0);
		Host.Step(0.02f);
		Assert.Equal("hunt", State);
		StepUntil(() => State == "kill");
		Assert.True(ai.deathCam.activeSelf && !play.mainCam.activeSelf);
		float gap = Vector3.Distance(ai.deathCam.transform.position, ai.camPos.position);
		Host.Run(1);
		// The death camera must close at least half the distance to camPos within one second.
		Assert.InRange(Vector3.Distance(ai.deathCam.transform.position, ai.camPos.position), 0, gap / 2);
	}

	[Fact]
	public void SightIsBlockedByAColliderInBetween()
	{
		var wall = Scenes.New("Wall").AddComponent<Collider>();
		// The wall sits halfway along the line from the zombie's eyes to the player, so it blocks
		// that line.
		wall.transform.position = (ai.eyes.position + player.position) * 0.5f;
		ai.checkSight();
		Assert.Equal("walk", State);
	}

	[Fact]
	public void ALostHuntSearchesOnHighAlertAroundThePlayerThenPatrolsAtWalkingSpeed()
	{
		ai.checkSight();
		player.position = new Vector3(20, 0, 0);
		Host.Step(0.02f);
		player.position = new Vector3(30, 0, 0);
		var wall = Scenes.New("Wall").AddComponent<Collider>();
		(wall.transform.position, wall.radius) = (player.position, 2);
		StepUntil(() => State != "hunt");
		Assert.Equal(("search", true), (State, (bool)Field(ai, "highAlert")));
		StepUntil(() => State == "walk");
		Assert.InRange(Vector3.Distance(nav.destination, player.position), 0, 5);
		StepUntil(() => !(bool)Field(ai, "highAlert"));
		Assert.Equal(1.2f, nav.speed);
	}

	[Fact]
	public void TheCameraKeepsItsStartingOffset()
	{
		player.position = new Vector3(3, 0, 4);
		Host.Step(0.02f);
		// From (3, 0, 4) the camera ends at (3, 3, -2), which means it follows the player at a
		// fixed offset of (0, 3, -6).
		Assert.Equal(new Vector3(3, 3, -2), play.mainCam.transform.position);
	}

	[Fact]
	public void TheCrosshairIsDrawnEachGuiPassAtItsRect()
	{
		int draws = GUI.draws;
		Host.Step(0.02f);
		Assert.Equal((draws + 1, "Textures/crosshair"), (GUI.draws, GUI.lastTexture.name));
		// The crosshair is square, with a side of one tenth of the screen width.
		float size = Screen.width * 0.1f;
		Assert.Equal(new Rect(Screen.width / 1.09f - size / 20, Screen.height / 1.4f - size / 2.5f, size, size), GUI.lastRect);
	}

	[Fact]
	public void AutoDestoryRemovesItsObjectAfterItsTime()
	{
		var blood = GameObject.Find("Blood");
		// Counting the 0.02 s step in the constructor, the blood is still present at 1.92 s and
		// gone by 2.12 s.
		Host.Run(1.9f);
		Assert.Contains(blood, Host.objects);
		Host.Run(0.2f);
		Assert.DoesNotContain(blood, Host.objects);
	}
}
