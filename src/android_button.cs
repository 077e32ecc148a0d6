using UnityEngine;

/// <summary>
/// On-screen button of the Android controls: holds its slot of Global.androd_control
/// (0 jump, 1 left, 2 right, 4 fire) true while it is pressed under the pointer.
/// </summary>
public class android_button : MonoBehaviour
{
	public int id_button;

	void OnMouseOver ()
	{
		Global.androd_control[id_button] = Input.GetMouseButton(0);
	}

	void OnMouseExit ()
	{
		Global.androd_control[id_button] = false;
	}
}
