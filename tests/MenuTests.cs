/*
 * Covers behaviours attached to scene labels. These are language choice, the game-over screen, the
 * start menu, the weapon and helper shops, the sound toggle, the HUD, the house-lost ending, and
 * breakable crates. Play.Label gives each label a sprite renderer and a 2 by 2 box, so Point and
 * Click can reach its script. Level loads are captured through Host.sceneBuilder into a string, so
 * tests assert the requested level name. Globals start from a new game each time, so values such
 * as 10 coins or wave 1 are the baseline.
 */
using UnityEngine;
using Xunit;

public class LanguageTests : Play
{
	[Theory]
	[InlineData(SystemLanguage.Russian, 0)]
	[InlineData(SystemLanguage.German, 2)]
	[InlineData(SystemLanguage.French, 1)]
	public void Start_picks_the_system_language_and_writes_the_control_labels_in_it(SystemLanguage system, int chosen)
	{
		// Russian maps to index 0, French to 1 and German to 2. Presetting 2 shows that Start
		// overrides the stored choice.
		Application.systemLanguage = system;
		Global.Select_Language = 2;
		Localization control = Label<Localization>("control");
		Host.Frame();
		Assert.Equal(Global.str_control[chosen], Text(control));
		Assert.Equal(chosen, Global.Select_Language);
		// The label is created after the first frame and is still written in the chosen language.
		Localization android = Label<Localization>("control_android");
		Host.Frame();
		Assert.Equal(Global.str_control_androind[chosen], Text(android));
	}

	[Fact]
	public void Hovering_a_flag_plays_it_and_with_the_button_held_changes_the_title()
	{
		Localization title = Label<Localization>("выбор языка");
		Localization shadow = Label<Localization>("выбор языка тень");
		Localization de = Label<Localization>("de", 10, 0);
		Host.Frame();
		// Before any hover the title uses index 1.
		Assert.Equal(Global.str_language_selection[1], Text(title));

		// Hovering a flag only plays its animation and leaves the language unchanged.
		Point(de);
		Host.Frame();
		Assert.Equal("lagune", de.GetComponent<Animator>().state);
		Assert.Equal(1, Global.Select_Language);

		// Holding the button for two frames switches to index 2 and rewrites both the title and
		// its shadow.
		Host.mouseButtons.Add(0);
		Host.Frames(2);
		Assert.Equal(2, Global.Select_Language);
		Assert.Equal(Global.str_language_selection[2], Text(title));
		Assert.Equal(Global.str_language_selection[2], Text(shadow));
	}
}

public class GameOverTests : Play
{
	[Fact]
	public void The_score_shows_and_yes_restores_a_new_game_and_loads_level_1()
	{
		Global.num_score = 1200;
		Global.wave = 4;
		game_over score = Label<game_over>("you_score");
		Assert.Equal(string.Format(Global.str_over, 1200, 4), Text(score));

		game_over yes = Label<game_over>("yes", 10, 0);
		Animator animator = yes.GetComponent<Animator>();
		// The animator is disabled first, so the test can see that hovering turns it on and
		// leaving turns it off.
		animator.enabled = false;
		Global.num_monet = 3; Global.healt_dom = 0; Global.bob_healt = -5; Global.bob_weapon = 4;
		Global.weapon_num_ammo = 1; Global.zombi_healt = 30; Global.zombi_attak = score.gameObject;
		string loaded = null;
		Host.sceneBuilder = level => loaded = level;
		Point(yes);
		Host.Frame();
		Assert.True(animator.enabled);
		Host.pointer = new Vector3(50, 50, 0);
		Host.Frame();
		Assert.False(animator.enabled);

		Point(yes);
		Click();
		Assert.Equal("1", loaded);
		// Yes restores a new game: 10 coins, score 0, wave 1, house and hero health at 100, weapon
		// 0, ammo 100 and zombie health 0. It also clears the attacked zombie.
		Assert.Equal((10, 0, 1, 100f, 100f, 0, 100f, 0f), (Global.num_monet, Global.num_score, Global.wave, Global.healt_dom,
			Global.bob_healt, Global.bob_weapon, Global.weapon_num_ammo, Global.zombi_healt));
		Assert.Null(Global.zombi_attak);
		Assert.False(Host.quit);
	}

