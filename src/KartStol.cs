using UnityEngine;

/// <summary>
/// The card table on the cards' root. AnimateCart fills the slots in the order the cards are
/// picked; when the first two are face up they are judged: the same picture stays up (4),
/// different ones turn back (3). The two then leave the slots and later ones move up.
/// </summary>
public class KartStol : MonoBehaviour
{
	public Transform[] trans_mouseover;
	public Transform[] main_trans_mouseover;
	public int num_mouseover;

	void Start ()
	{
		// A card takes a slot only from idle and leaves it when judged, so one slot a card is enough.
		int num_kart = GetComponentsInChildren<AnimateCart>().Length;
		trans_mouseover = new Transform[num_kart];
		main_trans_mouseover = new Transform[num_kart];
	}

	void Update ()
	{
		if (num_mouseover < 2)
			return;

		AnimateCart kart1 = main_trans_mouseover[0].GetComponent<AnimateCart>();
		AnimateCart kart2 = main_trans_mouseover[1].GetComponent<AnimateCart>();
		if (kart1.Kart_Action != 2 || kart2.Kart_Action != 2)
			return;

		int action = 3;
		if (trans_mouseover[0].GetComponent<SpriteRenderer>().sprite == trans_mouseover[1].GetComponent<SpriteRenderer>().sprite)
			action = 4;
		kart1.Kart_Action = action;
		kart2.Kart_Action = action;

		num_mouseover -= 2;
		System.Array.Copy(trans_mouseover, 2, trans_mouseover, 0, num_mouseover);
		System.Array.Copy(main_trans_mouseover, 2, main_trans_mouseover, 0, num_mouseover);
	}
}
