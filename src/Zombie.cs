/*
 * Drives one enemy, either hanging from a parachute or walking on the ground. While the root
 * object is tagged PARACHUT, it only counts down a random delay before enabling its colliders. It
 * drops the parachute when its trigger touches the ground, a character, a gift or a coin. On the
 * ground, FixedUpdate probes with raycasts for ground, walls, bubbles and targets, then picks an
 * animation and moves through CharacterController2D. NormalizeZombi derives speed and attack-ray
 * settings from the rig's flip flag. zombi_attack and zombi_dead act on the last attack hit and on
 * health, and change shared Global counters.
 */
using Prime31;
using UnityEngine;

public class Zombie : MonoBehaviour
{
  public AudioClip pickupClip;
  public GameObject FX_ZOMBIDEAD;
  public GameObject FX_MONET;
  public GameObject FX_MONET2;
  public GameObject FX_BONUS;
  public GameObject FX_ZOMBIGOLOVA;
  public GameObject FX_EFFECT_BOB;
  public AudioClip[] SOUND;
  public LayerMask bubleMask;
  public float time_box_disable;
  public float gravity = -80f;
  public float runSpeed = 20f;
  public float groundDamping = 20f; // how fast do we change direction? higher means faster
  public float inAirDamping = 5f;
  public float jumpHeight = 35f;
  public LayerMask platformMask = 0;
  public LayerMask playerMaskTerran = 0;
  public LayerMask domAttack = 0; // Проверка контакта с домом .
  public float healt = 100;
  [HideInInspector]
  private Animator _animator;
  private Animator _animator_zombi;
  private CharacterController2D _controller;
  private Vector2 _velocity;
  private Vector2 _velocity2; 
  private Puppet2D_GlobalControl _ikHanle;
  private float normalizedHorizontalSpeed;
  private float centery;
  private float Ray_enemey;
  private float Ray_distance;
  private pony_move _player;
  private RaycastHit2D attack_zombi; // для горизонтальных атак
  private bool attack;
  public bool in_bubble; 
  private void Awake() 
  {
    if (transform.root.tag == "PARACHUT") {
      _animator = transform.root.GetComponent <Animator>();
    }
    _controller = GetComponent<CharacterController2D>();
    _ikHanle = GetComponent<Puppet2D_GlobalControl>();
    _animator_zombi = GetComponent <Animator>();
    // Half the box height, added to the position so the attack ray starts at mid-body rather than
    // at the pivot.
    centery =  gameObject.GetComponent <BoxCollider2D>(). size.y / 2;
  }
  private void Start()
  {
    if (transform.root.tag == "PARACHUT") {
      // The int overload of Random.Range excludes its upper bound, so the delay is 2 to 6 whole
      // seconds.
      time_box_disable = Random.Range(2, 7);
    } 
  }
  /// <summary>
  /// Sets walking direction (+1 when flipped, -1 otherwise) and the matching attack ray. Raycast
  /// normalizes its direction, so only the sign of Ray_enemey matters. ZOMBI reaches 5 units and
  /// every other tag reaches 50.
  /// </summary>
  private void NormalizeZombi() // направление разворота
  {
    if (_ikHanle.flip) { 
      normalizedHorizontalSpeed = 1;
      if (transform.tag == "ZOMBI") { 
        Ray_enemey = 1;
        Ray_distance = 5;
      }
      
      else { 
        Ray_distance = 50;
        Ray_enemey = 40;
      }
    }
    else { 
      if (transform.tag == "ZOMBI") { 
        Ray_enemey = -1;
        Ray_distance = 5;
      } 
      else {
        Ray_distance = 50;
        Ray_enemey = -40;
      }     
      normalizedHorizontalSpeed = -1;
    }
  }
  /***************************
   * создание головы при атаке с бубл гам
   *
   * @return  void
   */
  
  private void brosok_heah_creat() // голова
  {
    float left = 8;
    if (_ikHanle.flip) { 
	  left = -8;
	}
    // When flipped, left is -8, so the head appears 8 units to the +x side, and burger.direct =
    // true then pushes it toward +x, the same way a flipped zombie walks.
    GameObject newBox = (GameObject)Instantiate (FX_ZOMBIGOLOVA, new Vector3 (gameObject.transform.position.x -left, gameObject.transform.position.y + 4.5f, Global.global_z_coorodint), gameObject.transform.rotation);
    if (newBox) {
	  newBox.transform.Translate (0, 4f, 0);
	  newBox.GetComponent<burger>().direct = _ikHanle.flip;
      Destroy (newBox, 2f);
    }
  }  
         
