// The start: builds the levels that the scripts load by name and plays a frame for each line of keys.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds player 1's transform and the camera rig for Show and the tests; each build of the game
/// level replaces both.
/// </summary>
public static class Scenes {
	public static Transform player1;
	public static cameraRotate rig;

	public static void Register () {
		Engine.builders["main"] = Engine.builders["GameOver"] = () => new GameObject().AddComponent<gameOverScreen>();
		Engine.builders["ending"] = () => {
			var kiss = new GameObject().AddComponent<endkiss>();
			// The heart is the endkiss object itself, so scaling the heart scales the object that
			// runs the script.
			kiss.heart = kiss.gameObject;
			kiss.endingAudioSource = kiss.gameObject.AddComponent<AudioSource>();
		};
		Engine.builders["game"] = Game;
	}

	static void Game () {
		var p1 = Player(0);
		var p2 = Player(10);
		player1 = p1.transform;
		p1.gameObject.AddComponent<winGame>();

		var level = new GameObject().AddComponent<Ground>();
		level.player1 = player1;
		// Layer 8 is the bit set in each player's whatIsGround mask, so tiles cloned from these
		// templates count as ground.
		level.ground = Prefab(8, "Untagged");
		level.groundtop = Prefab(8, "Untagged", typeof(SpriteRenderer));
		level.water = Prefab(8, "Untagged");
		level.watertop = Prefab(8, "Untagged");
		level.enemyFire = Prefab(0, "Enemy");
		level.enemyIce = Prefab(0, "Enemy");
		level.groundtopVar = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
		level.aantal = 60;

		rig = new GameObject().AddComponent<cameraRotate>();
		rig.transform.position = new Vector3(0, 0, -10);
		rig.cameraAbove = View(rig.transform, 5, 0);
		rig.cameraUnderwater = View(rig.transform, 15, 180);
		rig.bg1 = new GameObject();
		rig.bg2 = new GameObject();
		rig.player2 = p2.transform;
		rig.music1 = rig.gameObject.AddComponent<AudioSource>();
		rig.music2 = rig.gameObject.AddComponent<AudioSource>();
		// Effects play through player 1's own audio source, so a pitch set on soundeff also
		// changes the jump and death sounds.
		rig.soundeff = p1.player1AudioSource;

		var spawn = new GameObject().AddComponent<EnemySpawn>();
		spawn.player = p1.gameObject;
		spawn.enemyBird = Prefab(0, "Enemy", typeof(moveEnemy));
		spawn.enemyFish = Prefab(0, "Enemy", typeof(moveEnemy));
	}

	// Stands on the top tile of column 0.
	static Movement Player (float lane) {
		var m = new GameObject().AddComponent<Movement>();
		// Lane 0 gives y 8.2, one unit above the 7.2 tile top where Physics2D.Step lands a falling
		// body; lane 10 is the same spot on the water rows.
		m.transform.position = new Vector3(0, 8.2f + lane, 0);
		m.groundCheck = new GameObject().transform;
		m.groundCheck.parent = m.transform;
		m.groundCheck.localPosition = new Vector3(0, -0.5f, 0);
		m.whatIsGround = 1 << 8;
		m.player1AudioSource = m.gameObject.AddComponent<AudioSource>();
		m.audioJump = new AudioClip();
		m.audioDie = new AudioClip();
		m.gameObject.AddComponent<Rigidbody2D>().gravityScale = 4;
		m.gameObject.AddComponent<Collider2D>();
		m.gameObject.AddComponent<Animator>();
		return m;
	}

	static Camera View (Transform rig, float height, float roll) {
		var c = new GameObject().AddComponent<Camera>();
		c.transform.parent = rig;
		c.transform.localPosition = new Vector3(0, height, 0);
		c.transform.rotation = Quaternion.Euler(0, 0, roll);
		return c;
	}

	static GameObject Prefab (int layer, string tag, params Type[] components) {
		var g = new GameObject { layer = layer, tag = tag };
		// The constructor has already added the object to the scene; removing it keeps the
		// template out of physics, messages and the enemy count, while Instantiate copies it back
		// in.
		Engine.scene.Remove(g);
		g.AddComponent<Collider2D>();
		foreach (var t in components) g.AddComponent(t);
		return g;
	}
}

public static class Program {
	public static void Main () {
		Scenes.Register();
		Engine.Load("main");
		Show(0);
		string line;
		for (int frame = 1; (line = Console.ReadLine()) != null; frame++) {
			// Each input line lists held key names separated by spaces; a blank line is a frame
			// with no keys, and an unknown name makes Enum.Parse throw.
			Engine.Frame(line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(Enum.Parse<KeyCode>).ToArray());
			Show(frame);
		}
	}

	static void Show (int frame) {
		var level = Application.loadedLevelName;
		if (level == "game") {
			var p = Scenes.player1.position;
			var v = Scenes.player1.rigidbody2D.velocity;
			// The above-water camera drops to rect y 0 when the views swap, so a y below the
			// underwater camera's means water shows on top.
			var top = Scenes.rig.cameraAbove.rect.y < Scenes.rig.cameraUnderwater.rect.y ? "water" : "land";
			level += $" x {p.x:F2} y {p.y:F2} vx {v.x:F2} vy {v.y:F2} top {top} enemies {Engine.scene.Count(g => g.tag == "Enemy")}";
		}
		Console.WriteLine(frame + " " + level);
	}
}