	[Fact]
	public void Releasing_the_button_on_no_quits_the_game()
	{
		game_over no = Label<game_over>("no");
		Point(no);
		Click();
		// Releasing on no sets game_quit, and the quit happens on the following frame.
		Assert.True(Global.game_quit);
		Host.Frame();
		Assert.True(Host.quit);
	}
}

public class MenuTests : Play
{
	string loaded;

	public MenuTests()
	{
		Host.sceneBuilder = level => loaded = level;
	}

	[Fact]
	public void Start_menu_buttons_load_their_levels_and_open_the_portal()
	{
		// The portal link opens exactly one page through an eval.
		Point(Label<menu_game>("bobgamelink"));
		Click();
		Assert.StartsWith("window.open(", Assert.Single(Host.evals));
		Point(Label<menu_game>("startgame", 10));
		Click();
		Assert.Equal("start_menu2", loaded);

		// Start_arrow resets coins to 10, wave to 1 and weapon to 0, and unblocks firing.
		Global.num_monet = 0; Global.wave = 7; Global.bob_weapon = 3;
		Point(Label<menu_game>("start_arrow"));
		Click();
		Assert.Equal("1", loaded);
		Assert.Equal((10, 1, 0), (Global.num_monet, Global.wave, Global.bob_weapon));
		Assert.False(Global.block_animate);
	}