  private void FixedUpdate()
  {
    if (transform.root.tag == "PARACHUT") {
      // The colliders stay disabled until the delay runs out, so a falling zombie can't touch
      // anything early.
      time_box_disable -= Time.deltaTime; 
      if (time_box_disable < 0) {
        gameObject.GetComponent <BoxCollider2D>().enabled = true;
        gameObject.GetComponent <CircleCollider2D>().enabled = true;
      }
    } 
    else { // для зомбиков            
      // Depth depends on tag and facing: ZOMBI uses -110 or -10, other tags -230 or -120.
      if (transform.tag == "ZOMBI") { 
        if (_ikHanle.flip) {
          gameObject.transform.position = new Vector3 (gameObject.transform.position.x, gameObject.transform.position.y, -110);    
        }
        else {
          gameObject.transform.position = new Vector3 (gameObject.transform.position.x, gameObject.transform.position.y, -10);
        }
      } 
      else {
        if (_ikHanle.flip) {
          gameObject.transform.position = new Vector3 (gameObject.transform.position.x, gameObject.transform.position.y, -230);      
        }
        else {
          gameObject.transform.position = new Vector3 (gameObject.transform.position.x, gameObject.transform.position.y, -120);
        }    
      }  
      // A bubble within 1 unit straight below keeps in_bubble as the bubble set it. Without one,
      // the flag clears and the animator resumes.
      RaycastHit2D bublGum = Physics2D.Raycast (transform.position, new Vector2 (0, -1), 1, bubleMask);  
      if (!bublGum) {   
        in_bubble = false;
        _animator_zombi.enabled = true;     
      }   
      if (in_bubble) {   //bubleMask
        // A bubbled zombie is frozen: animation is off and no movement code runs, so only the
        // bubble moves it.
        _animator_zombi.enabled = !in_bubble; 
      } 
      else {
        if (healt < 1) { // умираем
          // Only the death animation plays here; movement and attack checks stop for as long as
          // health is below 1.
          _animator_zombi.Play (Animator.StringToHash ("Bum"));
        }
        else {  // обычная ходьба
          Vector3 pos_ahead = transform.position;
          Vector3 pos_middle = transform.position;
          pos_ahead.x = pos_ahead.x + normalizedHorizontalSpeed;
          pos_middle.y = pos_middle.y + centery;
          Debug.DrawRay (transform.position, new Vector2 (-normalizedHorizontalSpeed, -0.5f), Color.cyan );
          // This probe points diagonally down and backward. When the speed is 0 it points straight
          // down. With no terrain under it, the zombie stops.
          RaycastHit2D zemely = Physics2D.Raycast (transform.position, new Vector2 (-normalizedHorizontalSpeed, -0.5f), 1, playerMaskTerran);
          if (!zemely) {
            normalizedHorizontalSpeed = 0;
          }
          else {
            if (normalizedHorizontalSpeed == 0 && !attack) {
              NormalizeZombi();
            } 
          }
          // The probe starts one step ahead and points toward -x, so a platform there reverses the
          // facing.
          if (Physics2D.Raycast (pos_ahead, new Vector2 (-1, 0), 1, platformMask)) {
            _ikHanle.flip = !_ikHanle.flip;
            NormalizeZombi();
          }      
          _velocity = _controller.velocity; 
          if (_controller.isGrounded) {
            _velocity.y = 0;
            // Each grounded frame with terrain restores the walking speed, so a stop only lasts if
            // the attack branch below sets it again.
            if (zemely) NormalizeZombi();
          }
          // The hit is kept in attack_zombi so zombi_attack can read the target later.
          if ((attack_zombi = (Physics2D.Raycast (pos_middle, new Vector2 (Ray_enemey, 0), Ray_distance, domAttack)))) {  
            if (transform.tag == "ZOMBI") {
              _animator_zombi.Play (Animator.StringToHash ("Kidaet"));
            } 
            else {
              _animator_zombi.Play (Animator.StringToHash ("Kidaet2"));
            }   
            attack = true; 
            // Standing still while attacking keeps the ground check above from restarting the
            // walk, because it needs attack to be false.
            normalizedHorizontalSpeed = 0;
          } 
          else { // или идем или атакуем 
            _animator_zombi.Play (Animator.StringToHash ("Hodit"));
            attack = false;
          } 
          var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; 
          // Eases toward the target speed. Grounded, with a deltaTime of 0.02, the factor is 0.02
          // * 20 = 0.4, so from rest with runSpeed 20 the first step gives 8.
          _velocity.x = Mathf.Lerp(_velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor);
          _velocity.y += gravity * Time.deltaTime;
          _controller.move(_velocity * Time.deltaTime); 
        }
      }
    }
  }
  private void OnTriggerEnter2D(Collider2D other) 
  {
    // Grounded zombies destroy coins they touch and leave a short-lived effect pushed 400 units
    // toward the camera.
    if (other.gameObject.tag == "MONET" && transform.root.tag != "PARACHUT" ) {
      GameObject newBox = (GameObject)Instantiate (FX_MONET2, gameObject.transform.position, gameObject.transform.rotation);
      if (newBox) {
        newBox.transform.Translate (0, 4f, -400f);
        Destroy (newBox, 1f);
      }
      Destroy (other.gameObject);
    }
    if (other.gameObject.tag == "Player") { // attack hero - !
    }
    else {
      // Non-short-circuit | binds tighter than &&, so touching any listed tag drops the parachute,
      // and only while the root is PARACHUT.
      if (other.gameObject.tag == "ground" 
        | other.gameObject.tag == "PATTRIK" 
        | other.gameObject.tag == "GARRI"
        | other.gameObject.tag == "PODARKI1"
        | other.gameObject.tag == "PODARKI2"
        | other.gameObject.tag == "PODARKI3"
        | other.gameObject.tag == "MONET"
        | other.gameObject.tag == "Player" && transform.root.tag == "PARACHUT") {
        _animator.Play (Animator.StringToHash ("delparchut"));
        // After the drop, a kinematic body with rotation locked and gravityScale 300 is added, and
        // the zombie is detached from the parachute.
        gameObject.AddComponent <Rigidbody2D>();
        gameObject.GetComponent <Animator>().enabled = true;
        gameObject.GetComponent <Rigidbody2D>().fixedAngle = true; 
        gameObject.GetComponent <Rigidbody2D>().isKinematic = true; 
        gameObject.GetComponent <Rigidbody2D>().gravityScale = 300; 
        transform.parent = null;       
      }
    }
  }   

