using UnityEngine;

/// <summary>
/// Releases the parachute zombies of the wave: one every time_creat seconds while
/// Global.max_zombi_livel, which the wave label sets, is above zero, counting it down.
/// </summary>
public class zombi_creat : MonoBehaviour
{
	public GameObject zombi_parachut;
	public float time_creat = 3.0f;
	private float time_next;

	void Update ()
	{
		time_next -= Time.deltaTime;
		if (Global.max_zombi_livel > 0 && time_next <= 0) {
			Instantiate(zombi_parachut, transform.position, transform.rotation);
			Global.max_zombi_livel--;
			time_next = time_creat;
		}
	}
}
