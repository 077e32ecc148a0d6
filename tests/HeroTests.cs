/*
 * Drives one hero on the ground through keyboard keys, Android on-screen buttons, pickups and each
 * weapon. Each test fills Host's key or mouse sets, advances frames and then checks position,
 * facing, animator state and the Global counters. The assertions take the values of a new game as
 * their baseline, for example 10 coins and 100 ammo and zombie health. Zombi places a zombie that
 * stands still as a target, and Fire selects a weapon, turns the hero right and holds Space.
 */
using UnityEngine;
using Xunit;

public class HeroTests : Play
{
	readonly pony_move hero;
	readonly Animator animator;

	public HeroTests()
	{
		Level.Ground(0, 400);
		hero = Level.Hero(0);
		animator = hero.GetComponent<Animator>();
	}

	float X => hero.transform.position.x;
	float Y => hero.transform.position.y;
	/// <summary>
	/// True after walking right with D and false after walking left, as the first test asserts.
	/// </summary>
	bool Flip => hero.GetComponent<Puppet2D_GlobalControl>().flip;

	/// <summary>
	/// Disabling the Zombie behaviour stops its Update, so the zombie neither walks nor attacks and
	/// only takes hits and reports healt.
	/// </summary>
	static Zombie Zombi(float x)
	{
		Zombie zombie = Walker(x);
		zombie.enabled = false;
		return zombie;
	}

	[Fact]
	public void Walks_both_ways_stands_and_jumps_back_onto_the_ground()
	{
		Host.keys.Add(KeyCode.D);
		Seconds(1);
		Assert.True(X > 5);
		Assert.True(Flip);
		Assert.Equal("Beg", animator.state);
		// Clearing before adding the opposite key keeps both directions from being held together.
		Host.keys.Clear();
		Host.keys.Add(KeyCode.LeftArrow);
		Seconds(2);
		Assert.True(X < -5);
		Assert.False(Flip);
		Host.keys.Clear();
		Seconds(1);
		Assert.Equal("Sto1", animator.state);

		float top = 0;
		// The loop clears the keys after the first frame, so UpArrow is a single press. The 120
		// frames (two seconds) are long enough to record the apex and to land again.
		Host.keys.Add(KeyCode.UpArrow);
		for (int i = 0; i < 120; i++)
		{
			Host.Frame();
			Host.keys.Clear();
			top = System.Math.Max(top, Y);
		}
		// The apex must lie between 2.7 and 3.1 units, and the hero must end within 0.01 of the
		// ground.
		Assert.InRange(top, 2.7f, 3.1f);
		Assert.InRange(Y, -0.01f, 0.01f);
		Assert.True(hero.GetComponent<Prime31.CharacterController2D>().isGrounded);
	}

	[Fact]
	public void Android_buttons_move_jump_and_fire_while_pressed_under_the_pointer()
	{
		Application.platform = RuntimePlatform.Android;
		// Buttons sit ten units apart at x = 100 + 10 * id, with ids 0, 1, 2 and 4, so index 3
		// stays null.
		android_button[] buttons = new android_button[5];
		foreach (int id in new[] { 0, 1, 2, 4 })
		{
			GameObject go = Level.Obj("button", 100 + 10 * id, 100);
			Level.Box(go, 4, 4);
			(buttons[id] = go.AddComponent<android_button>()).id_button = id;
		}
		// As the assertions show, button 2 moves right, 1 moves left, 0 jumps and 4 fires.
		Point(buttons[2]);
		Host.mouseButtons.Add(0);
		Seconds(1);
		Assert.True(Global.androd_control[2]);
		Assert.True(X > 5 && Flip);

		// Moving the held pointer onto another button clears the previous button's flag within one
		// frame.
		Point(buttons[1]);
		Host.Frame();
		Assert.False(Global.androd_control[2]);
		Seconds(2);
		Assert.True(X < 0 && !Flip);

		Host.mouseButtons.Clear();
		Host.Frame();
		Assert.False(Global.androd_control[1]);

		Point(buttons[0]);
		Host.mouseButtons.Add(0);
		Seconds(0.2f);
		Assert.True(Y > 1);
		Host.mouseButtons.Clear();
		Seconds(1);

		// The zombie is 10 units to the left, which is the way the hero faces after the left move,
		// so the thrown burger reaches it.
		Zombie zombie = Zombi(X - 10);
		Point(buttons[4]);
		Host.mouseButtons.Add(0);
		Seconds(0.5f);
		Assert.Equal("Brosok", animator.state);
		Assert.Equal(100 - Global.damage_burger, zombie.healt);
	}

