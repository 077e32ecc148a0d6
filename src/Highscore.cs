/*
 * Drives an in-game score and social overlay built with Unity's immediate-mode GUI. On Android,
 * Start registers Google Play connection, player, score and interstitial-ad listeners and binds a
 * native helper for dialogs and toasts. OnGUI then takes only the GameApiAndroid path, which
 * submits scores, shows interstitials when the level changes and asks for confirmation on Escape.
 * On other platforms, OnGUI draws the social panel, posts signed scores to a web endpoint and
 * opens one of three windows chosen by menu_show: a paged leaderboard, a gift shop and a friend
 * picker. Coroutines fill parallel arrays with leaderboard records and downloaded images, and the
 * windows read them on later GUI calls, while Update places the open window every frame.
 */
using UnityEngine;
using System.Collections;

// Attach to any GameObject in the scene.
public class Highscore : MonoBehaviour
{
	/// <summary>
	/// LEADERBOARD_NAME is what GameApiAndroid submits to; LEADERBOARD_ID is used only for the
	/// lookup in OnLeaderBoardsLoaded.
	/// </summary>
	const string LEADERBOARD_NAME = "leaderboard_easy";
	const string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";
	const string MY_BANNERS_AD_UNIT_ID = "YOUR_BANNER_AD_UNIT_ID";
	const string MY_INTERSTISIALS_AD_UNIT_ID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
	
    /// <summary>
    /// Current user's photo, drawn by GameStateGUI once its download finishes; `one` records that
    /// the download was started so it is requested only once.
    /// </summary>
    Texture2D oneloaded;
    bool one=false;
	
	public GUISkin Skin;
	
	
    /// <summary>
    /// Overwritten by Update every frame while menu_show is 1 to 3, then passed through GUI.Window,
    /// which returns the rect to draw with.
    /// </summary>
    private Rect windowRect;
    /// <summary>
    /// Index of the first leaderboard record on the current page; DoMyWindow shows five records
    /// from here and pages in steps of 5.
    /// </summary>
    private int start_score=0;
    public string secretKey = "YOUR_SECRET_KEY"; // Edit this value and make sure it's the same as the one stored on the server
    public string PostScoreUrl = "http://highscores.example/engine/gamephp/postscore.php";
    public string GetHighscoreUrl = "http://highscores.example/engine/gamephp/gethighscore.php";
    private string WindowTitel = string.Empty;
    public float windowWidth = 380; // The width of the GUI window of this example
	private float windowHeight = 340;
    /// <summary>
    /// The six 100-slot arrays are parallel, indexed by leaderboard position. GetScore clears and
    /// refills them together, and the array length is also sent to the server as the record limit.
    /// </summary>
    private Texture2D[] loadeds = new Texture2D[100]; // Texture2D for save foto 
    private string[] names = new string[100];
    private string[] foto_url = new string[100];
    private string[] score_user = new string[100];
    private string[] monet_user = new string[100];
    private string[] vkid_user = new string[100];
    public int maxNameLength = 10;
    /// <summary>
    /// Number of complete records parsed by GetScore; it decides whether DoMyWindow offers the Next
    /// button.
    /// </summary>
    private int num_score=0;
	/// <summary>
	/// Title of the shop window, switched between the coin balance and the shortfall message.
	/// </summary>
	string str_windows;
	public Texture2D Loading;
	
	/// <summary>
	/// Leaderboard rows use hero_icon[2] or hero_icon[4] when their parsed value matches, and
	/// hero_icon[0] for every other value.
	/// </summary>
	public Texture2D[] hero_icon;
	/// <summary>
	/// 0 hides every window, 1 is the leaderboard, 2 the shop and 3 the friend picker; read by both
	/// OnGUI and Update.
	/// </summary>
	public int menu_show=0;
	
	float loading_fps;
	
	/// <summary>
	/// Raised by pressedPositive, pressedNegative and pressedNeutral with the tag that was given to
	/// the native dialog.
	/// </summary>
	public static event System.Action<string> pressedPositiveEvent;
    public static event System.Action<string> pressedNegativeEvent;
    public static event System.Action<string> pressedNeutralEvent;
	
	/// <summary>
	/// Sixteen UV rects that tile the Loading texture as a 4x4 grid, row by row; DrawLoadingIcon
	/// cycles through eight of them.
	/// </summary>
	Rect[] pos_loading_icon = new Rect[] {
		new Rect(0, 0, 0.25f, 0.25f),
		new Rect(0.25f, 0, 0.25f, 0.25f),
		new Rect(0.5f, 0, 0.25f, 0.25f),
		new Rect(0.75f, 0, 0.25f, 0.25f),
		new Rect(0, 0.25f, 0.25f, 0.25f),
		new Rect(0.25f, 0.25f, 0.25f, 0.25f),
		new Rect(0.5f, 0.25f, 0.25f, 0.25f),
		new Rect(0.75f, 0.25f, 0.25f, 0.25f),
		new Rect(0, 0.5f, 0.25f, 0.25f),
		new Rect(0.25f, 0.5f, 0.25f, 0.25f),
		new Rect(0.5f, 0.5f, 0.25f, 0.25f),
		new Rect(0.75f, 0.5f, 0.25f, 0.25f),
		new Rect(0, 0.75f, 0.25f, 0.25f),
		new Rect(0.25f, 0.75f, 0.25f, 0.25f),
		new Rect(0.5f, 0.75f, 0.25f, 0.25f),
		new Rect(0.75f, 0.75f, 0.25f, 0.25f)
	};
	
