/*
 * Drives the card scripts AnimateCart and KartStol through the Play base class. The constructor
 * makes a table object. Card hangs a card under it with shadow, acter and back children, a 4 by 6
 * box and an AnimateCart script. Pick puts the pointer just above a card and clicks. The one test
 * picks two star cards and a moon card. It checks that the two stars end in state 4, while the
 * moon card goes to state 2. After d is picked, the moon card is turned back to state 0 and can be
 * picked again.
 */
using UnityEngine;
using Xunit;

public class CardTests : Play
{
	readonly GameObject table;
	readonly Sprite star = new Sprite(), moon = new Sprite();

	public CardTests() => table = Level.Obj("stol", 0, 0);

	AnimateCart Card(float x, Sprite face)
	{
		GameObject card = Level.Obj("kart", x, 0, parent: table);
		// The position is set again so that z is -1. Picked cards are later expected at z -3 and
		// -2, and a card turned back at -1 again.
		card.transform.position = new Vector3(x, 0, -1);
		card.transform.localScale = new Vector3(0.5f, 0.5f, 1);
		foreach (string part in new[] { "shadow", "acter", "back" })
			Level.Obj(part, x, 0, parent: card).AddComponent<SpriteRenderer>();
		card.transform.FindChild("acter").GetComponent<SpriteRenderer>().sprite = face;
		card.transform.FindChild("acter").rotation = Quaternion.Euler(0, 90, 0);
		Level.Box(card, 4, 6);
		AnimateCart kart = card.AddComponent<AnimateCart>();
		kart.EF_SOUND = new[] { new AudioClip() };
		kart.time_rotate = 360;
		return kart;
	}

	static void Pick(AnimateCart card)
	{
		Host.pointer = card.transform.position + new Vector3(0, 3, 0);
		Click();
	}

	[Fact]
	public void Picked_cards_turn_face_up_and_the_table_keeps_pairs_and_turns_back_the_rest()
	{
		table.AddComponent<KartStol>();
		AnimateCart a = Card(0, star), b = Card(10, star), c = Card(20, moon), d = Card(30, star);
		// The pointer rests on c for one frame without a click, and this must leave its state at
		// 0.
		Host.pointer = c.transform.position + new Vector3(0, 3, 0);
		Host.Frame();
		Assert.Equal(0, c.Kart_Action);
		Pick(a);
		Pick(b);
		Pick(c);
		Assert.Equal(3, Host.played.Count);
		Seconds(1);
		Assert.Equal((4, 4, 2), (a.Kart_Action, b.Kart_Action, c.Kart_Action));
		Assert.Equal((-3f, -2f), (a.transform.position.z, c.transform.position.z));
		Assert.True(a.transform.FindChild("back").rotation.y >= 0.6f);
		Assert.InRange(a.transform.FindChild("acter").rotation.y, -0.06f, 0);
		Assert.True(a.transform.FindChild("acter").GetComponent<SpriteRenderer>().enabled);
		Assert.Equal((1f, false), (c.transform.localScale.x, c.GetComponent<BoxCollider2D>().enabled));

		Pick(d);
		Seconds(0.6f);
		Assert.Equal((3, 3), (c.Kart_Action, d.Kart_Action));
		Seconds(1);
		Assert.Equal((0, 0.5f, -1f, true), (c.Kart_Action, c.transform.localScale.x, c.transform.position.z, c.GetComponent<BoxCollider2D>().enabled));
		Assert.False(c.transform.FindChild("acter").GetComponent<SpriteRenderer>().enabled);
		Pick(c);
		Assert.Equal(1, c.Kart_Action);
	}
}
