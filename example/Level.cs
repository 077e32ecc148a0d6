/*
 * Builds level "1" object by object for Host.sceneBuilder, which Program points at Build. Build
 * lays out the ground, house, walls, hero and zombie spawner, then the HUD labels, the shop pistol
 * and the score board. Obj places an object and Box sizes a collider from its feet. Prefab and
 * Loot make templates that the game copies later, and Clip turns (time, method) pairs into
 * animation events.
 */
using System;
using Prime31;
using UnityEngine;

/// <summary>
/// Builds level "1" as Unity would load it from its scene: what the inspector would set
/// (layers, masks, prefabs, clips, sizes) is set here. Characters stand on their feet: their
/// position is the bottom of their box.
/// </summary>
public static class Level
{
	/// <summary>
	/// Layer numbers, given to objects as layers and to scripts as masks by shifting: ground 8
	/// becomes 1 &lt;&lt; 8 = 256.
	/// </summary>
	public const int ground = 8, enemy = 9, player = 10, house = 11, wall = 12, bubbles = 13;

	/// <summary>
	/// The Animator sends each event by name with SendMessage when its clip time passes the event's
	/// time, again on every loop: Brosok runs 0.5 s, calling brosok_creat at 0.2 s and brosok_end
	/// at 0.45 s.
	/// </summary>
	public static AnimationClip Clip(float length, params (float time, string method)[] events) => new AnimationClip
	{
		length = length,
		events = Array.ConvertAll(events, e => new AnimationEvent { time = e.time, functionName = e.method })
	};

	public static GameObject Obj(string name, float x, float y, string tag = "Untagged", int layer = 0, GameObject parent = null)
	{
		var go = new GameObject(name) { tag = tag, layer = layer };
		go.transform.position = new Vector3(x, y, 0);
		if (parent) go.transform.parent = parent.transform;
		return go;
	}

	public static BoxCollider2D Box(GameObject go, float w, float h, bool trigger = false, float bottom = 0)
	{
		// The offset lifts the box so its bottom sits bottom units above the position: h 8 and
		// bottom 0 give offset y 4, a box from the feet to 8 above; bottom -h/2 centers it on the
		// position instead.
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(w, h);
		box.offset = new Vector2(0, bottom + h / 2);
		box.isTrigger = trigger;
		return box;
	}

	static AudioClip[] Sounds(int count) => Array.ConvertAll(new int[count], i => new AudioClip { name = "sound" });

	// A prefab: kept out of the scene until Instantiate copies it.
	static GameObject Prefab(string name, string tag = "Untagged", float size = 0, float gravityScale = 1)
	{
		GameObject go = Host.Prefab(name);
		go.tag = tag;
		// Only a positive size gets a square trigger box centered on the position and a body; with
		// size 0, as for FX, the prefab has neither.
		if (size > 0)
		{
			Box(go, size, size, true, -size / 2);
			go.AddComponent<Rigidbody2D>().gravityScale = gravityScale;
		}
		return go;
	}

	// Loot: a trigger to be picked up by, a solid box to land with, and a mass under which a
	// dead zombie's throw brings a coin down within a couple of seconds a few units away.
	static GameObject Loot(string name, string tag, float size)
	{
		GameObject go = Prefab(name, tag, size);
		// A solid box the same size as the trigger from Prefab, since a trigger alone does not
		// land on the ground.
		Box(go, size, size, false, -size / 2);
		go.GetComponent<Rigidbody2D>().mass = 50;
		return go;
	}

	public static GameObject Coin() => Loot("monet", "MONET", 1);
	public static GameObject Gift(string tag) => Loot("podarok", tag, 2);

	public static GameObject Ground(float x, float width)
	{
		// At y -2 with height 2 the ground's top is y 0, where feet stand; Ground(0, 200) spans x
		// -100 to 100.
		GameObject go = Obj("ground", x, -2, "ground", ground);
		Box(go, width, 2);
		return go;
	}

	public static GameObject House(float x)
	{
		// A 10 by 12 box from the feet: House(-60) covers x -65 to -55 and y 0 to 12.
		GameObject go = Obj("house", x, 0, "DOMATTACK", house);
		Box(go, 10, 12);
		return go;
	}

	public static GameObject Wall(float x)
	{
		// A wall starts at y -2 like the ground and is 40 high; zombies stop at it through their
		// wall-layer platformMask, while the hero's mask holds only the ground layer.
		GameObject go = Obj("wall", x, -2, "Untagged", wall);
		Box(go, 2, 40);
		return go;
	}

	static burger Burger(string name, bool golova)
	{
		// With size 2 and gravity scale 0, a thrown burger flies straight without falling; golova
		// is true only for the zombie's version.
		GameObject go = Prefab(name, "Untagged", 2, 0);
		burger b = go.AddComponent<burger>();
		b.FX = Prefab("FX");
		b.SOUND = Sounds(1);
		b.zombi_golova = golova;
		return b;
	}

