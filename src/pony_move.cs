/*
 * Moves the player and makes the player fire. Update reads either the Android on-screen buttons or
 * the keyboard and mouse, steers a CharacterController2D with damped horizontal speed and gravity,
 * and picks the run, idle or jump animations. Firing goes through brosok_start, which plays an
 * attack animation; the spawning methods use one_vistrel so each animation spends
 * Global.weapon_num_ammo only once. Hits write the target zombie's health and identity into Global
 * for the HUD, and trigger contacts with coins and gifts add coins, ammo or health.
 */
using System;
using Prime31;
using UnityEngine;

public class pony_move : MonoBehaviour
{
 	
	public bool bunny_start;
	public bool grib;
	public float grib_life;
	public int score;
	public GameObject brosok_burger;
	public GameObject fire_roket;
	public GameObject FX_MONET;
	public GameObject FX_PISTOL;
	public GameObject FX_DROBOVIK;
	public GameObject FX_GUN;
	public GameObject FX_Bonus;
	
	public AudioClip[] SOUND;

	
	// movement config
	public float gravity = -15f;
	public float runSpeed = 8f;
	public float groundDamping = 20f; // how fast do we change direction? higher means faster
	/// <summary>
	/// Used instead of groundDamping while airborne, so turning in the air is slower.
	/// </summary>
	public float inAirDamping = 5f;
	/// <summary>
	/// Launch speed is sqrt(2 × jumpHeight × -gravity); with 3 and -15 that is sqrt(90) ≈ 9.49.
	/// </summary>
	public float jumpHeight = 3f;

	
	// runtime
	[HideInInspector]
	private float normalizedHorizontalSpeed;	
	private Puppet2D_GlobalControl _ikHanle;
	private CharacterController2D _controller;	
	private Animator _animator;
	private RaycastHit2D _lastControllerColliderHit;
	public Vector3 _velocity;
	
	/// <summary>
	/// True while the fire input is held, which keeps the idle animation from overriding the
	/// attack.
	/// </summary>
	private bool brosok;	
	/// <summary>
	/// Set by each fire method so a shot happens once per attack. brosok_end or releasing the fire
	/// input clears it.
	/// </summary>
	private bool one_vistrel;	
	public LayerMask playerMask = 0;
	public LayerMask enemeyMask = 0;
	
