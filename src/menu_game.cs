/*
 * Drives menu buttons and in-game HUD objects, choosing each object's role by its GameObject name:
 * shop buttons, start buttons, the sound toggle, a typing text label, and bars and counters. Shop
 * buttons react in OnMouseOver, which calls Animate_Weapon(id, cost) to highlight and buy. Update
 * keeps the selected weapon's button animating, and OnMouseExit dims the rest. HUD objects poll
 * static Global fields every frame and cache the last shown value, so they rescale or re-animate
 * only on change. A wave change also resets kill counts and rescales damage through
 * deffeculty_game_set.
 */
using UnityEngine;

public class menu_game : MonoBehaviour
{	private float bob_healt_update;
	private float bob_house_update;
	private float bob_zombi_update;
	private float bob_weapon_ammo;
	private int bob_num_score_show;
	private int bob_num_wave;
	public Sprite sound_on;
    public Sprite sound_off;
	/// <summary>
	/// True while the cursor is over this object. OnMouseOver sets it and OnMouseExit clears it,
	/// and Update reads it so a hovered, unselected shop button is not dimmed.
	/// </summary>
	public bool mouse_zona;
	public GameObject face_bob;
	public GameObject CREAT_PATRIK;
	public GameObject CREAT_GARRY;
	
	private GameObject go_player;
	private Puppet2D_GlobalControl _ikHanlePlayer;
	
    public AudioClip[] SOUND;

    /// <summary>
    /// Typing position for the text_krab label, advanced by 15 characters per second in Update.
    /// </summary>
    float fpos;
	        void Awake() {
			// Only the two helper-spawning buttons need the player, and FindGameObjectWithTag
			// expects an object tagged Player to exist at Awake.
			if (gameObject.name=="sh_pattric" || gameObject.name=="sh_garry" ) {
				go_player = GameObject.FindGameObjectWithTag ("Player");
				_ikHanlePlayer = go_player.GetComponent<Puppet2D_GlobalControl>();
			}
			fpos=0.0f;
			}
			
			/// <summary>
			/// Replays the face animation whenever a health bar changes. It does nothing when
			/// face_bob is unassigned.
			/// </summary>
			void Animate_Damage () {
				if (face_bob) {
					Animator animator=face_bob.GetComponent<Animator>();	
					animator.enabled=true;
					animator.Play(Animator.StringToHash("animate_face_bob"));
				}
			}
			
			
			/// <summary>
			/// Runs every frame while the pointer is over a shop button. It plays the weapon
			/// animation, makes the sprite fully opaque and buys on mouse-button release if enough
			/// coins remain. For example, at 12 coins clicking the drobovik (cost 15) only
			/// highlights, while clicking the pistol (cost 5) leaves 7 coins, refills ammo to 100
			/// and selects weapon 1.
			/// </summary>
			void Animate_Weapon(int id_weapon,int cost) {
			
			Animator animator=gameObject.GetComponent<Animator>();	
			if (animator) {
				animator.enabled=true;
				animator.Play(Animator.StringToHash("animate_weapon"));
			}
			
			SpriteRenderer sprite =gameObject.GetComponent<SpriteRenderer>();
			Color new_color=sprite.color;
			new_color.a=1.0f;
			sprite.color=new_color;
			
			if (Input.GetMouseButtonUp(0) && Global.num_monet>=cost) {
				Global.num_monet-=cost;				
				Global.weapon_num_ammo=100.0f;
				
				// IDs 5 and 6 do not change the selected weapon. They spawn a helper 4 units above
				// the player, with the z depth picked by the player's facing, and the clone copies
				// that facing.
				if (id_weapon==5 || id_weapon==6) {
				if (go_player) {
					GameObject OBJ=null;
					if (id_weapon==5) {
					if (_ikHanlePlayer.flip) {
						OBJ = (GameObject) Instantiate(CREAT_PATRIK,new Vector3(go_player.transform.position.x,go_player.transform.position.y+4.0f,-100),Quaternion.identity);					
					}
					else {
						OBJ = (GameObject) Instantiate(CREAT_PATRIK,new Vector3(go_player.transform.position.x,go_player.transform.position.y+4.0f,10),Quaternion.identity);										
					}					
					AudioSource.PlayClipAtPoint(SOUND[0],transform.position);					
					}
					else
					if (id_weapon==6) {
						if (_ikHanlePlayer.flip) {
						OBJ = (GameObject) Instantiate(CREAT_GARRY,new Vector3(go_player.transform.position.x,go_player.transform.position.y+4.0f,190),Quaternion.identity);					
					}
					else {
						OBJ = (GameObject) Instantiate(CREAT_GARRY,new Vector3(go_player.transform.position.x,go_player.transform.position.y+4.0f,130),Quaternion.identity);										
					}
						AudioSource.PlayClipAtPoint(SOUND[0],transform.position);
					}
					if (OBJ) {
						Puppet2D_GlobalControl GC=OBJ.GetComponent<Puppet2D_GlobalControl>();
						GC.flip=_ikHanlePlayer.flip;
					}
				}
				}
				else {
					Global.bob_weapon=id_weapon;					
				}
			}
			// Set on every hover frame so pony_move.brosok_start ignores the click that bought or
			// selected a weapon. OnMouseExit clears it.
			Global.block_animate=true;
		}
		
