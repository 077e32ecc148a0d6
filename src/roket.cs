using UnityEngine;

/// <summary>
/// The bazooka's rocket: pushed the way it was fired, it hurts the first zombie it touches.
/// </summary>
public class roket : MonoBehaviour {

  public float roket_speed = 300f;
  public bool direct;
  public GameObject FX;

  private void OnTriggerEnter2D (Collider2D other) {
    if (other.gameObject.tag == "ZOMBI" | other.gameObject.tag == "ZOMBIBLACK") {
      Zombie zombi = other.gameObject.GetComponent <Zombie>();
      zombi.healt -= Global.damage_bazuka;
      Global.zombi_healt = zombi.healt;
      Global.zombi_attak = other.gameObject;// выводим хелс
      if (Global.menu_zombi_attak) {
        Global.menu_zombi_attak.SetActive (true);
      }
      // The rocket goes at its first zombie, so one rocket hurts one zombie once; its effect lasts
      // 2 seconds.
      GameObject newBox = (GameObject)Instantiate (FX, gameObject.transform.position, gameObject.transform.rotation);
      if (newBox) {
        Destroy (newBox, 2f);
      }
      Destroy (gameObject);
    }
  }

  private void FixedUpdate () { //physics step
    // Force every physics step, so the rocket keeps speeding up; direct pushes toward +x.
    if (direct) {
      GetComponent<Rigidbody2D>().AddForce(new Vector2 (roket_speed,  0));
    } else {
      GetComponent<Rigidbody2D>().AddForce(new Vector2 (-roket_speed,  0));
    }
  }
}