	[Fact]
	public void Coins_and_gifts_count_once_and_are_gone_after_two_seconds()
	{
		// The copy is spawned at (0, 4) above the hero. Three frames later its collider must be
		// off, which is how the test sees that the pickup counted and cannot count again.
		GameObject Touch(GameObject prefab)
		{
			var copy = (GameObject)Object.Instantiate(prefab, new Vector3(0, 4, 0), Quaternion.identity);
			Host.Frames(3);
			Assert.False(copy.GetComponent<BoxCollider2D>().enabled);
			return copy;
		}
		GameObject coin = Touch(Level.Coin());
		Assert.Equal(11, Global.num_monet);
		Seconds(2);
		// A destroyed Unity object compares equal to null.
		Assert.True(coin == null);

		Global.healt_dom = 20; Global.bob_healt = 30;
		Touch(Level.Gift("PODARKI2"));
		Assert.Equal((100f, 100f), (Global.healt_dom, Global.bob_healt));

		Global.weapon_num_ammo = 5;
		Touch(Level.Gift("PODARKI3"));
		Assert.Equal(100f, Global.weapon_num_ammo);

		// PODARKI1 gives one reward chosen at random. Each of the eight tries first sets values
		// that none of the rewards produce, so exactly one of the four checks below must match.
		for (int i = 0; i < 8; i++)
		{
			Global.num_monet = 0; Global.weapon_num_ammo = 1; Global.healt_dom = 1; Global.bob_healt = 1;
			Touch(Level.Gift("PODARKI1"));
			int rewards = (Global.num_monet == 5 ? 1 : 0) + (Global.weapon_num_ammo == 100 ? 1 : 0) + (Global.healt_dom == 100 ? 1 : 0) + (Global.bob_healt == 100 ? 1 : 0);
			Assert.Equal(1, rewards);
		}
	}

	void Fire(int weapon, float seconds)
	{
		Global.bob_weapon = weapon;
		hero.GetComponent<Puppet2D_GlobalControl>().flip = true;
		Host.keys.Add(KeyCode.Space);
		Seconds(seconds);
		Host.keys.Clear();
		// The extra second gives the projectiles time to reach their targets.
		Seconds(1);
	}

	[Fact]
	public void A_burger_flies_the_way_he_faces_and_hurts_the_first_zombie_it_touches()
	{
		GameObject panel = Level.Obj("life_zombi", 0, 50);
		panel.SetActive(false);
		Global.menu_zombi_attak = panel;
		// The zombie at -15 is behind the hero, who faces right. The zombie at 25 is behind the
		// first one and must stay untouched.
		Zombie behind = Zombi(-15), first = Zombi(15), second = Zombi(25);
		Fire(0, 0.4f);
		Assert.Equal((100f, 100 - Global.damage_burger, 100f), (behind.healt, first.healt, second.healt));
		Assert.Equal(first.gameObject, Global.zombi_attak);
		Assert.Equal(first.healt, Global.zombi_healt);
		Assert.True(panel.activeSelf);
		// Burgers leave the ammo at its starting 100.
		Assert.Equal(100f, Global.weapon_num_ammo);
	}

	[Theory]
	[InlineData(1, 2)]
	[InlineData(3, 3)]
	[InlineData(4, 10)]
	public void Each_weapon_takes_its_ammo_and_hurts_the_first_zombie_on_its_line(int weapon, int ammo)
	{
		Zombie first = Zombi(30), second = Zombi(40);
		// The cases only read indexes 1, 3 and 4.
		float damage = new[] { 0, Global.damage_pistol, 0, Global.damage_gun, Global.damage_bazuka }[weapon];
		Fire(weapon, 0.15f);
		// For example, weapon 4 costs 10 ammo, so 100 becomes 90.
		Assert.Equal(100 - ammo, Global.weapon_num_ammo);
		Assert.Equal((100 - damage, 100f), (first.healt, second.healt));
		Assert.Equal(first.gameObject, Global.zombi_attak);
	}

	[Theory]
	[InlineData(10, 4f)]
	[InlineData(40, 2f)]
	[InlineData(70, 1 / 3f)]
	public void The_shotgun_hurts_more_the_nearer_the_zombie(float distance, float times)
	{
		// The cases give 4 times the damage at distance 10, 2 times at 40 and a third at 70. Each
		// shot costs 5 ammo.
		Zombie zombie = Zombi(distance);
		Fire(2, 0.2f);
		Assert.Equal(95f, Global.weapon_num_ammo);
		Assert.Equal(100 - Global.damage_drobov * times, zombie.healt, 3);
	}

	[Fact]
	public void One_shot_a_clip_cycle_burgers_at_low_ammo_and_nothing_while_blocked()
	{
		Fire(1, 0.5f);
		Assert.Equal(96f, Global.weapon_num_ammo);

		// While block_animate is set, the hero does not fire. Ammo stays at 96 and the idle state
		// is kept.
		Global.block_animate = true;
		Fire(1, 0.5f);
		Assert.Equal(96f, Global.weapon_num_ammo);
		Assert.Equal("Sto1", animator.state);

		Global.block_animate = false;
		// With 1 ammo left, weapon 3 cannot pay its cost of 3. The hero falls back to weapon 0
		// (burgers) and spends nothing.
		Global.weapon_num_ammo = 1;
		Fire(3, 0.1f);
		Assert.Equal(0, Global.bob_weapon);
		Assert.Equal(1f, Global.weapon_num_ammo);
	}
}