  /// <summary>
  /// Works on the most recent hit from FixedUpdate. The player loses the base damage. Pattrik and
  /// Garry lose double, and their health bars are rescaled from 80 or 60 units at 100 health, so
  /// Pattrik at 50 gets width 40. Every other case reduces house health.
  /// </summary>
  private void zombi_attack () 
  {
    GameObject newBox;
    if (attack_zombi && attack && attack_zombi.transform.tag == "Player") {
	  Global.bob_healt -= Global.damage_zombie_attack;
      newBox = (GameObject)Instantiate (FX_EFFECT_BOB, new Vector3 (attack_zombi.transform.position.x, attack_zombi.transform.position.y + 4f, -400f), new Quaternion (0, 0, 0, 0));
      if (newBox) {
        Destroy (newBox, 2f);   
      }
	  AudioSource.PlayClipAtPoint (SOUND [0], transform.position);
    }
    else if (attack_zombi && attack && attack_zombi.transform.tag == "PATTRIK") {
      Pattrik pattrik = attack_zombi.collider.gameObject.GetComponent <Pattrik>();
      pattrik.healt -= Global.damage_zombie_attack * 2;
      Transform bar_hel = attack_zombi.collider.gameObject.transform.FindChild ("healt");
      bar_hel.localScale = new Vector3 (80 * pattrik.healt * 0.01f, 5, 1);
    }  
    else if (attack_zombi && attack && attack_zombi.transform.tag == "GARRI") {
      Garry garry = attack_zombi.collider.gameObject.GetComponent <Garry>();
      garry.healt -= Global.damage_zombie_attack * 2;
      Transform bar_hel = attack_zombi.collider.gameObject.transform.FindChild ("healt");
      bar_hel.localScale = new Vector3 (60 * garry.healt * 0.01f, 5 ,1); 
    } 
    else { // дом бьем
      Global.healt_dom -= Global.damage_zombie_attack / 2;
    } 
  }
  
  private void zombi_dead () // смерть зомбика
  {
    // The guard lets the death run once: health below 1 then has 20001 subtracted, for example 0
    // becomes -20001, so later calls fail the check.
    if (healt > -10000) {
      GameObject newMon = (GameObject)Instantiate (FX_BONUS, new Vector3 (gameObject.transform.position.x, gameObject.transform.position.y + 6f, Global.global_z_coorodint), new Quaternion (0, 0, 0, 0)); 
      Global.num_score += 100;
      GameObject newBox = (GameObject)Instantiate (FX_ZOMBIDEAD, gameObject.transform.position, gameObject.transform.rotation);
      if (newBox) {
        newBox.transform.Translate (0, 4f, -400f);
        Destroy (newBox, 4f);              
        int kolmon = 0;
        if (gameObject.tag == "ZOMBIBLACK") { 
          // ZOMBIBLACK drops 3 to 9 coins and other tags drop 1 to 4, because the upper bound is
          // excluded.
          kolmon = Random.Range (3, 10);
        }
        else {                       
          kolmon = Random.Range (1, 5);
        }
        for (int i = 0; i < kolmon; i ++) { 
          GameObject newMon2 = (GameObject)Instantiate (FX_MONET, new Vector3 (gameObject.transform.position.x, gameObject.transform.position.y, 0), gameObject.transform.rotation);
          if (newMon2) {
            newMon2.transform.Translate (0, 12f, 0);
            // The x force is -9000 plus 3000 times 1 to 5, giving -6000 to 6000 in steps of 3000.
            // The y force is 3000 to 15000.
            newMon2.GetComponent<Rigidbody2D>().AddForce(new Vector2 (-9000 + 3000 * Random.Range(1, 6), 3000 * Random.Range(1, 6)));
          }  
        } 
      }
      Destroy (gameObject, 1f);
      healt -= 20001;
      Global.zombi_kill ++;
      // The wave label resets zombi_kill when the wave changes.
      if (Global.zombi_kill >= Global.zombi_vseh_livel) {
        Global.wave ++;
      }
    }
  } // zombi_dead
}
