using UnityEngine;
using Xunit;

public class LanguageTests : Play
{
	[Theory]
	[InlineData(SystemLanguage.Russian, 0)]
	[InlineData(SystemLanguage.German, 2)]
	[InlineData(SystemLanguage.French, 1)]
	public void Start_picks_the_system_language_after_writing_the_control_labels(SystemLanguage system, int chosen)
	{
		Application.systemLanguage = system;
		Global.Select_Language = 2;
		Localization control = Label<Localization>("control");
		Host.Frame();
		Assert.Equal(Global.str_control[2], Text(control));
		Assert.Equal(chosen, Global.Select_Language);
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
		Assert.Equal(Global.str_language_selection[1], Text(title));

		Point(de);
		Host.Frame();
		Assert.Equal("lagune", de.GetComponent<Animator>().state);
		Assert.Equal(1, Global.Select_Language);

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
		Assert.True(Global.game_quit);
		Host.Frame();
		Assert.True(Host.quit);
	}
}