	[Fact]
	public void The_weapon_shop_sells_what_the_coins_pay_for_and_blocks_firing_while_hovered()
	{
		Level.Ground(0, 100);
		Level.Hero(30);
		menu_game pistol = Label<menu_game>("sh_pistol"), gun = Label<menu_game>("sh_gun", 10);
		float Alpha(menu_game item) => item.GetComponent<SpriteRenderer>().color.a;
		// Hovering the gun brightens it to alpha 1, starts its animation and blocks firing. A
		// click with 10 coins buys nothing and leaves ammo at 40.
		Global.weapon_num_ammo = 40;
		Point(gun);
		Host.Frame();
		Assert.Equal((1f, "animate_weapon", true), (Alpha(gun), gun.GetComponent<Animator>().state, Global.block_animate));
		Click();
		Assert.Equal((10, 0, 40f), (Global.num_monet, Global.bob_weapon, Global.weapon_num_ammo));

		// From off the shop, the button goes down on the frame the pointer reaches the item and is
		// held past a throw's burger.
		Host.pointer = new Vector3(50, 50, 0);
		Host.Frame();
		Point(pistol);
		Host.mouseButtons.Add(0);
		Seconds(0.3f);
		Click();
		// The pistol costs 5 coins (10 becomes 5), selects weapon 1 and refills ammo to 100.
		Assert.Equal((5, 1, 100f), (Global.num_monet, Global.bob_weapon, Global.weapon_num_ammo));
		// No burger was spawned even though the button was held, because hovering the shop blocks
		// firing.
		Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("Untagged"), o => o.name == "burger(Clone)");
		Host.pointer = new Vector3(50, 50, 0);
		Host.Frame();
		// Off the shop the unbought gun dims to 0.8, while the bought pistol stays at 1 and keeps
		// animating.
		Assert.Equal((0.8f, 1f, false), (Alpha(gun), Alpha(pistol), Global.block_animate));
		Assert.Equal("animate_weapon", pistol.GetComponent<Animator>().state);
	}

	[Fact]
	public void The_helper_shop_spawns_pattrik_and_garry_above_the_hero_facing_his_way()
	{
		Level.Ground(0, 100);
		pony_move hero = Level.Hero(5);
		hero.GetComponent<Puppet2D_GlobalControl>().flip = true;
		menu_game pattric = Label<menu_game>("sh_pattric", 0, 30), garry = Label<menu_game>("sh_garry", 10, 30);
		// Both items need at least one sound clip to play on purchase.
		pattric.SOUND = garry.SOUND = new[] { new AudioClip() };
		pattric.CREAT_PATRIK = Helper<Pattrik>("PATTRIK", 0, true).gameObject;
		garry.CREAT_GARRY = Helper<Garry>("GARRI", 0, true).gameObject;
		Global.num_monet = 30;
		Global.bob_weapon = 2;
		Point(pattric);
		Click();
		Point(garry);
		Click();
		// The two helpers together cost all 30 coins, and the weapon stays at 2. Each helper
		// spawns at the hero's x of 5, at height 4, facing the way he faces.
		Assert.Equal((0, 2), (Global.num_monet, Global.bob_weapon));
		foreach (string tag in new[] { "PATTRIK", "GARRI" })
		{
			GameObject helper = GameObject.FindGameObjectWithTag(tag);
			Assert.True(helper.GetComponent<Puppet2D_GlobalControl>().flip);
			Assert.Equal((5f, 4f), (helper.transform.position.x, helper.transform.position.y));
		}
	}

	[Fact]
	public void The_sound_button_swaps_its_sprite_and_silences_the_game()
	{
		Level.Ground(0, 100);
		Level.Hero(0);
		menu_game sound = Label<menu_game>("sound_on", 20, 20);
		sound.sound_on = new Sprite();
		sound.sound_off = new Sprite();
		Point(sound);
		Click();
		// With sound off, a coin pickup still counts (10 becomes 11) but plays nothing. Turning it
		// back on lets the next coin play one sound.
		Assert.False(Global.sound_onoff);
		Assert.Equal(sound.sound_off, sound.GetComponent<SpriteRenderer>().sprite);
		UnityEngine.Object.Instantiate(Level.Coin(), new Vector3(0, 4, 0), Quaternion.identity);
		Host.Frames(3);
		Assert.Equal(11, Global.num_monet);
		Assert.Empty(Host.played);

		Click();
		Assert.Equal(sound.sound_on, sound.GetComponent<SpriteRenderer>().sprite);
		UnityEngine.Object.Instantiate(Level.Coin(), new Vector3(0, 4, 0), Quaternion.identity);
		Host.Frames(3);
		Assert.Single(Host.played);
	}

	static double Round(float value) => System.Math.Round(value, 4);

	[Fact]
	public void The_hud_shows_the_game_and_a_new_wave_sets_zombies_and_difficulty()
	{
		menu_game wave = Label<menu_game>("wave");
		// Gives the wave animation a clip whose event calls delete_wave.
		wave.GetComponent<Animator>().clips["animation_wave"] = Level.Clip(2, (1, "delete_wave"));
		string[] names = { "num_monet", "num_zombi", "num_score", "ammo_bob", "healt_bob", "bob_house_life", "healt_zombi", "life_zombi" };
		menu_game[] hud = System.Array.ConvertAll(names, name => Label<menu_game>(name, 0, 50));
		Global.num_score = 3; Global.weapon_num_ammo = 50; Global.healt_dom = 40; Global.zombi_kill = 2;
		Host.Frames(2);
		Assert.Equal((string.Format(Global.str_wave, 1), "animation_wave"), (Text(wave), wave.GetComponent<Animator>().state));
		Assert.Equal(("10", "5", string.Format(Global.str_score, 1)), (Text(hud[0]), Text(hud[1]), Text(hud[2])));
		// Each bar is 2.055 wide per point: ammo 50 gives 102.75, hero health 100 gives 205.5 and
		// house health 40 gives 82.2.
		Assert.Equal((102.75f, 205.5f, 82.2f), (hud[3].transform.localScale.x, hud[4].transform.localScale.x, hud[5].transform.localScale.x));
		Assert.False(hud[7].gameObject.activeSelf);
		Assert.Equal(hud[7].gameObject, Global.menu_zombi_attak);
		// Wave 1 clears kills, allows 5 zombies, and sets burger damage to 19.5 and zombie attack
		// to 0.5. It also sets star_send.
		Assert.Equal((0, 5, 19.5, 0.5, true), (Global.zombi_kill, Global.max_zombi_livel, Round(Global.damage_burger), Round(Global.damage_zombie_attack), Global.star_send));
		Host.Frames(3);
		// The shown score climbs toward num_score over frames: it shows 1 after two frames and 3
		// after three more.
		Assert.Equal(string.Format(Global.str_score, 3), Text(hud[2]));

		Global.zombi_healt = 50;
		Host.Frame();
		// The zombie bar is 0.89 wide per point, so 50 gives 44.5.
		Assert.Equal(44.5f, hud[6].transform.localScale.x);

		Global.wave = 40;
		Host.Frame();
		// At wave 40 the level allows 122 zombies, burger damage drops to 2.0 and zombie attack
		// rises to 18.0.
		Assert.Equal((string.Format(Global.str_wave, 40), 122, 2.0, 18.0), (Text(wave), Global.max_zombi_livel, Round(Global.damage_burger), Round(Global.damage_zombie_attack)));
		Seconds(1);
		// A second later the text switches to the in-game wave string and the animator is off.
		Assert.Equal(string.Format(Global.str_wave_game, 40), Text(wave));
		Assert.False(wave.GetComponent<Animator>().enabled);
	}

	[Fact]
	public void Krabs_text_appears_at_fifteen_letters_a_second_then_stays_whole()
	{
		menu_game krab = Label<menu_game>("text_krab");
		Seconds(1);
		// After one second 15 letters show, and after eleven the whole text shows.
		Assert.Equal(Global.str_krab[0].Substring(0, 15), Text(krab));
		Seconds(10);
		Assert.Equal(Global.str_krab[0], Text(krab));
	}

	[Fact]
	public void Losing_the_house_ends_the_game_and_posts_the_score_to_the_wall()
	{
		SocialManager.Instance.SignIn(new SocialData { ViewerId = "77" });
		Global.vk_id = "77";
		Global.num_score = 900;
		Global.healt_dom = 0;
		// The HUD label must exist for the zero house health to end the game, load game_over, set
		// star_send and post the score to the wall.
		Label<menu_game>("healt_bob");
		Host.Frame();
		Assert.Equal("game_over", loaded);
		Assert.True(Global.star_send);
		Assert.Equal("wall 77 : " + string.Format(Global.str_send1, 900), Assert.Single(SocialManager.Instance.sent));
	}
}

