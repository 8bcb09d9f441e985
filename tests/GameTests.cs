/*
 * Checks each level by building it with the host's registered builders and stepping Engine.Frame
 * with chosen keys, then reading positions, components and the loaded level name. Play loads a
 * level and runs one keyless frame, so every behaviour has had Start before a test acts.
 * Engine.scene, Scenes.player1 and Scenes.rig are static and shared by all tests. Load clears the
 * scene and pending coroutines but leaves Time.time running from test to test.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test loads a level as the game does and plays frames through the engine stand-in.
public class GameTests {
	public GameTests () { Scenes.Register(); }

	/// <summary>
	/// Returns the first T in scene order, so Play&lt;Movement&gt;("game") yields player 1, which
	/// is built before player 2.
	/// </summary>
	static T Play<T> (string level) where T : Component {
		Engine.Load(level);
		Engine.Frame();
		return Engine.All<T>().First();
	}

	/// <summary>
	/// Tiles are taken to sit 1.2 apart in x, so x 14.4 rounds to column 12.
	/// </summary>
	static int Column (Vector3 p) { return (int)System.Math.Round(p.x / 1.2f); }

	[Fact]
	public void LevelHasMirroredColumnsAndSpacedEnemies () {
		var level = Play<Ground>("game");
		var tiles = Engine.scene.Where(g => g.layer == 8).Select(g => g.transform.position);
		var land = tiles.Where(p => p.y < 10).ToLookup(Column, p => p.y);
		// Tiles at y 10 and up form the water rows; subtracting 10 lets each column's water be
		// compared with its land, which the loop expects to match.
		var water = tiles.Where(p => p.y >= 10).ToLookup(Column, p => p.y - 10);
		for (int b = 0; b <= 60; b++) {
			Assert.InRange(land[b].Count(), b <= 12 ? 7 : 1, b <= 12 ? 7 : 3);
			// Tiles stack from y 0 in steps of 1.2, so the top of a column of n tiles is (n - 1) *
			// 1.2; seven tiles give 7.2.
			Assert.Equal((land[b].Count() - 1) * 1.2f, land[b].Max(), 3);
			Assert.Equal(land[b].Count(), water[b].Count());
			Assert.Equal(land[b].Max(), water[b].Max(), 3);
		}
		Assert.All(Engine.All<SpriteRenderer>(), r => Assert.Contains(r.sprite, level.groundtopVar));
		var enemies = Engine.scene.Where(g => g.tag == "Enemy" && !g.GetComponent<moveEnemy>()).Select(g => g.transform.position).OrderBy(p => p.x);
		Assert.All(enemies, e => {
			Assert.InRange(Column(e), 14, 60);
			Assert.InRange(land[Column(e)].Count(), 1, 2);
			// A ground enemy stands one step above its column's top tile: on a column of two tiles
			// the top is at 1.2 and the enemy at 2.4, and taking y modulo 10 covers the water
			// copies too.
			Assert.Equal(land[Column(e)].Count() * 1.2f, e.y % 10, 3);
		});
		Assert.All(enemies.Zip(enemies.Skip(1)), p => Assert.True(Column(p.Second) - Column(p.First) >= 2));
	}

	[Fact]
	public void LevelCameraAndBackgroundsFollowThePlayers () {
		var rig = Play<cameraRotate>("game");
		Scenes.player1.position = new Vector3(20, 30, 0);
		rig.player2.position = new Vector3(25, 40, 0);
		Engine.Frame();
		Engine.Frame();
		Assert.Equal(20, Engine.All<Ground>().First().transform.position.x);
		Assert.Equal(new Vector3(25, 5, 1), rig.bg1.transform.position);
		Assert.Equal(new Vector3(25, 15, 1), rig.bg2.transform.position);
	}

	[Fact]
	public void SpaceSwapsTheViewsAndBack () {
		var rig = Play<cameraRotate>("game");
		AssertViews(rig, true);
		Engine.Frame(KeyCode.Space);
		AssertViews(rig, false);
		// A keyless frame in between releases Space, since GetKeyDown is true only when the key
		// was not held the frame before.
		Engine.Frame();
		Engine.Frame(KeyCode.Space);
		AssertViews(rig, true);
	}

	static void AssertViews (cameraRotate rig, bool landOnTop) {
		Assert.Equal(landOnTop ? 0.5f : 0, rig.cameraAbove.rect.y);
		Assert.Equal(landOnTop ? 0 : 0.5f, rig.cameraUnderwater.rect.y);
		Assert.Equal(landOnTop ? 1 : -1, rig.cameraAbove.projectionMatrix[0, 0]);
		Assert.Equal(landOnTop ? -1 : 1, rig.cameraUnderwater.projectionMatrix[0, 0]);
		Assert.Equal(landOnTop ? 0 : 180, rig.cameraAbove.transform.rotation.eulerAngles.z);
		Assert.Equal(!landOnTop, rig.music1.mute);
		Assert.Equal(landOnTop, rig.music2.mute);
		Assert.Equal(landOnTop ? 1 : 2, rig.soundeff.pitch);
	}

	[Fact]
	public void ArrowsRunAndTurnThePlayer () {
		var player = Play<Movement>("game");
		Engine.Frame(KeyCode.RightArrow);
		Assert.Equal(10, player.rigidbody2D.velocity.x);
		Assert.Equal(1, player.GetComponent<Animator>().GetFloat("Speed"));
		Engine.Frame(KeyCode.LeftArrow);
		Assert.Equal(-10, player.rigidbody2D.velocity.x);
		Assert.True(player.transform.localScale.x < 0);
		Engine.Frame(KeyCode.RightArrow);
		Assert.True(player.transform.localScale.x > 0);
		Engine.Frame();
		Assert.Equal(0, player.rigidbody2D.velocity.x);
	}

	[Fact]
	public void UpArrowJumpsOnlyFromTheGround () {
		var player = Play<Movement>("game");
		Engine.Frame(KeyCode.UpArrow);
		Assert.Same(player.audioJump, player.player1AudioSource.clip);
		Assert.True(player.player1AudioSource.isPlaying);
		Assert.False(player.GetComponent<Animator>().GetBool("Ground"));
		Engine.Frame();
		var rising = player.rigidbody2D.velocity.y;
		Assert.True(rising > 0);
		Engine.Frame(KeyCode.UpArrow);
		Assert.True(player.rigidbody2D.velocity.y < rising);
		// Sixty frames are 1.2 seconds at 0.02 each, enough for player 1 to land back on the 8.2
		// it started at.
		for (int i = 0; i < 60; i++) Engine.Frame();
		Assert.Equal(8.2f, player.transform.position.y, 3);
		Assert.True(player.GetComponent<Animator>().GetBool("Ground"));
	}

	[Fact]
	public void TouchingAnEnemyNotATileEndsTheGame () {
		var spawn = Play<EnemySpawn>("game");
		Engine.Frame();
		Assert.Equal("game", Application.loadedLevelName);
		var enemy = (GameObject)Object.Instantiate(spawn.enemyBird);
		// 0.8 to the right is within the 1.01 reach at which Physics2D.Step reports a touch; the
		// tile below was already touched in earlier frames, so only the enemy is new.
		enemy.transform.position = Scenes.player1.position + new Vector3(0.8f, 0, 0);
		Engine.Frame();
		Assert.Equal("GameOver", Application.loadedLevelName);
	}

	[Fact]
	public void EnemiesSpawnAheadAndFasterFurtherOn () {
		var spawn = Play<EnemySpawn>("game");
		var seen = new HashSet<moveEnemy>();
		while (!seen.Any(e => e.transform.position.y < 10) || !seen.Any(e => e.transform.position.y > 10)) {
			foreach (var e in Engine.All<moveEnemy>().Where(seen.Add)) {
				Assert.Equal(Scenes.player1.position.x + 30, e.transform.position.x);
				Assert.Contains(e.transform.position.y, new[] { 4f, 5f, 14f, 15f });
			}
			Engine.Frame();
		}
		// Each pair puts player 1 at an x and expects that spawn wait; moving back to x 10 expects
		// 3 again.
		foreach (var (x, wait) in new[] { (40f, 2.5f), (50f, 2.5f), (60f, 2f), (80f, 1.6f), (100f, 1.4f), (110f, 1.4f), (10f, 3f) }) {
			Scenes.player1.position = new Vector3(x, 50, 0);
			Engine.Frame();
			Assert.Equal(wait, spawn.amountEnemies);
		}
	}

	[Fact]
	public void EnemiesMoveLeftAtTheirHeight () {
		// The bird template has a collider and moveEnemy but no Rigidbody2D, so gravity never acts
		// on it; two frames shift it 0.1 left.
		var bird = (GameObject)Object.Instantiate(Play<EnemySpawn>("game").enemyBird);
		bird.transform.position = new Vector3(10, 4, 0);
		Engine.Frame();
		Engine.Frame();
		Assert.Equal(9.9f, bird.transform.position.x, 4);
		Assert.Equal(4, bird.transform.position.y);
	}

	[Fact]
	public void FallingBelowOneLoadsTheEnding () {
		Play<winGame>("game");
		Scenes.player1.position = new Vector3(0, 1, 0);
		Engine.Frame();
		Assert.Equal("game", Application.loadedLevelName);
		// A player held at y 1 stays in the game level, while 0.99 loads the ending, so the
		// boundary lies between them.
		Scenes.player1.position = new Vector3(0, 0.99f, 0);
		Engine.Frame();
		Assert.Equal("ending", Application.loadedLevelName);
	}

	[Fact]
	public void EndingGrowsTheHeartThenShowsTheTitle () {
		var kiss = Play<endkiss>("ending");
		Assert.True(kiss.endingAudioSource.isPlaying);
		Assert.Equal(1.1f, kiss.heart.transform.localScale.x, 4);
		while (Application.loadedLevelName == "ending") Engine.Frame();
		// The loop stepped until the ending was left; the heart's last scale must lie just above
		// 90 and stay uniform.
		var scale = kiss.heart.transform.localScale;
		Assert.InRange(scale.x, 90, 90.1f);
		Assert.Equal(scale.x, scale.y);
		Assert.Equal("main", Application.loadedLevelName);
	}

	[Fact]
	public void SpaceOnTitleAndGameOverStartsNewTerrain () {
		var terrains = new List<string>();
		foreach (var level in new[] { "main", "GameOver" }) {
			Play<gameOverScreen>(level);
			Engine.Frame(KeyCode.RightArrow);
			Assert.Equal(level, Application.loadedLevelName);
			Engine.Frame(KeyCode.Space);
			Assert.Equal("game", Application.loadedLevelName);
			Engine.Frame();
			terrains.Add(string.Join(" ", Engine.scene.Where(g => g.layer == 8).Select(g => g.transform.position.y)));
		}
		Assert.NotEqual(terrains[0], terrains[1]);
	}
}
