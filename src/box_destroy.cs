/*
 * Makes a box break when the player jumps into it from below. The trigger only sets a start flag.
 * Update then rolls one of four outcomes and spawns a hit effect and a sound. Outcome 1 moves the
 * box each frame until its movement vector passes a limit. Outcomes 2 to 4 replace the box and
 * spawn a bonus in the same frame.
 */
using UnityEngine;

public class box_destroy : MonoBehaviour
{
  public float gravity = - 15f;
  public float delta = 15f;
  public Vector3 deltaMovement;  
  public GameObject newBox;
  public GameObject soundFX;
  public GameObject newBonus1;
  public GameObject newBonus2;
  public GameObject newBonus3;
  public GameObject FX;
  private bool start;
  private pony_move _controller;
  private int variant;
  private void OnTriggerEnter2D (Collider2D col) 
  { 
    if (col.gameObject.tag == "Player") {
      _controller = col.gameObject.GetComponent <pony_move>();
      // Only contact while the player moves upward counts, so landing on top or touching from the
      // side does nothing.
      if (_controller._velocity.y > 0) {
        start = true;
      }
    }
  }
  void Update()
  {
    if (start) {
      if (variant == 0) {
        // Random.Range(0, 4) yields 0 to 3, mapped to variants 1 to 4. A variant above 0 makes
        // sure the roll and the effects happen once.
        int roll = Random.Range(0, 4);
        if (roll == 0) {
          variant = 1;           
        } 
        if (roll == 1) {
          variant = 2;
        }
        if (roll == 2) {
          variant = 3; 
        }
        if (roll == 3) {
          variant = 4; 
        }
        // The effect spawns 400 units toward the camera, then the box moves back to its own depth.
        gameObject.transform.Translate (0, 0, -400f);

        Instantiate (FX, gameObject.transform.position, gameObject.transform.rotation);
        gameObject.transform.Translate (0, 0, +400f);
        Instantiate (soundFX, gameObject.transform.position, gameObject.transform.rotation);
      }
      if (variant == 1) {            
        // The vertical component changes by gravity every frame and builds on the previous frame's
        // value, so the box moves farther each frame.
        deltaMovement.y += gravity * Time.deltaTime; 
        gameObject.transform.Translate (deltaMovement);
        if (deltaMovement.y > delta) {
          Destroy (gameObject);
        }
      } 
      else if (variant == 2) {   
        Instantiate (newBox, gameObject.transform.position, gameObject.transform.rotation);  
        // The y offset grows by 1 before the translate, so the bonus spawns above the replacement
        // box. Variant 4 skips this and spawns the bonus in place.
        deltaMovement.y ++;
        gameObject.transform.Translate (deltaMovement);
        Instantiate (newBonus1, gameObject.transform.position, gameObject.transform.rotation);
        Destroy (gameObject);     
      } 
      else if (variant == 3) {
        Instantiate (newBox, gameObject.transform.position, gameObject.transform.rotation);  
        deltaMovement.y ++;
        gameObject.transform.Translate (deltaMovement);
        Instantiate (newBonus3, gameObject.transform.position, gameObject.transform.rotation);
        Destroy (gameObject);        
      } 
      else if (variant == 4) {
        Instantiate (newBox, gameObject.transform.position, gameObject.transform.rotation);
        Instantiate (newBonus2, gameObject.transform.position, gameObject.transform.rotation);
        Destroy (gameObject);    
      }                       
    }
  }
}
