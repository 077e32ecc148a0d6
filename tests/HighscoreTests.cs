/*
 * Tests the Highscore component against a local ScoreServer. The tests cover posting hashed
 * scores, paging the leaderboard, the signed-in social panel, the gift shop and the Android-only
 * services. The constructor sets up the component's URLs, secret key and textures before any frame
 * runs. Host records each GUI call in Host.screen: Drawn reads back what was drawn by kind, and
 * Press taps the centre of a drawn button found by its text. Dispose stops the server after Play
 * resets Host.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HighscoreTests : Play
{
	/// <summary>
	/// The same key is given to hs.secretKey and to Post's hash. A different key makes posting
	/// fail, as the flagged-score test shows.
	/// </summary>
	readonly ScoreServer server = new ScoreServer(0, "key");
	readonly Highscore hs;

	public HighscoreTests()
	{
		hs = Level.Obj("Highscore", 0, 0).AddComponent<Highscore>();
		hs.GetHighscoreUrl = server.Url("gethighscore.php");
		hs.PostScoreUrl = server.Url("postscore.php");
		hs.secretKey = "key";
		// Placeholder and icon textures are named so that Drawn can identify them by name.
		hs.Loading = new Texture2D(32, 32) { name = "loading" };
		hs.hero_icon = Enumerable.Range(0, 5).Select(i => new Texture2D(48, 48) { name = "hero" + i }).ToArray();
	}

	public override void Dispose()
	{
		base.Dispose();
		server.Dispose();
	}

	/// <summary>
	/// Posts a score straight to the server without going through Highscore. The hash is MD5 of id
	/// + photo + score + icon + visits 0 + key, in lowercase. For id "1", score 100 and icon 3 that
	/// is the MD5 of "1" + photo + "100" + "3" + "0" + "key".
	/// </summary>
	void Post(string id, string name, int score, int icon)
	{
		var form = new WWWForm();
		string photo = "http://vk.example/" + id + ".jpg";
		foreach (var (field, value) in new[] { ("vk_id", id), ("vk_name", name), ("vk_photo", photo), ("monet", "" + icon), ("visits", "0"), ("score", "" + score) })
			form.AddField(field, value);
		form.AddField("hash", hs.Md5Sum(id + photo + score + icon + 0 + "key").ToLower());
		Assert.Equal("done", new WWW(server.Url("postscore.php"), form).text);
	}

	/// <summary>
	/// Textures are reported by their image name and every other kind by its text.
	/// </summary>
	static string[] Drawn(string kind) => Host.screen.Where(d => d.kind == kind).Select(d => kind == "Texture" ? d.image.name : d.text).ToArray();

	static void Press(string button)
	{
		// When several buttons share a text, the last one drawn is pressed.
		Rect r = Host.screen.Last(d => d.kind == "Button" && d.text == button).rect;
		Tap(r.x + r.width / 2, r.y + r.height / 2);
	}

	// A click: the button goes down and up in one frame.
	static void Tap(float x, float y)
	{
		Host.GuiEvent(EventType.MouseDown, x, y);
		Host.GuiEvent(EventType.MouseUp, x, y);
		Host.Frame();
	}

	/// <summary>
	/// The leaderboard button's label in the current language.
	/// </summary>
	string Leaders => Global.str_lider[Global.Select_Language];

	[Fact]
	public void The_leaderboard_pages_five_players_and_opens_a_photo_s_vk_page()
	{
		// Posts seven players with scores 100 to 700. Player 7's name contains an apostrophe, to
		// test escaping.
		for (int i = 1; i <= 7; i++)
			Post("" + i, i == 7 ? "o'neil" : "p" + i, i * 100, i == 6 ? 4 : i == 7 ? 2 : 3);
		Host.Frame();
		Press(Leaders);
		Host.Frame();
		Assert.Equal(Global.str_windows, Drawn("Window").Single());
		Assert.Equal(new[] { "1", "o'neil", "700", "2", "p6", "600" }, Drawn("Label").Take(6));
		Assert.Equal(new[] { "hero2", "loading", "hero4", "loading", "hero0", "loading" }, Drawn("Texture").Take(6));
		// On the next frame player 7's photo has loaded, and its URL replaces "loading".
		Host.Frame();
		Assert.Equal(new[] { "hero2", "http://vk.example/7.jpg" }, Drawn("Texture").Take(2));
		// Fifteen labels are five rows, each with a rank, a name and a score.
		Assert.Equal(15, Drawn("Label").Length);

		Press(Global.str_next);
		// The second page holds the two remaining players, ranked 6 and 7.
		Assert.Equal(new[] { "6", "p2", "200", "7", "p1", "100" }, Drawn("Label"));
		Press(Global.str_back);
		// Taps where the first row's photo is drawn. The page opens through an eval, with the
		// apostrophe escaped inside the JavaScript string.
		Tap(210 + 35 + 24, 40 + 30 + 24);
		Assert.Equal("window.open('https://vk.com/id7','o\\'neil')", Host.evals.Single());
		Press("X");
		Assert.Empty(Drawn("Window"));
		// The second press of the same button closes the window again.
		Press(Leaders);
		Press(Leaders);
		Assert.Empty(Drawn("Window"));
		Press(Leaders);
		// An open window is gone after 101 seconds.
		Seconds(101);
		Assert.Empty(Drawn("Window"));
	}

	[Fact]
	public void The_window_title_says_when_the_server_answers_nothing()
	{
		// Stopping the server before the first request makes the fetch return nothing.
		server.Dispose();
		Host.Frames(2);
		Press(Leaders);
		Assert.Equal("There was an error getting the high score", Drawn("Window").Single());
	}

	[Fact]
	public void A_flagged_score_is_posted_once_and_the_list_reloads_with_it()
	{
		Global.vk_id = "42"; Global.vk_name = "me"; Global.vk_photo = "http://vk.example/42.jpg";
		Global.num_score = 999;
		// star_send asks for one post. The flag is cleared once the post is made.
		Global.star_send = true;
		Host.Frames(4);
		Assert.False(Global.star_send);
		Press(Leaders);
		Assert.Equal(new[] { "1", "me", "999" }, Drawn("Label").Take(3));

		// With the wrong key the server rejects the post. The window shows an error and the list
		// keeps 999.
		hs.secretKey = "wrong";
		Global.num_score = 5000;
		Global.star_send = true;
		Host.Frames(3);
		Assert.Equal("There was an error posting the high score", Drawn("Window").Single());
		Assert.Equal("999", Drawn("Label")[2]);
	}

	void SignIn(int friends) => SocialManager.Instance.SignIn(new SocialData { ViewerId = "42", FormatName = "Me", Photo = "http://vk.example/42.jpg" },
		Enumerable.Range(0, friends).Select(i => new SocialData { ViewerId = "f" + i, FormatName = "friend" + i, Photo = "http://vk.example/f.jpg" }).ToArray());

	[Fact]
	public void Signed_in_to_vk_the_panel_shows_the_player_and_reaches_vk()
	{
		// These two fields alone are enough to show the four-button panel before sign-in.
		SocialManager.Instance.IsLoaded = true;
		SocialManager.Instance.UserId = "42";
		Host.Frame();
		Assert.Equal(new[] { Global.str_priglasit, Global.str_nawall, Leaders, Global.str_shop }, Drawn("Button"));
		SignIn(0);
		Global.num_score = 300;
		Host.Frames(3);
		Assert.Equal(("42", "Me", "http://vk.example/42.jpg"), (Global.vk_id, Global.vk_name, Global.vk_photo));
		Assert.Contains(string.Format(Global.str_name_score[0], "Me", 300), Drawn("Label"));
		Assert.Contains("http://vk.example/42.jpg", Drawn("Texture"));
		Press(Global.str_priglasit);
		Press(Global.str_nawall);
		// The manager's sent log records the invite and the wall post in that order.
		Assert.Equal(new[] { "invite", "wall 42 : " + Global.str_send3 }, SocialManager.Instance.sent);
	}

	/// <summary>
	/// Opens the shop, waits two frames for the gift images, and presses the last buy button, since
	/// Press picks the last match.
	/// </summary>
	void BuyLastGift()
	{
		Host.Frame();
		Press(Global.str_shop);
		Host.Frames(2);
		Press(string.Format(Global.str_bay, 0));
	}

	[Fact]
	public void The_gift_shop_shows_eight_gifts_and_a_buy_opens_the_friends_window()
	{
		SignIn(17);
		Host.Frame();
		Press(Global.str_shop);
		Assert.Equal(string.Format(Global.str_shop_money, 10), Drawn("Window").Single());
		// All eight gifts show the loading texture until their images arrive two frames later.
		Assert.Equal(8, Drawn("Texture").Count(t => t == "loading"));
		Host.Frames(2);
		Assert.Equal(8, Drawn("Texture").Count(t => t.StartsWith("http://pp.vk.me/")));
		Assert.Equal(8, Drawn("Button").Count(b => b == string.Format(Global.str_bay, 0)));
		Press(string.Format(Global.str_bay, 0));
		Assert.Equal((Global.str_shop_frends_priz, 17), (Drawn("Window").Single(), Global.frends_num));
		Press("X");
		Assert.Empty(Drawn("Window"));

		// With the friend list cleared, buying again leaves frends_num at 17.
		SocialManager.Instance.friends.Clear();
		BuyLastGift();
		Assert.Equal(17, Global.frends_num);
	}

	[Fact]
	public void Friends_page_by_fifteen_and_a_click_sends_the_gift_or_opens_their_page()
	{
		SignIn(17);
		BuyLastGift();
		Host.Frames(2);
		Assert.Equal(Enumerable.Range(0, 15).Select(i => "friend" + i), Drawn("Label").Where(n => n != null && n.StartsWith("friend")));
		Press(Global.str_next);
		Assert.Equal(new[] { "friend15", "friend16" }, Drawn("Label").Where(n => n != null && n.StartsWith("friend")));
		Press(Global.str_back);
		Host.Frame();
		// The assertions below show that these taps send the gift to f0 and open f1's page. The
		// self-gift button then posts to the player's own wall.
		Tap(100 + 45 + 24, 40 + 30 + 24);
		Tap(100 + 130 + 55, 40 + 80 + 20);
		Press(Global.str_shop_sebepodarok);
		string gift = " photo-40114160_324960254: " + Global.str_send4;
		Assert.Equal(new[] { "wall f0" + gift, "wall 42" + gift }, SocialManager.Instance.sent);
		Assert.Equal("window.open('https://vk.com/idf1','friend1')", Host.evals.Single());
		Press(Global.str_back);
		Assert.Equal(string.Format(Global.str_shop_money, 10), Drawn("Window").Single());
	}

	/// <summary>
	/// Counts every handler still subscribed on both singletons.
	/// </summary>
	static int Listeners => Singletone<GooglePlayConnection>.instance.listeners.Values.Sum(l => l.Count) + Singletone<GooglePlayManager>.instance.listeners.Values.Sum(l => l.Count);

	[Fact]
	public void On_android_google_play_names_the_player_shows_the_board_and_submits_a_score_once()
	{
		Application.platform = RuntimePlatform.Android;
		Application.loadedLevelName = "1";
		GooglePlayManager play = Singletone<GooglePlayManager>.instance;
		int shown = play.leaderBoardsShown;
		Global.num_score = 250;
		Global.star_send = true;
		Host.Frame();
		// The player is not signed in yet, so the name slot shows the error text. The score is
		// still submitted to the easy board and star_send is cleared.
		Assert.Contains(string.Format(Global.str_name_score[0], "error: signed out", 250), Drawn("Label"));
		Assert.Equal((250L, false), (play.GetLeaderBoard("leaderboard_easy").score, Global.star_send));
		GooglePlayManager.signedInName = "Bob";
		Singletone<GooglePlayConnection>.instance.connect();
		Host.Frame();
		Assert.Contains(string.Format(Global.str_name_score[0], "Bob", 250), Drawn("Label"));
		Press(Leaders);
		Assert.Equal(shown + 1, play.leaderBoardsShown);
		Singletone<GooglePlayConnection>.instance.dispatch("player_disconnected");
		Host.Frame();
		Assert.Contains(string.Format(Global.str_name_score[0], "Player disconnected", 250), Drawn("Label"));
		// Five handlers are subscribed while the component lives, and destroying its object
		// removes all of them.
		Assert.Equal(5, Listeners);
		UnityEngine.Object.Destroy(hs.gameObject);
		Host.Frame();
		Assert.Equal(0, Listeners);
	}

	[Fact]
	public void On_android_an_interstitial_loads_first_and_shows_at_the_next_level_change()
	{
		Application.platform = RuntimePlatform.Android;
		AndroidAdMobController ads = Singletone<AndroidAdMobController>.instance;
		int shown = ads.interstitialsShown;
		// Three frames let an interstitial load without showing it. Each of the two level changes
		// then shows one.
		Host.Frames(3);
		Assert.Equal(shown, ads.interstitialsShown);
		Global.violetta_livel = 1;
		Host.Frames(3);
		Global.violetta_livel = 2;
		Host.Frame();
		Assert.Equal(shown + 2, ads.interstitialsShown);
	}

	[Fact]
	public void On_android_escape_opens_the_quit_dialog_once_a_press_and_yes_quits_after_two_seconds()
	{
		Application.platform = RuntimePlatform.Android;
		Host.Frame();
		Assert.Equal("com.werplay.androidutilities.CallActivity.setObjectName(Highscore)", AndroidJavaObject.calls.Last());
		int Dialogs() => AndroidJavaObject.calls.Count(c => c.Contains("dialogBoxWithTwoButtons"));
		Host.keys.Add(KeyCode.Escape);
		Host.Frames(3);
		// Escape held for three frames opens a single dialog. The negative answer dismisses it,
		// and a fresh press opens a second one.
		hs.SendMessage("pressedNegative", "Tag 002");
		Host.keys.Clear();
		Host.Frame();
		Host.keys.Add(KeyCode.Escape);
		Host.Frame();
		Assert.Equal(2, Dialogs());
		hs.SendMessage("pressedPositive", "Tag 002");
		// The quit comes two seconds after the positive answer: not at 1.9 seconds, but by 2.1
		// seconds.
		Seconds(1.9f);
		Assert.False(Host.quit);
		Seconds(0.2f);
		Assert.True(Host.quit);

		hs.toastLong("a");
		hs.toastShort("b");
		hs.dialogBoxWithOneButton("t", "m", "ok", "", "1");
		hs.dialogBoxWithThreeButtons("t", "m", "y", "n", "?", "", "3");
		// Each call is compared by the text after its last dot, which is the method name and its
		// arguments.
		Assert.Equal(new[] { "toastLong(a)", "toastShort(b)", "dialogBoxWithOneButton(t, m, ok, , 1)", "dialogBoxWithThreeButtons(t, m, y, n, ?, , 3)" },
			AndroidJavaObject.calls.TakeLast(4).Select(c => c.Substring(c.LastIndexOf('.') + 1)));
	}

	[Fact]
	public void Off_android_none_of_it_runs_and_the_web_interface_draws()
	{
		// Off Android no Java calls and no listeners are made, and only two buttons are drawn.
		Host.keys.Add(KeyCode.Escape);
		Host.Frames(2);
		Assert.Empty(AndroidJavaObject.calls);
		Assert.Equal(0, Listeners);
		Assert.Equal(new[] { Leaders, Global.str_shop }, Drawn("Button"));
	}
}