	/// <summary>
	/// Gift image URLs; DoMyShop downloads slots 0 to 7 into podarok_texture at the same indices.
	/// </summary>
	string[] podarok = new string[] {
			"http://pp.vk.me/c607227/v607227851/3ad0/iAb9anWTMCI.jpg",
			"http://pp.vk.me/c607227/v607227851/3ad7/ltqzHI2mN2s.jpg",
			"http://pp.vk.me/c607227/v607227851/3ade/Iqlx5HFrbkM.jpg",
			"http://pp.vk.me/c607227/v607227851/3ae5/SDvnF2gVi0M.jpg",
			"http://pp.vk.me/c607227/v607227851/3aec/gMI_4TflGIY.jpg",
			"http://pp.vk.me/c607227/v607227851/3af3/Sf9qplxgfHI.jpg",
			"http://pp.vk.me/c607227/v607227851/3afa/Cor69GiyK5E.jpg",
			"http://pp.vk.me/c607227/v607227851/3b01/cxH-aCQdeHk.jpg",
			"http://pp.vk.me/c607227/v607227851/3b08/sEi10RRws8M.jpg",
		};
	
	/// <summary>
	/// Wall attachments that go with the gifts, picked with podarok_select using the same index as
	/// podarok.
	/// </summary>
	string[] podarok_post_wall = new string[] {
			"photo-40114160_324960247",
			"photo-40114160_324960248",
			"photo-40114160_324960249",
			"photo-40114160_324960250",
			"photo-40114160_324960251",
			"photo-40114160_324960252",
			"photo-40114160_324960253",
			"photo-40114160_324960254",
			"photo-40114160_324960255",
		};
	
	
	/// <summary>
	/// Gift prices by shop slot, compared with Global.num_monet when a gift is bought.
	/// </summary>
	int[] podarok_cost = new int[8];
	
	/// <summary>
	/// Gift images by shop slot; a null slot is drawn as a loading icon.
	/// </summary>
	Texture2D[] podarok_texture = new Texture2D[20];
	
	/// <summary>
	/// Avatars of the fifteen friends on the current picker page, indexed by position on the page.
	/// </summary>
	Texture2D[] frends_texture = new Texture2D[15];
	
	/// <summary>
	/// Countdown for an open window. OnGUI subtracts 0.1 × deltaTime per call, so 10.0 lasts about
	/// 100 seconds at one call per frame, and less because Unity calls OnGUI several times per
	/// frame.
	/// </summary>
	public float show_time = 1.0f;
	
	/// <summary>
	/// podarok_init marks that the gift downloads were started; frends_init marks that the current
	/// friend page's avatars were requested.
	/// </summary>
	bool podarok_init=false;
	bool frends_init=false;
	
	/// <summary>
	/// Offset into the Global.frends_* arrays of the first friend on the picker page; it moves in
	/// steps of 15.
	/// </summary>
	int frends_start=0;
	
	/// <summary>
	/// Shop slot of the chosen gift; the friend picker uses it to pick the wall attachment.
	/// </summary>
	int podarok_select=0;
	/// <summary>
	/// Ensures the friend list is requested from SocialManager only once per component.
	/// </summary>
	bool frends_init_global=false;
	
	bool init_google_play=false;
	
	/// <summary>
	/// Shown with the score on Android; updated by OnPlayerInfoLoaded and OnPlayerDisconnected.
	/// </summary>
	private string playerLabel ="Player disconnected";
	
	GoogleMobileAdBanner banner1;
	
	/// <summary>
	/// Last level value GameApiAndroid acted on; starting at -1 makes the first call count as a
	/// level change.
	/// </summary>
	int level_select = -1;
	
	GUIStyle style;
	GUIStyle style2;
	
	/// <summary>
	/// Latch so that holding Escape opens the quit dialog only once. It is cleared when the key is
	/// released or the negative button is pressed.
	/// </summary>
	bool quit_one_send = false;
	
	/// <summary>
	/// Set by the ad-loaded callback and cleared by the ad-opened callback.
	/// </summary>
	bool IsInterstisialsAdReady;
	
	/// <summary>
	/// Builds two white, word-wrapped, top-left label styles, 16 pt bold italic and 12 pt italic;
	/// called from Start on Android only.
	/// </summary>
	private void InitStyles() {
		 style = new GUIStyle();
		 style.normal.textColor = Color.white;
		 style.fontSize = 16;
		 style.fontStyle = FontStyle.BoldAndItalic;
		 style.alignment = TextAnchor.UpperLeft;
		 style.wordWrap = true;
		
		 style2 = new GUIStyle();
		 style2.normal.textColor = Color.white;
		 style2.fontSize = 12;
		 style2.fontStyle = FontStyle.Italic;
		 style2.alignment = TextAnchor.UpperLeft;
		 style2.wordWrap = true;
	}
	