		/// <summary>
		/// Maps shop-button names to weapon IDs 1–6 and returns for any other object. The selected
		/// weapon's button keeps replaying its animation, and the others are dimmed unless hovered.
		/// </summary>
		void Animate_Weapon() {
			int id_this=0;
			if (gameObject.name=="sh_pistol") {
			id_this=1;
			}
			else
			if (gameObject.name=="sh_drobovik") {
			id_this=2;
			}
			else
			if (gameObject.name=="sh_gun") {
			id_this=3;
			}
			else
			if (gameObject.name=="sh_bazuka") {
			id_this=4;
			}
			else
			if (gameObject.name=="sh_pattric") {
			id_this=5;
			}
			else
			if (gameObject.name=="sh_garry") {
			id_this=6;
			}else {return;}
						
			if (id_this>0 && id_this==Global.bob_weapon) {
				Animator animator=gameObject.GetComponent<Animator>();	
				animator.enabled=true;
				animator.Play(Animator.StringToHash("animate_weapon"));
			}else
			if (!mouse_zona) {
			Animate_Weapon_Stop(id_this);
			}
		}

        void Animate_Weapon_Stop(int id_weapon)
        {
			// The selected weapon's button stays opaque, and only the others drop to 0.8 alpha.
			if (id_weapon==Global.bob_weapon) {return;}
			
			SpriteRenderer sprite =gameObject.GetComponent<SpriteRenderer>();
			
			Color new_color=sprite.color;
			new_color.a=0.8f;
			sprite.color=new_color;
		                                 
		}
        void OnMouseExit()
        {
            // Start buttons never set the hover state, so leaving them has nothing to undo.
            if (gameObject.name == "startgame" || gameObject.name == "start_arrow") { return; }
            mouse_zona = false;
            // Releases the firing block set while hovering, so the player can shoot again.
            Global.block_animate = false;

            if (gameObject.name == "sh_pistol")
            {
                Animate_Weapon_Stop(1);
            }
            else
            if (gameObject.name == "sh_drobovik")
            {
                Animate_Weapon_Stop(2);
            }
            else
            if (gameObject.name == "sh_gun")
            {
                Animate_Weapon_Stop(3);
            }
            else
            if (gameObject.name == "sh_bazuka")
            {
                Animate_Weapon_Stop(4);
            }
            else
            if (gameObject.name == "sh_pattric")
            {
                Animate_Weapon_Stop(5);
            }
            else
            if (gameObject.name == "sh_garry")
            {
                Animate_Weapon_Stop(6);
            }

        }
         void OnMouseOver()
        {
			if (gameObject.name=="bobgamelink") {
				if (Input.GetMouseButtonDown(0) ) {
				Application.ExternalEval ("window.open('http://game-portal.example/','Sponge Bob game (Игры Спанч БОБ)')");  
				}
			}
			
            if (gameObject.name == "startgame")
            {
                 
                // start game
                if (Input.GetMouseButtonDown(0)) {
                    Application.LoadLevel("start_menu2");
                }
                // Returning here keeps start buttons from setting block_animate or mouse_zona.
                return;                
            }
            else
            if (gameObject.name == "start_arrow")
            {
                    
                // start game
				if (Input.GetMouseButtonDown(0)) {
					// These static fields outlive scene loads, so each run state is reset before
					// the first level loads.
					Global.num_monet=10;
					Global.num_score=0;
					Global.wave=1;
			
					Global.healt_dom=100.0f;
					Global.bob_weapon=0;
					Global.bob_healt=100.0f;
					Global.zombi_attak=null;
					Global.weapon_num_ammo=100.0f;
			
					Global.menu_zombi_attak=null;
					Global.zombi_healt=0.0f;

					Application.LoadLevel("1");
				}      
                return;
            }
            else
            {
            
            // Any other menu object under the cursor blocks firing, not only shop buttons.
            Global.block_animate=true;
            mouse_zona=true;
            
			// shop weapon
			if (gameObject.name=="sh_pistol") {
				Animate_Weapon(1,5);
			}
			else
			if (gameObject.name=="sh_drobovik") {
				Animate_Weapon(2,15);
			}
			else
			if (gameObject.name=="sh_gun") {
				Animate_Weapon(3,20);
			}
			else
			if (gameObject.name=="sh_bazuka") {
				Animate_Weapon(4,30);
			}
			else
			if (gameObject.name=="sh_pattric") {
				Animate_Weapon(5,25);
			}
			else
			if (gameObject.name=="sh_garry") {
				Animate_Weapon(6,5);
			}
			// sound control
			if (gameObject.name=="sound_on") {
				if (Input.GetMouseButtonDown(0)) {
				Global.sound_onoff=!Global.sound_onoff;
				AudioListener.volume=Global.sound_onoff ? 1.0f : 0.0f;
				
				SpriteRenderer sprite =gameObject.GetComponent<SpriteRenderer>();					
				if (Global.sound_onoff && sprite) {
					sprite.sprite=sound_on;
				}else {
					sprite.sprite=sound_off;
				}
				}
			}
			
			}
        }
        /// <summary>
        /// Runs on every menu_game object. The name chain below picks at most one HUD role, while
        /// the typing label and the game-over check run outside it.
        /// </summary>
        void Update()
        {
            Animate_Weapon();
			
			if (gameObject.name=="text_krab") {
			
			// At 15 characters per second a 30-character line takes two seconds to appear. fpos
			// keeps growing afterwards, but the length test stops further updates.
			fpos += 15.0f*Time.deltaTime;
			
			if (Global.str_krab[Global.Select_Language].Length>0 &&
			(int)Mathf.Abs(fpos)<=Global.str_krab[Global.Select_Language].Length) {
			
			CCText txt = gameObject.GetComponent<CCText>();
			string text_str=Global.str_krab[Global.Select_Language];				
			if ((int)Mathf.Abs(fpos)<=text_str.Length) {
			txt.Text = text_str.Substring(0,(int)Mathf.Abs(fpos));
			}
			}
			
			}
			
            
			// weapon stats
			if (gameObject.name == "ammo_bob") {
				if (bob_weapon_ammo!=Global.weapon_num_ammo && Global.weapon_num_ammo>0) {
				// Full width is 205.5 at 100 ammo, so 40 ammo gives 205.5 × 0.4 = 82.2. At 0 or
				// less the last width stays.
				transform.localScale = new Vector3(205.5f*(Global.weapon_num_ammo*0.01f), 6.1f,1.0f);
				bob_weapon_ammo=Global.weapon_num_ammo;
				}
			}else
			if (gameObject.name == "wave" && bob_num_wave!=Global.wave) {
				CCText txt = gameObject.GetComponent<CCText>();
				txt.Text=string.Format(Global.str_wave, Global.wave);
				if (bob_num_wave!=Global.wave) {
				Animator animator=gameObject.GetComponent<Animator>();	
				animator.enabled=true;
				animator.Play(Animator.StringToHash("animation_wave"));
				}
				bob_num_wave=Global.wave;	
				Global.zombi_kill=0;
				// Wave 3 gives 2 + 9 = 11 zombies.
				Global.max_zombi_livel=2+(3*Global.wave);//zombi livel волны
				Global.zombi_vseh_livel=Global.max_zombi_livel;
				// The factor falls by 0.05 per wave from 2.0, so wave 1 gives 1.95 and wave 20
				// gives 1.0. From wave 36 on, the factor is held at 0.2.
				deffeculty_game_set((2.0f-(Global.wave*0.05f)));
				if (Application.platform==RuntimePlatform.Android) {
					// On Android star_send is set only on waves 3, 7, 11 and so on; on other
					// platforms it is set on every wave.
					if (Global.wave%4==3) {
						Global.star_send=true;
					}
				}else {Global.star_send=true;}
				
			}else
			if (gameObject.name == "num_score") { //score
				CCText txt = gameObject.GetComponent<CCText>();
				txt.Text=string.Format(Global.str_score, bob_num_score_show);
				// The shown score counts up by one per frame until it reaches Global.num_score. If
				// the score is lower, it snaps down at once.
				if (bob_num_score_show<Global.num_score) {
				bob_num_score_show++;	
				}else {
				bob_num_score_show=Global.num_score;	
				}
			}else
			if (gameObject.name == "num_monet") { //money
				CCText txt = gameObject.GetComponent<CCText>();
				txt.Text=Global.num_monet.ToString();
			}else
			if (gameObject.name == "num_zombi") { //zombie
				CCText txt = gameObject.GetComponent<CCText>();
				// Zombies left in the wave: the wave total minus kills.
				int num_z=Global.zombi_vseh_livel-Global.zombi_kill;
				txt.Text=num_z.ToString();
			}else
			if (bob_zombi_update!=Global.zombi_healt && gameObject.name == "healt_zombi" && 
			Global.menu_zombi_attak && Global.zombi_healt>0) {	//zombie healt
				transform.localScale = new Vector3(89.0f*(Global.zombi_healt*0.01f), 6.1f,1.0f);	
				bob_zombi_update=Global.zombi_healt;
				Animate_Damage();
			}else
			if (bob_healt_update!=Global.bob_healt && gameObject.name == "healt_bob" && Global.bob_healt>0) {
				transform.localScale = new Vector3(205.5f*(Global.bob_healt*0.01f), 6.1f,1.0f);
				bob_healt_update=Global.bob_healt;
				Animate_Damage();
			}else
			if (bob_house_update!=Global.healt_dom && gameObject.name == "bob_house_life" && Global.healt_dom>0) {
					transform.localScale = new Vector3(205.5f*(Global.healt_dom*0.01f), 6.1f,1.0f);
					bob_house_update=Global.healt_dom;
					Animate_Damage();			
			}else
			if (gameObject.name == "life_zombi") {
				 // With no target, the bar hides itself and registers in Global.menu_zombi_attak,
				 // so pony_move can show it again on the next hit.
				 if (!Global.zombi_attak) {gameObject.SetActive(false);Global.menu_zombi_attak=gameObject;}else
				 {gameObject.SetActive(true);}
								
			}
			 
			// game over
			if (gameObject.name == "healt_bob" && Global.healt_dom<1 | Global.bob_healt<1) {
				Application.LoadLevel("game_over");
				Global.star_send=true;
				if (!System.String.IsNullOrEmpty(Global.vk_id)) {	
				string res=string.Format(Global.str_send1, Global.num_score);
				 
                SocialManager.PostToWall(res);
				}	
				
			}
			
			}
			/// <summary>
			/// Scales each weapon's base damage by the factor and zombie attack damage by 2 minus
			/// the factor. At 1.95, guns deal 1.95× and zombies 0.05×; at 0.2, guns deal 0.2× and
			/// zombies 1.8×.
			/// </summary>
			private void deffeculty_game_set(float deffeculty=1.0f)
			{
			if (deffeculty<0.2f) {deffeculty=0.2f;}
			
			Global.damage_burger=Global.rdamage_burger*deffeculty;			
			Global.damage_pistol=Global.rdamage_pistol*deffeculty;			
			Global.damage_drobov=Global.rdamage_drobov*deffeculty;			
			Global.damage_gun=Global.rdamage_gun*deffeculty;			
			Global.damage_bazuka=Global.rdamage_bazuka*deffeculty;			
			Global.damage_zombie_attack=Global.rdamage_zombie_attack*(1.0f-(deffeculty-1.0f));
			
			}
			
			/// <summary>
			/// Called by an event of the wave label's animation.
			/// </summary>
			private void delete_wave () {
				// Disabling the animator lets the next wave change in Update restart it with
				// enabled = true.
				Animator animator=gameObject.GetComponent<Animator>();
				animator.enabled=false;
				CCText txt = gameObject.GetComponent<CCText>();
				txt.Text=string.Format(Global.str_wave_game, Global.wave);
			}

}
