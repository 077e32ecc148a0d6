/*
 * Runs one element of the game-over screen, told apart by object name. you_score shows the score
 * and wave reached. yes and no animate while hovered. Releasing the mouse on no sets a quit flag
 * that Update acts on. Releasing it on yes resets the shared Global state and reloads level "1".
 */
using UnityEngine;

public class game_over : MonoBehaviour {

	// Use this for initialization
  void Start ()
  {
  }
  void Awake () 
  {
    if (gameObject.name == "you_score") {
      CCText txt = gameObject.GetComponent<CCText> ();
      // str_over must hold placeholders {0} for score and {1} for wave.
      txt.Text = string.Format (Global.str_over, Global.num_score, Global.wave);
    }
  }
  void OnMouseOver () 
  { 
    if (gameObject.name == "yes" | gameObject.name == "no") {
      gameObject.GetComponent<Animator>().enabled = true;
    }
    if (Input.GetMouseButtonUp (0) && gameObject.name == "no") { 
      Global.game_quit = true;
    }
    if (Input.GetMouseButtonUp (0) && gameObject.name == "yes") {  
      // The values are reset before the reload, because Global is static and keeps the last game's
      // values across scenes.
      Global.num_monet = 10; // возобновляем начальное    
      Global.num_score = 0;
      Global.wave = 1;
      Global.healt_dom = 100;
      Global.bob_weapon = 0;
      Global.bob_healt = 100;
      Global.zombi_attak = null;
      Global.weapon_num_ammo = 100;
      Global.menu_zombi_attak = null;
      Global.zombi_healt = 0;
      Application.LoadLevel("1");
    }
  } 
  void OnMouseExit ()
  {
    if (gameObject.name == "yes" | gameObject.name == "no") {
      gameObject.GetComponent<Animator>().enabled = false;
    }
  }
  void Update ()
  {
    // Each instance checks the flag, so any of the screen's objects can end the app once no is
    // clicked.
    if (Global.game_quit) {
      Application.Quit();
    }
  }
}
