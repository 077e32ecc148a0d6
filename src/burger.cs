/*
 * Horizontal projectile pushed by a constant force in FixedUpdate. Used as a zombie's thrown head,
 * it damages the player, allies or the house. Otherwise, as the player's shot, it damages zombies
 * and sends that zombie's health to Global for the health display. It is destroyed on any hit it
 * counts.
 */
using UnityEngine;

public class burger : MonoBehaviour {

  public float burger_speed = 300f;
  public bool direct;
  public bool zombi_golova;
  public GameObject FX;
  public AudioClip[] SOUND;//0 gamburger
  
  private void OnTriggerEnter2D (Collider2D other) { 
    if (zombi_golova) {// голова в руке  
      bool attack = false;
      if (other.gameObject.tag == "Player") { // attack hero - !
        // The thrown head deals double the base damage to the player and triple to Garry and
        // Pattrik. Their bars use the same 60 and 80 unit widths as Zombie.zombi_attack.
        Global.bob_healt -= Global.damage_zombie_attack * 2;
        attack = true;    
      }
      if (other.gameObject.tag == "GARRI") {
        Garry garry = other.gameObject.GetComponent <Garry>();
        garry.healt -= Global.damage_zombie_attack * 3;
        Transform healt = other.gameObject.transform.FindChild ("healt");
        healt.localScale = new Vector3 (60 * garry.healt * 0.01f, 5, 1);
        attack = true;
      }
      if (other.gameObject.tag == "PATTRIK") {// добровольцы тормозамы             
        Pattrik pattrik = other.gameObject.GetComponent <Pattrik>();
        pattrik.healt -= Global.damage_zombie_attack * 3;
        Transform healt = other.gameObject.transform.FindChild ("healt");
        healt.localScale = new Vector3 (80 * pattrik.healt * 0.01f, 5, 1);  
        attack = true;      
      }
      if (other.gameObject.tag == "DOMATTACK") {        
        Global.healt_dom -= Global.damage_zombie_attack / 2;
        attack = true;
      }  
      // A trigger against anything not listed leaves the head flying on.
      if (attack) {// создаем эффект если персонаж попал в препятствие
        GameObject newBox = (GameObject)Instantiate (FX, gameObject.transform.position, gameObject.transform.rotation);
        if (newBox) {
          Destroy (newBox, 2f);
        }
        Destroy (gameObject);  
      }     
    }
    else { // gambjger in zombi
      if (other.gameObject.tag == "ZOMBI" | other.gameObject.tag == "ZOMBIBLACK") {
        other.gameObject.GetComponent <Zombie>().healt -= Global.damage_burger;
        // Global keeps the last zombie hit and its health, so the health display shows the most
        // recent target.
        Global.zombi_healt = other.gameObject.GetComponent <Zombie>().healt;
        Global.zombi_attak = other.gameObject;// выводим хелс
        if (Global.menu_zombi_attak) { 
          Global.menu_zombi_attak.SetActive (true);
        }  // конец хелса попадания
        GameObject newBox = (GameObject)Instantiate (FX, gameObject.transform.position, gameObject.transform.rotation);
        if (newBox) {
          Destroy (newBox, 2f);
        }
        Destroy (gameObject); 
        // Destroy is deferred to the end of the frame, so this code still runs. Instantiated
        // copies get "(Clone)" added to their name, so only copies of the prefab named burger play
        // the sound.
        if (gameObject.name == "burger(Clone)") {// звук вкусного
          AudioSource.PlayClipAtPoint (SOUND [0], transform.position);
        }
      }
    }
  }
  
  
  private void FixedUpdate () { //physics step   
    if (direct) {
      // Force is applied every physics step, so the projectile keeps speeding up unless drag or
      // mass limit it.
      GetComponent<Rigidbody2D>().AddForce(new Vector2 (burger_speed,  0));
    } else {
      GetComponent<Rigidbody2D>().AddForce(new Vector2 (-burger_speed,  0));
    }
  }
}
