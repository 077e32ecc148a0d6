/*
 * Animates a card that flips face-up and grows when pressed, then flips back and shrinks to its
 * resting size. Kart_Action holds the state: 0 idle, 1 opening, 2 open, 3 closing, 4 held in
 * front. A press while idle starts state 1 and registers the card with the root KartStol. Update
 * advances the current state each frame, and Rotate_Karta ends a flip by setting state 2 or 0.
 */
using UnityEngine;

public class AnimateCart : MonoBehaviour {

	public int Kart_Action;

	public AudioClip[] EF_SOUND;

	SpriteRenderer _spr_shadow;
	SpriteRenderer _spr_user;
	SpriteRenderer _spr_back;

	Transform shadow;
	Transform user;
	Transform back;

	float rotation_user = 90.0f;
	float rotation_back;

	public float time_rotate = 0.001f;

	Vector3 scale_arhiv;
	Vector3 scale_seed;

	KartStol _ks;
	void Awake ()
	{
		// These three children must exist under these names, or the GetComponent calls below fail.
		shadow = gameObject.transform.FindChild("shadow");
		user = gameObject.transform.FindChild("acter");
		back = gameObject.transform.FindChild("back");

		_spr_shadow = shadow.GetComponent<SpriteRenderer>();
		_spr_user = user.GetComponent<SpriteRenderer>();
		_spr_back = back.GetComponent<SpriteRenderer>();

		_spr_user.enabled = false;
	}


	void OnMouseOver ()
	{
		if (Input.GetMouseButton(0) && Kart_Action==0)
		{

			Kart_Action = 1;

			if (Input.GetMouseButtonDown(0))
			{
				AudioSource.PlayClipAtPoint(EF_SOUND[0],transform.position);
			}
			// scale_arhiv keeps the resting scale that closing shrinks back to, while scale_seed
			// is the working scale that grows.
			scale_seed = scale_arhiv = transform.localScale;


			_ks = transform.root.GetComponent<KartStol>();
			if(_ks)
			{
				// The face and the card go into the next free slot of KartStol's arrays, so the
				// arrays need room for every registered card.
				_ks.trans_mouseover[_ks.num_mouseover]=user;
				_ks.main_trans_mouseover[_ks.num_mouseover]=transform;
				_ks.num_mouseover+=1;
			}


		}
	}
	void Rotate_Karta (Transform t1, Transform t2, SpriteRenderer sp1, SpriteRenderer sp2,int key_action)
	{
		// The flip has two phases: t1 turns until its quaternion y reaches 0.6 (about 74 degrees).
		// Then t2 is shown and turns back to 0, which ends the flip.
		if (t1.rotation.y>=0.6f)
		{
			sp1.enabled=false;
			sp2.enabled=true;
			if (t2.rotation.y<=0f)
			{
				t2.rotation = new Quaternion();
				Kart_Action = key_action;

				if (key_action==2)
					transform.GetComponent<BoxCollider2D>().enabled=false;

				if (key_action==0)
					transform.GetComponent<BoxCollider2D>().enabled=true;

			}
		}

		if (sp1.enabled)
		{
			t1.Rotate (0, time_rotate*Time.deltaTime, 0);
			// The shadow narrows at 40 units per second while the first side turns. It widens
			// again, capped at 17, while the second side turns.
			shadow.transform.localScale-= new Vector3(40*Time.deltaTime, 0, 0);
			if (shadow.transform.localScale.x<0)
				shadow.transform.localScale=new Vector3(0,17,1);
		}

		if (sp2.enabled)
		{
			t2.Rotate (0,-time_rotate*Time.deltaTime,0);
			shadow.transform.localScale+= new Vector3(40*Time.deltaTime, 0, 0);
			if (shadow.transform.localScale.x>17)
				shadow.transform.localScale=new Vector3(17,17,1);
		}

	}
	void Update ()
	{
		// encreace
		switch (Kart_Action)
		{
			case 1:
			{
				
					Rotate_Karta (back, user, _spr_back,_spr_user,2);

					// The card grows by 1 per second on both axes, so a card at 0.5 reaches full
					// size 1 in half a second.
					transform.localScale =new Vector3(scale_seed.x+=1f*Time.deltaTime,scale_seed.y+=1f*Time.deltaTime,1f);
					if (scale_seed.x>=1f|Kart_Action==2)
						transform.localScale = scale_seed = new Vector3(1f,1f,1f);

					transform.position = new Vector3(transform.position.x,transform.position.y,-2f);

			
		

			}break;
		// decreace
			case 3:
			{
					
					Rotate_Karta (user, back, _spr_user,_spr_back,0);

					transform.localScale =new Vector3(scale_seed.x-=1f*Time.deltaTime,scale_seed.y-=1f*Time.deltaTime,1f);
					if (scale_seed.x<=scale_arhiv.x|Kart_Action==0)
						transform.localScale = scale_seed = scale_arhiv;

					if (Kart_Action==0)
						transform.position = new Vector3(transform.position.x,transform.position.y,-1f);

			}break;
			case 4:
			{

				// State 4 makes the collider solid and holds the card at z -3 on every frame.
				Collider2D collider=transform.GetComponent<BoxCollider2D>();
				collider.isTrigger=false;
				transform.position = new Vector3(transform.position.x,transform.position.y,-3f);

				
			}break;
		}




	}
}
