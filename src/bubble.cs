/*
 * Moves a bubble vertically by gravity * deltaTime each frame. A diagonal raycast from 5 units to
 * its left picks up a zombie, which moves by the same step and is flagged in_bubble so
 * Zombie.FixedUpdate freezes it.
 */
using UnityEngine;

public class bubble : MonoBehaviour {
  public float posX = 0; // направление по x
  public bool flagX = false; // activate posX
  public float gravity = -15f;
  public float endX = 2;
  private float endY = 145; 
  private Zombie _controller;
  public LayerMask zombiMask = 0;
  void OnTriggerEnter2D (Collider2D col) { }

  void Update () {  
    Vector3 deltaMovement = gameObject.transform.position; 
    // Destroy only takes effect after this frame, so the bubble still moves once more.
    if (deltaMovement.y > endY) { // выше главного всех - уничтожаем
      Destroy (gameObject);
    } 
    deltaMovement.y = gravity * Time.deltaTime; 
    deltaMovement.z = 0;
    deltaMovement.x = 0;
    RaycastHit2D bublZombi = Physics2D.Raycast (new Vector2 (transform.position.x - 5, transform.position.y), new Vector2 (5, -2), 10, zombiMask);  
    if (bublZombi) { // если столкнулись с зомби - поднимаем их 
      bublZombi.collider.gameObject.transform.Translate (deltaMovement);   
      bublZombi.collider.gameObject.GetComponent <Zombie>().in_bubble = true;
    } 
    gameObject.transform.Translate (deltaMovement);
  }
}