	private SocialManager SM
        { get { return SocialManager.Instance; } }
	
	void Start()
	{
		// Off Android this sets a fixed window rect, starts the leaderboard fetch and returns, so
		// listeners, ads, styles, `instance` and the native helper are left unset.
		if (Application.platform != RuntimePlatform.Android) {
			this.windowRect = new Rect(120, 40, 300, 300);
	        StartCoroutine("GetScore");
			this.menu_show=0;
			return;
		}
		
		// Listeners are added before connect() so that events raised by the connection attempt
		// reach this component.
		Singletone<GooglePlayConnection>.instance.addEventListener ("player_connected", OnPlayerConnected);
		Singletone<GooglePlayConnection>.instance.addEventListener ("player_disconnected", OnPlayerDisconnected);
		
		Singletone<GooglePlayManager>.instance.addEventListener("achievement_updated", OnAchivmentUpdated);
		Singletone<GooglePlayManager>.instance.addEventListener("player_loaded", OnPlayerInfoLoaded);
		Singletone<GooglePlayManager>.instance.addEventListener ("score_submited", OnScoreSubmited);
		
		
		// If the connection already exists, its connected event has passed, so the handler is
		// called directly to load the player.
		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
			OnPlayerConnected();
		}
		
		Singletone<GooglePlayConnection>.instance.start(1);
		Singletone<GooglePlayConnection>.instance.connect();
		
		Singletone<AndroidAdMobController>.instance.Init(MY_BANNERS_AD_UNIT_ID);
		Singletone<AndroidAdMobController>.instance.SetInterstisialsUnitID(MY_INTERSTISIALS_AD_UNIT_ID);
		Singletone<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_loaded", OnInterstisialsLoaded);
		Singletone<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_opened", OnInterstisialsOpen);
		
		InitStyles();
		
		// Set only on Android, because the non-Android path returned earlier.
		instance = this;
		