	void Awake()
	{
		_animator = GetComponent<Animator>();
		_controller = GetComponent<CharacterController2D>();
		
		// listen to some events for illustration purposes
		_controller.onControllerCollidedEvent+= onControllerCollider;
		// flip is the shared facing for movement, shots and projectiles, and true means facing
		// positive x.
		_ikHanle = GetComponent<Puppet2D_GlobalControl>();
	}
	
	
/// <summary>
/// Shows the bonus effect and sends the gift away. Its collider is disabled so it cannot trigger
/// again, its gravity is inverted with drag so it rises, it gets a sideways push, and it is
/// destroyed after two seconds.
/// </summary>
void bonus_up_effect(Collider2D other)
		{
					GameObject OBJ = (GameObject) Instantiate(FX_Bonus,gameObject.transform.position, gameObject.transform.rotation);
					
					if (OBJ) {
					OBJ.transform.Translate(0,4,-400);
					Destroy(OBJ,2);
					}
					
					other.gameObject.GetComponent<BoxCollider2D>().enabled=false;
					other.gameObject.GetComponent<Rigidbody2D>().gravityScale=-20000;
					other.gameObject.GetComponent<Rigidbody2D>().drag=1;
					other.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(9000,0));
					Destroy(other.gameObject,2);
		}

	void OnTriggerEnter2D(Collider2D other)
	{
	
		// Each coin adds one, and disabling its collider at once stops the same coin from counting
		// twice.
		if (other.gameObject.tag=="MONET") {
		Global.num_monet++;
		GameObject OBJ = (GameObject) Instantiate(FX_MONET,gameObject.transform.position , gameObject.transform.rotation);
	
		if (OBJ) {
		OBJ.transform.Translate(0,4,-400);
		Destroy(OBJ,1);
		}
		other.gameObject.GetComponent<BoxCollider2D>().enabled=false;
		other.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(9000,0));
		Destroy(other.gameObject,2);
		AudioSource.PlayClipAtPoint(SOUND[0],transform.position);
		}
		
		
		
		if (other.gameObject.tag=="PODARKI1") {			
		// случайный бонус
	    bonus_up_effect(other);
        // The integer Range excludes 4, so 0–3 are equally likely, and 0 falls to default for 5
        // coins.
        switch (UnityEngine.Random.Range(0, 4))
        {
            default:
                //+5 монет
				Global.num_monet+=5;
				
            break;
            case 1:
                // патроны к оружию
				Global.weapon_num_ammo=100.0f;
				
                break;
            case 2:
                // домик
				Global.healt_dom=100.0f;
                break;
			case 3:
                // Боб
				Global.bob_healt=100.0f;
				
                break;
        }	

		
		AudioSource.PlayClipAtPoint(SOUND[1],transform.position);
		}
		
		if (other.gameObject.tag=="PODARKI2") {			
		//  Ремонт дома и лечение боба
	    bonus_up_effect(other);
		Global.healt_dom=100.0f;
		Global.bob_healt=100.0f;
		AudioSource.PlayClipAtPoint(SOUND[1],transform.position);
		}
		
		if (other.gameObject.tag=="PODARKI3") {			
		//  Патроны на оружие
	    bonus_up_effect(other);
		Global.weapon_num_ammo=100.0f;
		AudioSource.PlayClipAtPoint(SOUND[2],transform.position);
		
		}
		
		
	}
	
	void onControllerCollider( RaycastHit2D hit )
	{
		// bail out on plain old ground hits cause they arent very interesting
		if( hit.normal.y == 1f )
			return;
	}
	
	void brosok_great() {
	
				
		// At 1 ammo or less the weapon falls back to 0, the throw; ammo is not refilled here.
		if (Global.weapon_num_ammo<=1) {Global.bob_weapon=0;}	
		switch (Global.bob_weapon) {
			default:			
			// Animations start the attack; their animation events call the fire_* and brosok_creat
			// methods and brosok_end.
			_animator.Play(Animator.StringToHash( "Brosok" ));			
			break;
			case 1:			
			_animator.Play(Animator.StringToHash( "Shot Pistol" ));			
			break;
			case 3:		
			_animator.Play(Animator.StringToHash( "Shot Gun" ));			
			break;
			case 2:			
			_animator.Play(Animator.StringToHash( "Shot Drobovik" ));			
			break;
			case 4:
			_animator.Play(Animator.StringToHash( "Shot Bazu" ));
			break;
			}
		brosok=true;
	}
	void brosok_not() {
		brosok=false;
		one_vistrel=false;
	}
	/// <summary>
	/// Reads fire input only while no menu item is hovered. On Android, firing is ignored while the
	/// jump, left or right buttons (indices 0–2) are held, and button 4 fires. Elsewhere mouse
	/// button 0 or Space fires, and releasing re-arms the next shot through brosok_not.
	/// </summary>
	void brosok_start() {
		if (Global.block_animate) { return;}
		if (Application.platform ==RuntimePlatform.Android) {
		if (Global.androd_control[0] | Global.androd_control[1] | Global.androd_control[2]) {return;}
		if (Global.androd_control[4]) {
			brosok_great();			
			}
			else {brosok_not();}
		}
		else {
			if ((Input.GetMouseButton(0)) | (Input.GetKey(KeyCode.Space))) { 
			brosok_great();
			}
			else {
			brosok_not();
			}
		}
	}
	
	/// <summary>
	/// Sets the target direction for the velocity lerp in Update, along with the facing. The run
	/// animation plays only on the ground, so a jump animation is not cut off.
	/// </summary>
	void Left_Right_Move(int dir,bool flip) {
		normalizedHorizontalSpeed = dir;
		_ikHanle.flip=flip;
		if( _controller.isGrounded ) {					
			_animator.Play( Animator.StringToHash( "Beg" ) );
			}
	}
	/// <summary>
	/// Firing is polled only here and in Jump, so the player cannot fire while running on the
	/// ground.
	/// </summary>
	void Stioyka() {
		normalizedHorizontalSpeed = 0;
		
		if (_controller.isGrounded && !brosok) {
			_animator.Play(Animator.StringToHash( "Sto1" ));
		}
		brosok_start();
	}
	void Jump() {
		// Overwrites vertical velocity; Update then applies gravity in the same frame before
		// moving.
		_velocity.y = Mathf.Sqrt( 2f * jumpHeight * -gravity );					
		_animator.Play(Animator.StringToHash( "Skok" ));
		brosok_start();		
	}
	
	void Update() {		
		
		bool zemlia_on=false;				
		// Starting from the controller's last velocity lets the lerp below carry damping across
		// frames.
		_velocity = _controller.velocity;
		Debug.DrawRay(gameObject.transform.position ,new Vector2(0, -0.5f),Color.red);
		// A second ground test: a downward ray against playerMask allows a jump even when
		// isGrounded is false.
		RaycastHit2D rh = Physics2D.Raycast(gameObject.transform.position ,new Vector2(0, -0.5f),1.0f,playerMask);
		if (rh) {
			zemlia_on=true;
		}
		
		// Clearing y on the ground keeps gravity from building up while standing.
		if (_controller.isGrounded)
			_velocity.y = 0;
			
		if (Application.platform ==RuntimePlatform.Android) {
		// chek left - right android butons
		
		if (Global.androd_control[2]) {					
		Left_Right_Move(1,true);
		}else
		if (Global.androd_control[1]) {
		Left_Right_Move(-1,false);
		}
		else {
		Stioyka();
		}
		// This reads as (isGrounded OR zemlia_on) AND button because | binds tighter than &&.
		if (_controller.isGrounded | zemlia_on && Global.androd_control[0]) {
		Jump();
		}
		
		}
		else {
			
		if (Input.GetKey(KeyCode.RightArrow) | Input.GetKey(KeyCode.D)) {					
		Left_Right_Move(1,true);
		}else
		if (Input.GetKey(KeyCode.LeftArrow) | Input.GetKey(KeyCode.A)) {
		Left_Right_Move(-1,false);
		}
		else {
		Stioyka();
		}
		// The up arrow must be newly pressed, while W jumps on every grounded frame it is held.
		if (_controller.isGrounded | zemlia_on  && (Input.GetKeyDown(KeyCode.UpArrow) | Input.GetKey(KeyCode.W))) {
		Jump();
		}
		}
		
	    
		var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
		// With groundDamping 20 at 60 fps the factor is 0.33, so about a third of the gap to the
		// target speed closes each frame.
		_velocity.x = Mathf.Lerp(_velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor);
		
		
		// important!!! apply gravity directly to velocity - not deltaVelocity Time.deltaTime
		_velocity.y += gravity * Time.deltaTime;
		
		// move takes a displacement, which is why velocity is scaled by deltaTime here.
		_controller.move( _velocity * Time.deltaTime);
		
	}
	
	
	/// <summary>
	/// Requires the hit object to carry a Zombie component. It spawns the effect 4 units above the
	/// target, lowers the zombie's health, and publishes the health and target to Global so the
	/// menu_game bar can show them.
	/// </summary>
	void fire_effect_and_damage (RaycastHit2D rh,GameObject fx,float damage,int time_destroy) {
	
					GameObject OBJ = (GameObject) Instantiate (fx, new Vector3(rh.transform.position.x,rh.transform.position.y+4,-400), new Quaternion(0,0,0,0));
					if (OBJ) {					
					Destroy(OBJ,2);
					}

					Zombie zombi=rh.collider.gameObject.GetComponent<Zombie>();
					
					zombi.healt-=damage;										
					Global.zombi_healt=zombi.healt;
					Global.zombi_attak=rh.collider.gameObject;
					if (Global.menu_zombi_attak) {Global.menu_zombi_attak.SetActive(true);}
					
	}
	
	void brosok_creat(){
		
		if (one_vistrel) {return;}
			one_vistrel=true;
			
			// The burger's direct field receives the facing, and the burger is destroyed after two
			// seconds.
			GameObject OBJ = (GameObject) Instantiate(brosok_burger, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y,Global.global_z_coorodint), gameObject.transform.rotation);
					if (OBJ) {
					OBJ.transform.Translate(0,4,0);
					burger projectile=OBJ.GetComponent<burger>();
					projectile.direct=_ikHanle.flip;
					Destroy(OBJ,2);
					}
	}
	
	void fire_pistol() {
		if (one_vistrel) {return;}
			one_vistrel=true;
			AudioSource.PlayClipAtPoint(SOUND[4],transform.position);
			Global.weapon_num_ammo-=2;
			// x of ±80 with y of 4 gives a nearly flat ray in the facing direction. Raycast uses
			// only the direction of this vector, and the distance is 80 units.
			float x=-80;
			if (_ikHanle.flip) {x=80;}					
			Debug.DrawRay(transform.position ,new Vector2(x, 4));
			RaycastHit2D rh = Physics2D.Raycast(gameObject.transform.position ,new Vector2(x, 4),80.0f,enemeyMask);			
			if (rh) {
			fire_effect_and_damage(rh,FX_PISTOL,Global.damage_pistol,2);
			}	
	}
	/// <summary>
	/// Damage falls with range. A hit within 20 units deals 4× damage_drobov and within 50 deals
	/// 2×; otherwise flat, upward and downward rays out to 80 each deal one third. For example,
	/// with damage_drobov 9 a close zombie takes 36, and each far ray that hits deals 3.
	/// </summary>
	void fire_drobovik() {		
		if (one_vistrel) {return;}
			one_vistrel=true;		
			AudioSource.PlayClipAtPoint(SOUND[5],transform.position);
			Global.weapon_num_ammo-=5;
			float x=-80;			
			if (_ikHanle.flip) {x=80;}						
			RaycastHit2D rh = Physics2D.Raycast(gameObject.transform.position ,new Vector2(x, 4),20.0f,enemeyMask);			
			if (rh) {			
			fire_effect_and_damage(rh,FX_DROBOVIK,Global.damage_drobov*4.0f,2);
			return;
			}
			
			rh = Physics2D.Raycast(gameObject.transform.position ,new Vector2(x, 4),50.0f,enemeyMask);			
			if (rh) {
			fire_effect_and_damage(rh,FX_DROBOVIK,Global.damage_drobov*2.0f,2);
			return;
			}
			
			rh = Physics2D.Raycast(gameObject.transform.position ,new Vector2(x, 4),80.0f,enemeyMask);			
			if (rh) {
			fire_effect_and_damage(rh,FX_PISTOL,Global.damage_drobov/3.0f,2);
			}

			rh = Physics2D.Raycast(gameObject.transform.position ,new Vector2(x, 17),80.0f,enemeyMask);			
			if (rh) {
			fire_effect_and_damage(rh,FX_PISTOL,Global.damage_drobov/3.0f,2);
			}
			
			
			rh = Physics2D.Raycast(gameObject.transform.position ,new Vector2(x, -15),80.0f,enemeyMask);			
			if (rh) {
			fire_effect_and_damage(rh,FX_PISTOL,Global.damage_drobov/3.0f,2);
			}
	}
	/// <summary>
	/// Costs 3 ammo per shot, against 2 for the pistol, 5 for the shotgun and 10 for the bazooka.
	/// </summary>
	void fire_gun() {
		if (one_vistrel) {return;}
			one_vistrel=true;
			Global.weapon_num_ammo-=3;
			AudioSource.PlayClipAtPoint(SOUND[4],transform.position);
			float x=-80;			
			if (_ikHanle.flip) {x=80;}						
			RaycastHit2D rh = Physics2D.Raycast(gameObject.transform.position ,new Vector2(x, 4),80.0f,enemeyMask);			
			if (rh) {
			fire_effect_and_damage(rh,FX_GUN,Global.damage_gun,2);
			return;
			}			
	}
	
	void fire_bazuka() {
		if (one_vistrel) {return;}
			one_vistrel=true;
			AudioSource.PlayClipAtPoint(SOUND[5],transform.position);
			Global.weapon_num_ammo-=10;
			// The rocket spawns 8 units ahead in the facing direction, and its sprite is mirrored
			// when facing left.
			float x=-8;
			if (_ikHanle.flip) {x=8;}			
			GameObject OBJ = (GameObject) Instantiate(fire_roket, new Vector3(gameObject.transform.position.x+x, 
			gameObject.transform.position.y+3, Global.global_z_coorodint), gameObject.transform.rotation);
			if (!_ikHanle.flip) {
				OBJ.transform.localScale=new Vector3(-OBJ.transform.localScale.x,OBJ.transform.localScale.y,OBJ.transform.localScale.z);
			}
					if (OBJ) {
					OBJ.transform.Translate(0,4,0);
					roket projectile=OBJ.GetComponent<roket>();
					projectile.direct=_ikHanle.flip;
					Destroy(OBJ,2);
					}
						
	}
	/// <summary>
	/// Re-arms firing at the end of an attack animation so its next event can spawn again.
	/// </summary>
	void brosok_end() {one_vistrel=false;}

}