public class CrateTests : Play
{
	[Theory]
	[InlineData(1, null)]
	[InlineData(3, "PODARKI1")]
	[InlineData(0, "PODARKI3")]
	[InlineData(2, "PODARKI2")]
	public void Jumping_into_a_crate_breaks_it_once_one_of_four_ways(int seed, string gift)
	{
		// The seed chooses the outcome: 1 gives nothing, 3 gives PODARKI1, 0 gives PODARKI3 and 2
		// gives PODARKI2. Any gift also comes with a box tagged BOX.
		UnityEngine.Random.InitState(seed);
		Level.Ground(0, 100);
		Level.Hero(0);
		GameObject go = Level.Obj("box", 0, 9);
		Level.Box(go, 4, 2, true);
		box_destroy crate = go.AddComponent<box_destroy>();
		crate.gravity = 15;
		crate.FX = Host.Prefab("FX");
		crate.FX.tag = "FX";
		crate.soundFX = Host.Prefab("sound");
		crate.newBox = Host.Prefab("box");
		crate.newBox.tag = "BOX";
		crate.newBonus1 = Level.Gift("PODARKI1");
		crate.newBonus2 = Level.Gift("PODARKI2");
		crate.newBonus3 = Level.Gift("PODARKI3");
		// W is held for one frame, making the hero jump up into the crate above him.
		Host.keys.Add(KeyCode.W);
		Host.Frame();
		Host.keys.Clear();
		Seconds(0.5f);
		// Exactly one effect is spawned, so the crate breaks only once.
		Assert.Single(GameObject.FindGameObjectsWithTag("FX"));
		Assert.Equal(gift == null ? 0 : 1, GameObject.FindGameObjectsWithTag("BOX").Length);
		if (gift != null)
			Assert.Single(GameObject.FindGameObjectsWithTag(gift));
		Seconds(1.5f);
		// Two seconds after the jump the crate itself is gone.
		Assert.True(crate == null);
	}
}