	public static pony_move Hero(float x, float y = 0)
	{
		GameObject go = Obj("bob", x, y, "Player", player);
		Box(go, 4, 8);
		go.AddComponent<CharacterController2D>().platformMask = 1 << ground;
		go.AddComponent<Puppet2D_GlobalControl>();
		Animator animator = go.AddComponent<Animator>();
		// Each shot clip calls brosok_end shortly before its length: Shot Gun lasts 0.2 s, fires
		// at 0.05 s and ends at 0.15 s.
		animator.clips["Brosok"] = Clip(0.5f, (0.2f, "brosok_creat"), (0.45f, "brosok_end"));
		animator.clips["Shot Pistol"] = Clip(0.3f, (0.05f, "fire_pistol"), (0.25f, "brosok_end"));
		animator.clips["Shot Drobovik"] = Clip(0.6f, (0.1f, "fire_drobovik"), (0.5f, "brosok_end"));
		animator.clips["Shot Gun"] = Clip(0.2f, (0.05f, "fire_gun"), (0.15f, "brosok_end"));
		animator.clips["Shot Bazu"] = Clip(1f, (0.1f, "fire_bazuka"), (0.9f, "brosok_end"));
		pony_move hero = go.AddComponent<pony_move>();
		hero.playerMask = 1 << ground;
		hero.enemeyMask = 1 << enemy;
		hero.SOUND = Sounds(6);
		hero.FX_MONET = hero.FX_PISTOL = hero.FX_DROBOVIK = hero.FX_GUN = hero.FX_Bonus = Prefab("FX");
		hero.brosok_burger = Burger("burger", false).gameObject;
		GameObject rocket = Prefab("roket", "Untagged", 2, 0);
		rocket.AddComponent<roket>().FX = Prefab("FX");
		hero.fire_roket = rocket;
		return hero;
	}

	// The parachute zombie: a PARACHUT root drifting down, holding the zombie whose colliders
	// are off until its countdown ends.
	public static GameObject ParachuteZombie(string tag = "ZOMBI")
	{
		GameObject root = Prefab("zombi_parachut", "PARACHUT");
		root.AddComponent<Animator>();
		Rigidbody2D fall = root.AddComponent<Rigidbody2D>();
		fall.gravityScale = 0.5f;
		fall.drag = 1;
		GameObject go = Obj("zombi", 0, 0, tag, enemy, root);
		// A box from 0.2 to 10 above the feet and a trigger circle of radius 1 centered 1 above
		// them, both created disabled.
		Box(go, 4, 9.8f, false, 0.2f).enabled = false;
		CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
		circle.radius = 1;
		circle.offset = new Vector2(0, 1);
		circle.isTrigger = true;
		circle.enabled = false;
		go.AddComponent<CharacterController2D>().platformMask = 1 << ground;
		go.AddComponent<Puppet2D_GlobalControl>();
		Animator animator = go.AddComponent<Animator>();
		animator.clips["Kidaet"] = Clip(1f, (0.5f, "zombi_attack"));
		animator.clips["Kidaet2"] = Clip(1.5f, (0.7f, "brosok_heah_creat"));
		animator.clips["Bum"] = Clip(0.5f, (0.3f, "zombi_dead"));
		Zombie zombie = go.AddComponent<Zombie>();
		zombie.platformMask = 1 << wall;
		zombie.playerMaskTerran = 1 << ground;
		// The player and house layers together: (1 << 10) | (1 << 11) = 1024 + 2048 = 3072.
		zombie.domAttack = (1 << player) | (1 << house);
		zombie.bubleMask = 1 << bubbles;
		zombie.SOUND = Sounds(1);
		zombie.FX_ZOMBIDEAD = zombie.FX_MONET2 = zombie.FX_EFFECT_BOB = Prefab("FX");
		zombie.FX_MONET = Coin();
		zombie.FX_BONUS = Gift("PODARKI1");
		zombie.FX_ZOMBIGOLOVA = Burger("golova", true).gameObject;
		return root;
	}

	public static T Label<T>(string name, float x, float y) where T : MonoBehaviour, new()
	{
		GameObject go = Obj(name, x, y);
		go.AddComponent<CCText>();
		go.AddComponent<Animator>();
		return go.AddComponent<T>();
	}

	// The scene builder: level "1" with its HUD, the pistol in the shop and the score board.
	public static void Build(string level, ScoreServer server)
	{
		if (level != "1") return;
		Ground(0, 200);
		House(-60);
		Wall(-75);
		Wall(75);
		Hero(0);
		// The spawner at (40, 40) keeps the parachute zombie as the template it copies at its own
		// position.
		Obj("zombi_creat", 40, 40).AddComponent<zombi_creat>().zombi_parachut = ParachuteZombie();

		// The wave label's 3 s clip calls delete_wave at 2 s; the eight number labels all sit at
		// (0, 70), and Program finds each one by name among Untagged objects.
		Label<menu_game>("wave", 0, 60).GetComponent<Animator>().clips["animation_wave"] = Clip(3, (2, "delete_wave"));
		foreach (string name in new[] { "num_score", "num_monet", "num_zombi", "ammo_bob", "healt_bob", "bob_house_life", "healt_zombi", "life_zombi" })
			Label<menu_game>(name, 0, 70);
		GameObject pistol = Obj("sh_pistol", -20, 30);
		pistol.AddComponent<SpriteRenderer>();
		pistol.AddComponent<Animator>();
		// The 4 by 4 box spans x -22 to -18 and y 30 to 34, so the pointer Program sets at (-20,
		// 32) in its first second is over it.
		Box(pistol, 4, 4);
		pistol.AddComponent<menu_game>();

		Highscore board = Obj("Highscore", 0, 0).AddComponent<Highscore>();
		board.GetHighscoreUrl = server.Url("gethighscore.php");
		board.PostScoreUrl = server.Url("postscore.php");
		// The score server accepts a post only when its hash is the MD5 of its fields followed by
		// this key.
		board.secretKey = server.secretKey;
		board.Loading = new Texture2D(32, 32) { name = "loading" };
		board.hero_icon = Array.ConvertAll(new int[5], i => new Texture2D(48, 48) { name = "hero" });
	}
}
