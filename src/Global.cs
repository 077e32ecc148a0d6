/*
 * Holds plain static fields that scripts read and write directly, with no methods or checks. The
 * rocket lowers a zombie's health and copies it into zombi_healt, the spawner counts
 * max_zombi_livel down, and the on-screen buttons set androd_control. Text shown in three
 * languages is kept as three-entry arrays read with Select_Language; the single strings are
 * English only. The damage fields start as copies of the matching base values.
 */
using UnityEngine;

/// <summary>
/// Game state shared by every script, starting as a new game does. String arrays are indexed by
/// Select_Language: 0 Russian, 1 English, 2 German.
/// </summary>
public static class Global
{
	/// <summary>
	/// Any value outside 0 to 2 makes every read of a three-language array throw.
	/// </summary>
	public static int Select_Language = 0;
	public static bool language_set = false; // the system language has been taken
	public static bool sound_onoff = true;
	public static bool game_quit = false;

	// hero, house, weapon
	public static int num_monet = 10;
	public static int num_score = 0;
	public static int wave = 1;
	public static float healt_dom = 100.0f;
	public static float bob_healt = 100.0f;
	public static int bob_weapon = 0;
	public static float weapon_num_ammo = 100.0f;
	public static bool block_animate = false;
	/// <summary>
	/// Each android_button writes the slot of its id_button and clears it when the pointer leaves,
	/// so an id above 4 throws.
	/// </summary>
	public static bool[] androd_control = new bool[5]; // 0 jump, 1 left, 2 right, 4 fire
	public static float global_z_coorodint = 0.0f;

	// zombies of the wave
	public static GameObject zombi_attak = null;
	public static GameObject menu_zombi_attak = null;
	/// <summary>
	/// The rocket copies the hit zombie's health here and puts the zombie in zombi_attak: a zombie
	/// at 100 hit for 60 leaves 40.
	/// </summary>
	public static float zombi_healt = 0.0f;
	public static int zombi_kill = 0;
	public static int zombi_vseh_livel = 0;
	/// <summary>
	/// zombi_creat releases one zombie and lowers this by one every 3 s while it is above zero; its
	/// timer starts at zero, so a value of 5 releases at 0, 3, 6, 9 and 12 s.
	/// </summary>
	public static int max_zombi_livel = 0;
	public static int violetta_livel = 0;

	// base damages, and the ones the difficulty of the wave sets from them
	public static float rdamage_burger = 10.0f;
	public static float rdamage_pistol = 20.0f;
	public static float rdamage_drobov = 25.0f;
	public static float rdamage_gun = 30.0f;
	public static float rdamage_bazuka = 60.0f;
	public static float rdamage_zombie_attack = 10.0f;
	/// <summary>
	/// Static initializers run in the order written, so these lines must stay below the base
	/// values; placed above them they would copy 0.
	/// </summary>
	public static float damage_burger = rdamage_burger;
	public static float damage_pistol = rdamage_pistol;
	public static float damage_drobov = rdamage_drobov;
	public static float damage_gun = rdamage_gun;
	public static float damage_bazuka = rdamage_bazuka;
	public static float damage_zombie_attack = rdamage_zombie_attack;

	// scores and the social networks
	public static bool star_send = false;
	public static bool score_refresh = false;
	public static int social_game = 0; // 1 VK, 2 Google Play
	public static int icon_game = 0;
	public static int visits = 0;
	public static string vk_id = "";
	public static string vk_name = "";
	public static string vk_photo = "";
	public static int frends_num = 0;
	/// <summary>
	/// Fifteen slots to start; SocialManager.GetFriendsInfo replaces all three with arrays of the
	/// friend count plus 15.
	/// </summary>
	public static string[] frends_id = new string[15];
	public static string[] frends_name = new string[15];
	public static string[] frends_foto = new string[15];

	public static string[] str_language_selection = { "Выбор языка", "Select language", "Sprache wählen" };
	public static string[] str_control = {
		"Стрелки или A, D - бег, W - прыжок, мышь или пробел - бросок",
		"Arrows or A, D - run, W - jump, mouse or space - throw",
		"Pfeile oder A, D - laufen, W - springen, Maus oder Leertaste - werfen" };
	public static string[] str_control_androind = {
		"Кнопки внизу экрана - бег, прыжок и бросок",
		"Buttons at the bottom - run, jump and throw",
		"Tasten unten - laufen, springen und werfen" };
	public static string[] str_krab = {
		"Защити свой дом от зомби! Покупай оружие и друзей в магазине.",
		"Defend your house from the zombies! Buy weapons and friends in the shop.",
		"Verteidige dein Haus vor den Zombies! Kaufe Waffen und Freunde im Laden." };
	/// <summary>
	/// Two placeholders, the name then the score, so formatting needs both arguments.
	/// </summary>
	public static string[] str_name_score = { "{0}  очки: {1}", "{0}  score: {1}", "{0}  Punkte: {1}" };
	public static string[] str_lider = { "Лидеры", "Leaders", "Bestenliste" };
	public static string[] str_alert = { "Внимание", "Attention", "Achtung" };
	public static string[] str_you_sure = { "Выйти из игры?", "Quit the game?", "Spiel beenden?" };
	public static string[] str_quit = { "Выйти", "Quit", "Beenden" };
	public static string[] str_return = { "Вернуться", "Return", "Zurück" };

	public static string str_over = "Score: {0}   Wave: {1}";
	public static string str_wave = "Wave {0}";
	public static string str_wave_game = "Wave: {0}";
	public static string str_score = "Score: {0}";
	public static string str_send1 = "I scored {0} defending my house from the zombies!";
	public static string str_send3 = "Come and defend the house from the zombies with me!";
	public static string str_send4 = "A gift for you!";
	public static string str_windows = "Best players";
	public static string str_next = "Next";
	public static string str_back = "Back";
	public static string str_shop = "Gift shop";
	public static string str_shop_money = "Gift shop - your coins: {0}";
	public static string str_shop_moneyno = "Not enough coins: {0}";
	public static string str_bay = "Buy: {0}";
	public static string str_shop_frends_priz = "Choose a friend for the gift";
	public static string str_shop_sebepodarok = "Gift to myself";
	public static string str_priglasit = "Invite friends";
	public static string str_nawall = "Post to wall";
}