		// jo is assigned only here, so the dialog and toast methods need this block to have run;
		// in the editor they skip the native call.
		if (this.gameObject != null && this.gameObject.name != null&& !Application.isEditor)
		{
	
			jc = new AndroidJavaClass("com.werplay.androidutilities.CallActivity");
			jo = jc.CallStatic<AndroidJavaObject>("getInstance");
			
			jo.Call("setObjectName", this.gameObject.name);

		}
		
		
	}
	
	void OnInterstisialsLoaded()
	{
		IsInterstisialsAdReady = true;
	}
	void OnInterstisialsOpen()
	{
		IsInterstisialsAdReady = false;
	}
	
	
	
	/// <summary>
	/// Formats name and score with the current language's template and draws the text twice: first
	/// in the new style's default colour, then in white one pixel left and down, which gives a
	/// shadow. A 25-character name is cut to its first 17 characters plus "...", which makes 20.
	/// </summary>
	private void show_name_num_score(int px,int py,string name)
	{
		GUIStyle next = new GUIStyle();
		next.fontStyle = FontStyle.Bold;
		next.fontSize = 30;
		
		if (name.Length > 20)
			name = name.Remove(17) + "...";
		string str_temp = string.Format(Global.str_name_score[Global.Select_Language], name, Global.num_score);
		GUI.Label(new Rect(px, py, Screen.width, 40), str_temp, next);
		next.normal.textColor = Color.white;
		GUI.Label(new Rect(px-1, py+1, Screen.width, 40), str_temp, next);
	}
	
	IEnumerator QuitGame()
	{
		// Started by pressedPositive; the two-second delay comes before the application quits.
		yield return new WaitForSeconds(2);
		Application.Quit();
	}
	
	//google play connet android
	private bool GameApiAndroid()
	{
		// Returning false lets OnGUI draw the non-Android UI. Every Android call returns true,
		// connected or not, so that UI never runs on Android.
		if (Application.platform != RuntimePlatform.Android)
			return false;
		
		if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
			Global.social_game=2;
			if(GUI.Button(new Rect(5,5,80,30), Global.str_lider[Global.Select_Language]))  {
				Singletone<GooglePlayManager>.instance.showLeaderBoardsUI();
			}
			
			if(Application.loadedLevelName == "1")
				show_name_num_score(160,0,playerLabel);
			
			if(Application.loadedLevelName == "scena_violetta")
				show_name_num_score(160,12,playerLabel);
			
			if(Application.loadedLevelName == "winx_scena")
				show_name_num_score(160,12,playerLabel);

			
			// Global.star_send requests a submission; clearing it right after makes each request
			// submit only once.
			if (Global.star_send)
			{
				Singletone<GooglePlayManager>.instance.submitScore(LEADERBOARD_NAME, Global.num_score);
				Global.star_send = false;
			}
		}
		
		
		
		// On each level change this shows an interstitial if one is loaded, and loads a new one
		// only when none is marked ready.
		if (level_select!=Global.violetta_livel)
		{
			if (IsInterstisialsAdReady) {
					Singletone<AndroidAdMobController>.instance.ShowInterstitialAd();
			}
			level_select=Global.violetta_livel;
			if (!IsInterstisialsAdReady)
					Singletone<AndroidAdMobController>.instance.LoadInterstitialAd();
		}
		
		// The dialog's "Tag 002" comes back to pressedPositive or pressedNegative; the latch stops
		// a repeat while the key stays down.
		if(Input.GetKeyDown(KeyCode.Escape) && !quit_one_send)
		{
			dialogBoxWithTwoButtons(Global.str_alert[Global.Select_Language],Global.str_you_sure[Global.Select_Language],Global.str_quit[Global.Select_Language],Global.str_return[Global.Select_Language],"","Tag 002");
			quit_one_send=true;
		}
		
		if (Input.GetKeyUp(KeyCode.Escape)) {
			quit_one_send=false;
		}
		return true;

	}
	
	
	private void OnGUI()
	{
		if(GameApiAndroid())
			return;

		GameStateGUI();
		
		// Posts only after GameStateGUI has copied a profile id into Global.vk_id. Clearing
		// star_send makes it post once, and score_refresh marks the leaderboard as stale.
		if (Global.star_send && !string.IsNullOrEmpty(Global.vk_id))
		{
			Global.star_send = false;
        	Global.score_refresh=true;
			StartCoroutine(PostScore(Global.vk_name, Global.vk_id, Global.vk_photo, Global.num_score,Global.icon_game,Global.visits));
		}
		
		if (GUI.Button(new Rect(5,Screen.height-25,100,20), Global.str_lider[Global.Select_Language])) {
			// The leaderboard is fetched again only when it is opening and marked stale, and then
			// the stale flag is cleared.
			if (this.menu_show==0 && Global.score_refresh) {
				StartCoroutine("GetScore");
				Global.score_refresh=false;
			}
			
			if (this.menu_show==1)
				this.menu_show=0;
			else
			{
				// Opening a window resets its countdown; pressing the button again closes it.
				show_time = 10.0f;
				this.menu_show=1;
				start_score=0;
			}
		}
		
		if (GUI.Button(new Rect(5,Screen.height-50,100,20), Global.str_shop)) {
			if (this.menu_show==2)
				this.menu_show=0;
			else
			{
				show_time = 20.0f;
				this.menu_show=2;
				// The title is built when the shop opens, so a balance that changes later is not
				// shown until it is reopened.
				str_windows = string.Format(Global.str_shop_money,Global.num_monet);
			}
		}
		
		// An expired countdown closes whichever window is open, including the friend picker.
		if	(show_time<0)
			this.menu_show=0;
		
        if (this.menu_show==0)
            return;
		
		show_time -= 0.1f * Time.deltaTime;

		GUI.skin = Skin;
		// The three windows share window id 0 and windowRect, so only one is ever drawn.
		switch (this.menu_show) {
		case 1:
        	windowRect = GUI.Window(0, windowRect, DoMyWindow, WindowTitel); // Call DoMyWindow
			break;
		case 2:
			windowRect = GUI.Window(0, windowRect, DoMyShop, str_windows); // Call DoMyShop
			break;
		case 3:
			windowRect = GUI.Window(0, windowRect, DoMyFrendsPriz, Global.str_shop_frends_priz); // Call DoMyFrendsPriz
			break;
		}

	}
	
	private bool test_mouse_zona(int px, int py, int sx, int sy)
	{
		// Bounds are inclusive, so px 35 and sx 48 cover x from 35 to 83. Inside GUI.Window,
		// Event.current.mousePosition is relative to the window, so callers pass window
		// coordinates.
		Event e = Event.current;
		return e.mousePosition.x >= px && e.mousePosition.y >= py
			&& e.mousePosition.x <= px + sx && e.mousePosition.y <= py + sy;
	}
	
	private static string EscapeJs(string value)
	{
		// Backslashes are doubled before quotes are escaped, so the backslash added to a quote is
		// not doubled again: O'Neil becomes O\'Neil. Null is returned unchanged, and string.Format
		// turns it into empty text.
		if (value == null)
			return null;
		return value.Replace("\\", "\\\\").Replace("'", "\\'");
	}
	
    // An example that displays the high score world wide 
    void DoMyWindow(int windowID)
    {
		// Draws up to five records from start_score in rows 55 px apart, and only records with a
		// name take a row or a rank. The rank starts at start_score + 1, so page two begins at 6.
		GUI.skin = Skin;
		Event e = Event.current;
        
		int hero_rang=1+start_score;
		
		int drov=0;
		
		for (int i = start_score; i < start_score+5; i++)
        {
			if(names[i]!=null && i < foto_url.Length)
			{
	            GUI.Label(new Rect(12, 30+drov*55, 20, windowHeight), hero_rang.ToString());								// Rang
				
				GUI.Label(new Rect(85, 30+drov*55, 110, windowHeight), names[i]); // Name of player
				
				int num_hero_icon;
				// If TryParse fails, it leaves 0, which selects the fallback icon.
				int.TryParse(monet_user[i], out num_hero_icon);
				if (num_hero_icon < hero_icon.Length && (num_hero_icon==4 || num_hero_icon==2))
					GUI.DrawTexture(new Rect(210, 30+drov*55, 48, 48), hero_icon[num_hero_icon]);
				else
					GUI.DrawTexture(new Rect(210, 30+drov*55, 48, 48), hero_icon[0]);

	            GUI.Label(new Rect(270, 30+drov*55, 80, windowHeight), score_user[i]);									// Score of player
	            if (loadeds[i])
				{
					// A hovered avatar is drawn 4 px smaller and offset as press feedback.
					// Releasing the left button opens the player's profile page through the
					// browser page's JavaScript.
					if (test_mouse_zona(35,30+drov*55,48,48))
					{
						if (e.button == 0 && e.type == EventType.MouseUp)
						{
							string text = "window.open('https://vk.com/id{0}','{1}')";			// Text of button
							string str = string.Format(text, EscapeJs(vkid_user[i]), EscapeJs(names[i]));
							Application.ExternalEval(str);
						}
						GUI.DrawTexture(new Rect(32, 32+drov*55, 44, 44), loadeds[i]); // foto User
					}
					else
						GUI.DrawTexture(new Rect(35, 30+drov*55, 48, 48), loadeds[i]); // foto User
				}
				else
					DrawLoadingIcon(40,40+drov*55);
	            
				hero_rang++;
				drov++;
			}
        }
		
		// Next is shown while records remain past this page. With num_score 12, it shows at 0 and
		// 5 but not at 10, because 15 < 12 is false.
		if ((start_score + 5 < num_score) && GUI.Button(new Rect(20,windowHeight-40,70,30),Global.str_next))
			start_score+=5;
		
		if ((start_score > 0) && GUI.Button(new Rect(windowWidth-90,windowHeight-40,70,30),Global.str_back))
			start_score-=5;
		
		if (GUI.Button(new Rect(windowWidth-36,4,23,16),"X"))
			this.menu_show=0;
    }
	
	
	
    private void DoMyShop(int windowID)
    {
		GUI.skin = Skin;
        
		// The first time the shop is drawn, it starts downloads for gift slots 0 to 7 that are
		// still empty. The flag stops this from repeating on every GUI call.
		if (!podarok_init)
		{
			for (int i = 0; i < 8; ++i) {
				if (podarok_texture[i]==null) {
					StartCoroutine(LoadTexturePodarok(podarok[i],i));
				}
			}
			podarok_init=true;
		}
		
		if (GUI.Button(new Rect(560,4,23,16),"X"))
			this.menu_show=0;
		
		
		int counter = 0;

		// Two rows of four 128 px tiles, 135 px apart across and 150 px down; `counter` runs 0 to
		// 7 in step with the grid.
		for (int dro = 0; dro < 2; ++dro) {
			for (int pre = 0; pre < 4; ++pre) {
				if (podarok_texture[counter])
				{
					GUI.DrawTexture(new Rect(30+pre*135, 30+dro*150, 128, 128), podarok_texture[counter]);
					string text2 = string.Format(Global.str_bay,podarok_cost[counter]);
					if (GUI.Button(new Rect(30+pre*135, 30+dro*150+110, 100, 30), text2))
					{
						// With enough coins, the friend picker opens, the friend list is requested
						// once and the gift is remembered. Otherwise the title shows balance minus
						// price, so 30 coins against a price of 50 shows -20.
						if(Global.num_monet>=podarok_cost[counter])
						{
							menu_show=3;
							if (!frends_init_global)
							{
								SocialManager.GetFriendsInfo();
								frends_init_global = true;
							}
							podarok_select=counter;
								
						} else {
							str_windows = string.Format(Global.str_shop_moneyno,Global.num_monet-podarok_cost[counter]);
						}
					}
				}
				else
				{
					DrawLoadingIcon(35+pre*135+64,30+dro*135+64);
				}
				counter ++;
			}
		}
    }
	
	
    private void DoMyFrendsPriz(int windowID)
    {
		// Returning at once skips the rest of the window for this call after it closes.
		if (GUI.Button(new Rect(560,4,23,16),"X"))
		{
			this.menu_show=0;
			return;
		}
		
		Event e = Event.current;
		
		// Destroys the previous page's avatars and starts downloads for friends who have a photo
		// URL. frends_init is set only when a download starts, so while the friend list is still
		// empty the request is tried again on each GUI call.
		if (!frends_init)
		{
			for (int i = 0; i < 15; ++i) {
				if (frends_texture[i])
					Destroy(frends_texture[i]);
				
				if (!string.IsNullOrEmpty(Global.frends_foto[i+frends_start]))
				{
					StartCoroutine(LoadTextureFrends(Global.frends_foto[i+frends_start],i));
					frends_init=true;
				}
			}
		}
		
		int counter = 0;

		for (int dro = 0; dro < 3; ++dro) {
			for (int pre = 0; pre < 5; ++pre) {
				if (frends_texture[counter])
				{
					// Releasing the left button on a friend's avatar posts the chosen gift's
					// attachment to that friend's wall; the avatar shrinks while hovered.
					if (test_mouse_zona(45+pre*115, 30+dro*90, 48, 48))
					{
						if (e.button == 0 && e.type == EventType.MouseUp)
						{
							SocialManager.PostToWallUid(Global.frends_id[counter+frends_start],podarok_post_wall[podarok_select],Global.str_send4);
						}
	
						GUI.DrawTexture(new Rect(48+pre*115, 30+dro*90, 44, 44), frends_texture[counter]);
					}
					else
						GUI.DrawTexture(new Rect(45+pre*115, 30+dro*90, 48, 48), frends_texture[counter]);
				}
				else
				{
					if (!string.IsNullOrEmpty(Global.frends_foto[counter+frends_start]))
						DrawLoadingIcon(60+pre*115,40+dro*90);
				}
				
				
				// Clicking a friend's name opens their profile page, using the same JavaScript
				// pattern as the leaderboard.
				if (test_mouse_zona(15+pre*115, 80+dro*90, 110, 40))
				{
					if (e.button == 0 && e.type == EventType.MouseUp)
					{
						string text = "window.open('https://vk.com/id{0}','{1}')";			// Text of button
						string str = string.Format(text, EscapeJs(Global.frends_id[counter+frends_start]), EscapeJs(Global.frends_name[counter+frends_start]));
						Application.ExternalEval(str);
					}
					GUI.Label(new Rect(15+pre*115, 80+dro*90, 110, windowHeight), Global.frends_name[counter+frends_start]); // Name of player
				} else {
					GUI.Label(new Rect(15+pre*115, 80+dro*90, 110, windowHeight), Global.frends_name[counter+frends_start]); // Name of player
				}
				
				counter ++;
			}
		}
		
		// Moving a page resets frends_init so the next GUI call reloads avatars for the new
		// offset.
		if ((frends_start + 15 < Global.frends_num) && GUI.Button(new Rect(20,windowHeight-40,70,30),Global.str_next))
		{
			frends_start+=15;
			frends_init=false;
		}
		
		if (GUI.Button(new Rect(510,windowHeight-40,70,30),Global.str_back))
		{
			// On the first page, Back returns to the shop instead of paging.
			if (frends_start > 0)
			{
				frends_start-=15;
				frends_init=false;
			}
			else
			{
				menu_show=2;
			}
		}
		
		
		if (GUI.Button(new Rect(200,windowHeight-40,200,30),Global.str_shop_sebepodarok))
		{
			// Posts the chosen gift to the current user's own wall.
			SocialManager.PostToWallUid(Global.vk_id,podarok_post_wall[podarok_select],Global.str_send4);
		}
		
		
    }
	
	private void DrawLoadingIcon(int px,int py,int type=0)
	{
		// type 0 cycles rects 0 to 7, and any type above 1 is mapped to 8 so it cycles rects 8 to
		// 15.
		if (type>1)
			type=8;
		
		// Time accumulates on every call, so with several icons or several GUI passes per frame
		// the animation runs faster. For example, 9.3 accumulated gives frame 9 % 8 = 1.
		loading_fps += Time.deltaTime;
		int fps = Mathf.FloorToInt(loading_fps);
		
		GUI.DrawTextureWithTexCoords (new Rect(px, py, 32, 32), Loading,pos_loading_icon[fps%8+type]);
	}
	
	 IEnumerator LoadTexture(string url, int id_texture) {		 
       WWW www = new WWW(url);
       yield return www;
	   loadeds[id_texture]=www.texture;
	}
	
	 IEnumerator LoadTexturePodarok(string url, int id_texture) {		 
       WWW www = new WWW(url);
       yield return www;
	   podarok_texture[id_texture]=www.texture;
	}
	
	 IEnumerator LoadTextureFrends(string url, int id_texture) {		 
       WWW www = new WWW(url);
       yield return www;
	   frends_texture[id_texture]=www.texture;
	}
	
	 IEnumerator LoadTextureOne(string url) {
		 
       WWW www = new WWW(url);
       yield return www;
	   oneloaded=www.texture;
	}
	
	void Update()
	{
		switch (this.menu_show) {
		case 1:
			// Centres the window horizontally, 40 px from the top. For example, Screen.width 1024
			// and windowWidth 380 give x = 322; the shop and friend picker are 600 wide.
			windowRect = new Rect(Screen.width/2 - windowWidth/2, 40, windowWidth, 350);
			break;
		case 2:
			windowRect = new Rect(Screen.width/2 - 600/2, 40, 600, 350);
			break;
		case 3:
			windowRect = new Rect(Screen.width/2 - 600/2, 40, 600, 350);
			break;
		}
		windowHeight = 350;
		
	}
    // This IEnumerator gets the highscore from the server
    IEnumerator GetScore()
    {
        // Every field and every old avatar is cleared before parsing, so records from the previous
        // fetch never mix with new ones.
        WindowTitel = "Loading";

        WWWForm form = new WWWForm();
        form.AddField("limit", foto_url.Length);

        WWW www = new WWW(GetHighscoreUrl, form);
        yield return www;

		// The response is read as five-line records: photo URL, name, score, icon number and
		// profile id. Each line, blank or not, advances the field counter, but only non-blank
		// lines are stored, and the avatar download starts as soon as the URL line is read.
		string[] ArrayString = www.text.Split('\n');

		num_score = 0;
		
		int num_one=0;

		
		for (int i = 0; i < foto_url.Length; ++i) {
			foto_url[i]=null;
			names[i]=null;
			vkid_user[i]=null;
			score_user[i]=null;
			monet_user[i]=null;
			Destroy(loadeds[i]);
		}

		foreach(string newstr in ArrayString)
		{
			if (num_score >= foto_url.Length)
				break;
			
			if (newstr.Trim() != "")
			{
				switch (num_one) {
				case 0: //pervoe
					foto_url[num_score]=newstr;
					StartCoroutine(LoadTexture(foto_url[num_score],num_score));
					break;
				case 1: //names
					names[num_score]=newstr;
					break;
				case 2: //score_user
					score_user[num_score]=newstr;
					break;
				case 3: //monet_user
					monet_user[num_score]=newstr;
					break;
				case 4: //vkid_user[i]
					vkid_user[num_score]=newstr;
					// Setting -1 here means the increment below starts the next record at field 0;
					// num_score counts only records whose fifth line arrived.
					num_one=-1;
		            num_score ++;
					break;
				}
			}

			num_one ++;
		}
       
		// If there was no high scores to load we tells the user that
        if (www.text == string.Empty)
        {
            print("There was an error getting the high score: " + www.error);
            WindowTitel = "There was an error getting the high score";
        }
		else
			WindowTitel = Global.str_windows;

    }

    // This IEnumerator Posts a new entry to the highscore list
    // If the entry passes all the criterias the post is send to the database and the high score will be reloaded and shown
    IEnumerator PostScore (string _vk_name, string _vk_id, string _vk_photo, int _score, int _monet, int _visits)
    {
        // The hash covers id, photo, score, coins, visits and the key in this order, with integers
        // as decimal text; the name is not included. The server has to build the same string in
        // the same order to match.
        string hash = Md5Sum(_vk_id + _vk_photo + _score + _monet + _visits + secretKey).ToLower();

        WWWForm form = new WWWForm();   //here you create a new form connection
        form.AddField("vk_id", _vk_id);
        form.AddField("vk_name", _vk_name);
        form.AddField("vk_photo", _vk_photo);
        form.AddField("monet", _monet);
        form.AddField("visits", _visits);
        form.AddField("score", _score);
        form.AddField("hash", hash);    //hash is the signiture to protect the game from being hacked

        WWW www = new WWW(PostScoreUrl, form);
        WindowTitel = "Wait";
        yield return www;   // Wait for the signal the post is send

        // Check for errors
        if (www.text == "done")
        {
            // Load the highscore if the score was successfully
            StartCoroutine("GetScore");
        }
        else
        {
            print("There was an error posting the high score: " + www.error); // if it dosent write to the server it will give you an error in your console
            WindowTitel = "There was an error posting the high score";
        }
    }

    public string Md5Sum(string input)
    {
        // Use input string to calculate MD5 hash
        System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
        // ASCII encoding turns every non-ASCII character into '?', so both sides must hash the
        // same bytes. Each byte becomes two uppercase hex digits, giving 32 characters, and
        // PostScore lowercases them.
        byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
        byte[] hash = md5.ComputeHash(inputBytes);

        // Convert the byte array to hexadecimal string
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            sb.Append(hash[i].ToString("X2"));
        }
        return sb.ToString();
    }
	
	
	private void GameStateGUI()
	{
		// Nothing is drawn until SocialManager reports that it is loaded, and Global.social_game
		// is set to 1 only after that.
		if (!SM.IsLoaded)
            return;
		
		Global.social_game=1;
		
		// If the user has no record, an empty SocialData is used, so the Global fields below get
		// its default values.
		SocialData user = SM.SocialData.ContainsKey(SM.UserId) ? SM.SocialData[SM.UserId] : new SocialData();

        if (SM.SocialData.ContainsKey(SM.UserId))
        {
			// The first call only starts the photo download; name, score and photo are drawn once
			// it has arrived.
			if (one==false)
			{
				StartCoroutine(LoadTextureOne(user.Photo));
				one = true;
			} else {
				if (oneloaded)
				{
					if(Application.loadedLevelName == "scena_violetta")
						show_name_num_score(160,12,user.FormatName);
					else
						show_name_num_score(10,Screen.height-135,user.FormatName);
					
					if(Application.loadedLevelName == "scena_violetta")
					{
						GUI.DrawTexture(new Rect(100, 5, 48, 48), oneloaded);
					} else {
						GUI.DrawTexture(new Rect(10, Screen.height-190, 48, 48), oneloaded);
					}
				}
			}
		}

		// Copied on every call; OnGUI reads Global.vk_id right after this method to decide whether
		// to post the score.
		Global.vk_id = user.ViewerId;
		Global.vk_name = user.FormatName;
		Global.vk_photo = user.Photo;
		
		if (GUI.Button(new Rect(5,Screen.height-75,100,20), Global.str_priglasit)) {
			SocialManager.InviteFriends();
		}
		
		if (GUI.Button(new Rect(5,Screen.height-100,100,20), Global.str_nawall)) {
			SocialManager.PostToWall(Global.str_send3);
		}
	}
	
	void OnAchivmentsLoaded(CEvent e) {
		// Removes itself first, so it handles only one result.
		Singletone<GooglePlayManager>.instance.removeEventListener("achievements_loaded", OnAchivmentsLoaded);
		
		GooglePlayResult result = e.data as GooglePlayResult;
	}
	
	void OnAchivmentUpdated(CEvent e) {
		GooglePlayResult result = e.data as GooglePlayResult;
	}
	
	
	
	void OnLeaderBoardsLoaded(CEvent e) {
		// One-shot handler, like OnAchivmentsLoaded.
		Singletone<GooglePlayManager>.instance.removeEventListener("leaderboards_loeaded", OnLeaderBoardsLoaded);
		
		GooglePlayResult result = e.data as GooglePlayResult;
		
		if(result.isSuccess) {
			if(Singletone<GooglePlayManager>.instance.GetLeaderBoard(LEADERBOARD_ID) == null) {
				return;
			} 
		}
	}
	
	
	void OnScoreSubmited(CEvent e) {
		GooglePlayResult result = e.data as GooglePlayResult;
	}

	/// <summary>
	/// The result of the loadPlayer call made in OnPlayerConnected arrives here, and the label
	/// shows either the player's name or the error.
	/// </summary>
	void OnPlayerInfoLoaded(CEvent e) {
		GooglePlayResult result = e.data as GooglePlayResult;
		
		if(result.isSuccess) {
			playerLabel = Singletone<GooglePlayManager>.instance.player.name;
		} else {
			playerLabel = "error: " + result.message;
		}
	}

	void OnPlayerDisconnected() {
		playerLabel = "Player disconnected";
	}

	void OnPlayerConnected() {
		Singletone<GooglePlayManager>.instance.loadPlayer();
	}
	
	
	void OnDestroy() {
		// Removes the listeners Start added, skipping any manager that is already destroyed.
		if(!Singletone<GooglePlayConnection>.IsDestroyed) {
			Singletone<GooglePlayConnection>.instance.removeEventListener ("player_connected", OnPlayerConnected);
			Singletone<GooglePlayConnection>.instance.removeEventListener ("player_disconnected", OnPlayerDisconnected);
		}
		
		if(!Singletone<GooglePlayManager>.IsDestroyed) {
			Singletone<GooglePlayManager>.instance.removeEventListener("achievement_updated", OnAchivmentUpdated);
			Singletone<GooglePlayManager>.instance.removeEventListener("player_loaded", OnPlayerInfoLoaded);
			Singletone<GooglePlayManager>.instance.removeEventListener("score_submited", OnScoreSubmited);
		}

		if(!Singletone<AndroidAdMobController>.IsDestroyed) {
			Singletone<AndroidAdMobController>.instance.removeEventListener("on_interstitial_ad_loaded", OnInterstisialsLoaded);
			Singletone<AndroidAdMobController>.instance.removeEventListener("on_interstitial_ad_opened", OnInterstisialsOpen);
		}
	}
	
	
	#region Android Native Feature Examples
	public void dialogBoxWithThreeButtons(string title, string message, string positiveButtonText,
			string negativeButtonText, string neutralButtonText, string iconName, string Tag) {
			// The dialog and toast methods forward to the native helper bound in Start, and in the
			// editor they do nothing.
			if (!Application.isEditor)
			{
				jo.Call("dialogBoxWithThreeButtons", title, message, positiveButtonText, negativeButtonText,
					neutralButtonText, iconName, Tag);
			}	
	}
	
	public void dialogBoxWithTwoButtons(string title, string message, string positiveButtonText,
			string negativeButtonText, string iconName, string Tag) {
			if (!Application.isEditor)
			{
				jo.Call("dialogBoxWithTwoButtons", title, message, positiveButtonText, negativeButtonText,
					iconName, Tag);
			}	
	}
	
	public void dialogBoxWithOneButton(string title, string message, string positiveButtonText,
			string iconName, string Tag) {
			if (!Application.isEditor)
			{
				jo.Call("dialogBoxWithOneButton", title, message, positiveButtonText, iconName, Tag);
			}	
	}
	
	public void toastLong(string message) {
			if (!Application.isEditor)
			{
				jo.Call("toastLong", message);
			}	
	}

	public void toastShort(string message) {
			if (!Application.isEditor)
			{
				jo.Call("toastShort", message);
			}	
	}
	
	/// <summary>
	/// Notifies subscribers, then starts quitting after two seconds whatever the tag is.
	/// </summary>
	public void pressedPositive(string Tag) {
        if (pressedPositiveEvent != null) {
            pressedPositiveEvent(Tag);
        }
		StartCoroutine("QuitGame");
    }

    public void pressedNegative(string Tag) {
        if (pressedNegativeEvent != null) {
            pressedNegativeEvent(Tag);
        }
		// Re-arms the Escape latch so the quit dialog can open again.
		quit_one_send = false;
    }	

    public void pressedNeutral(string Tag) {
        if (pressedNeutralEvent != null) {
            pressedNeutralEvent(Tag);
        }
    }

	#endregion
	
	/// <summary>
	/// Static, so one native helper binding is shared by every instance; Start assigns both fields.
	/// </summary>
	static AndroidJavaObject jo;
	static AndroidJavaClass jc;
	
	/// <summary>
	/// Assigned in Start on Android only, to the latest instance that ran Start.
	/// </summary>
	public static Highscore instance;

}
