/*
 * Tests zombie behaviour on the ground built by the constructor: the spawner and wave count,
 * parachute landing, walking, attacking, dying with loot, and bubbles. Play.Walker detaches each
 * zombie from its parachute prefab and enables its colliders, so it starts on foot. Target builds
 * the thing under attack: the hero, a helper or the house. Health reads that target's health from
 * Global for the hero and the house and from the component for a helper.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ZombieTests : Play
{
	public ZombieTests() => Level.Ground(0, 60);

	static float X(Component c) => c.transform.position.x;

	[Fact]
	public void The_spawner_releases_the_wave_and_the_last_kill_raises_it()
	{
		zombi_creat creat = Level.Obj("creat", 0, 40).AddComponent<zombi_creat>();
		creat.zombi_parachut = Level.ParachuteZombie();
		// Releases one parachuter per second until max_zombi_livel reaches 0. After 0.5 s one is
		// out and 2 remain, and after 4.5 s all three are out.
		creat.time_creat = 1;
		Global.max_zombi_livel = 3;
		Seconds(0.5f);
		Assert.Equal((1, 2), (GameObject.FindGameObjectsWithTag("PARACHUT").Length, Global.max_zombi_livel));
		Seconds(4);
		Assert.Equal((3, 0), (GameObject.FindGameObjectsWithTag("PARACHUT").Length, Global.max_zombi_livel));

		// With zombi_vseh_livel at 2, each death adds a kill, and the wave rises once the kills
		// reach 2.
		Global.zombi_vseh_livel = 2;
		Zombie a = Walker(-10), b = Walker(10);
		a.healt = 0;
		Seconds(1);
		Assert.Equal((1, 1), (Global.zombi_kill, Global.wave));
		b.healt = 0;
		Seconds(1);
		Assert.Equal((2, 2), (Global.zombi_kill, Global.wave));
	}

	[Fact]
	public void A_parachuter_keeps_its_parachute_past_the_hero_and_drops_it_on_the_ground()
	{
		Level.Hero(20);
		GameObject[] roots = { Level.ParachuteZombie(), Level.ParachuteZombie() };
		roots[0] = (GameObject)Object.Instantiate(roots[0], new Vector3(-10, 40, 0), Quaternion.identity);
		// The second parachuter starts right above the hero at x 20.
		roots[1] = (GameObject)Object.Instantiate(roots[1], new Vector3(20, 40, 0), Quaternion.identity);
		Zombie[] zombies = roots.Select(r => r.transform.FindChild("zombi").GetComponent<Zombie>()).ToArray();
		Seconds(1.9f);
		Assert.False(zombies[0].GetComponent<BoxCollider2D>().enabled);
		float[] landed = new float[2];
		// Over twelve seconds each zombie's height is recorded on the frame it leaves its
		// parachute root.
		for (int frame = 0; frame < 60 * 12; frame++)
		{
			Host.Frame();
			for (int i = 0; i < 2; i++)
				if (landed[i] == 0 && zombies[i].transform.parent == null) landed[i] = zombies[i].transform.position.y;
		}
		Assert.InRange(landed[0], -0.2f, 0.1f);
		Assert.InRange(landed[1], -0.2f, 0.1f);
		// A landed zombie's root plays delparchut, and the zombie gets its circle collider and a
		// kinematic body.
		Assert.Equal("delparchut", roots[1].GetComponent<Animator>().state);
		Assert.True(zombies[1].GetComponent<CircleCollider2D>().enabled);
		Assert.True(zombies[1].GetComponent<Rigidbody2D>().isKinematic);
	}

	[Fact]
	public void A_walker_goes_the_way_it_faces_turns_at_a_wall_and_stops_at_the_edge()
	{
		Level.Wall(15);
		var coin = (GameObject)Object.Instantiate(Level.Coin(), new Vector3(8, 2, 0), Quaternion.identity);
		// The coin hangs in the zombie's path at x 8, and the zombie eats it as it passes.
		coin.GetComponent<Rigidbody2D>().gravityScale = 0;
		// The first zombie faces right toward the wall at 15, turns at it, and by the end stands
		// near x -31 at height -0.2.
		Zombie zombie = Walker(0, "ZOMBI", true), black = Walker(-20, "ZOMBIBLACK");
		Seconds(0.5f);
		Assert.InRange(X(zombie), 8, 11);
		Assert.Equal((-110f, -120f), (zombie.transform.position.z, black.transform.position.z));
		Seconds(0.3f);
		Assert.True(coin == null);
		Seconds(0.5f);
		Assert.False(zombie.GetComponent<Puppet2D_GlobalControl>().flip);
		Assert.Equal(-10f, zombie.transform.position.z);

		Seconds(3);
		Assert.InRange(X(zombie), -32, -30);
		Assert.Equal(-0.2f, zombie.transform.position.y, 2);
	}

	static GameObject Target(string tag, float x) => tag == "Player" ? Level.Hero(x).gameObject
		: tag == "PATTRIK" ? Helper<Pattrik>(tag, x).gameObject
		: tag == "GARRI" ? Helper<Garry>(tag, x).gameObject
		: Level.House(x - 3);

	// The target's health, and its bar checked against it for a helper (80 wide for Pattrik, 60 for Garry).
	static float Health(GameObject target)
	{
		// The hero and the house keep their health in Global, and a helper keeps it in its
		// component.
		float healt = target.tag == "Player" ? Global.bob_healt : target.tag == "DOMATTACK" ? Global.healt_dom
			: target.GetComponent<Pattrik>()?.healt ?? target.GetComponent<Garry>().healt;
		if (target.transform.FindChild("healt"))
			Assert.Equal((target.tag == "PATTRIK" ? 80 : 60) * healt * 0.01f, target.transform.FindChild("healt").localScale.x, 3);
		return healt;
	}

	[Theory]
	[InlineData("Player", 90)]
	[InlineData("PATTRIK", 80)]
	[InlineData("GARRI", 80)]
	[InlineData("DOMATTACK", 95)]
	public void A_zombie_stops_at_its_target_and_attacks_it(string tag, float left)
	{
		// The target is at -6 and the zombie at 0. It stops near 0 and hits once: the hero loses
		// 10, either helper 20 and the house 5.
		GameObject target = Target(tag, -6);
		Zombie zombie = Walker(0);
		Seconds(1.2f);
		Assert.Equal("Kidaet", zombie.GetComponent<Animator>().state);
		Assert.InRange(X(zombie), -0.2f, 0);
		Assert.Equal(left, Health(target));
	}

	[Theory]
	[InlineData("Player", 80)]
	[InlineData("GARRI", 70)]
	[InlineData("DOMATTACK", 95)]
	public void Other_zombies_throw_a_head_that_hurts_the_target_once(string tag, float left)
	{
		GameObject target = Target(tag, -30);
		// From 30 units away the thrown head hits once: the hero loses 20, Garry 30 and the house
		// 5.
		Zombie zombie = Walker(0, "ZOMBIBLACK");
		Seconds(1.5f);
		Assert.Equal("Kidaet2", zombie.GetComponent<Animator>().state);
		Assert.Equal(left, Health(target));
	}

	[Theory]
	[InlineData("ZOMBI", 1, 4)]
	[InlineData("ZOMBIBLACK", 3, 9)]
	public void A_dead_zombie_drops_loot_scores_once_and_is_gone_after_a_second(string tag, int fewest, int most)
	{
		Zombie zombie = Walker(0, tag);
		// A death shows Bum and throws 1 to 4 coins for ZOMBI or 3 to 9 for ZOMBIBLACK, all moving
		// upward. It drops one gift, and scores 100 and one kill.
		zombie.healt = 0;
		Seconds(0.35f);
		Assert.Equal("Bum", zombie.GetComponent<Animator>().state);
		GameObject[] coins = GameObject.FindGameObjectsWithTag("MONET");
		Assert.InRange(coins.Length, fewest, most);
		Assert.All(coins, coin => Assert.True(coin.GetComponent<Rigidbody2D>().velocity.y > 0));
		GameObject gift = Assert.Single(GameObject.FindGameObjectsWithTag("PODARKI1"));
		Seconds(1);
		Assert.True(zombie == null);
		Assert.Equal((100, 1), (Global.num_score, Global.zombi_kill));

		// The loot comes to rest on the ground (coins that fell on the dying zombie were eaten by it),
		// and a hero walking over the coins counts them.
		Seconds(2);
		// Drops the coins that were destroyed before the check.
		coins = coins.Where(coin => coin).ToArray();
		Assert.NotEmpty(coins);
		// Resting coins lie at height 0.5 with no velocity, and the gift rests at height 1.
		Assert.All(coins, coin => Assert.Equal((0.5f, new Vector2()), (coin.transform.position.y, coin.GetComponent<Rigidbody2D>().velocity)));
		Assert.Equal(1f, gift.transform.position.y);
		Object.Destroy(gift);
		Level.Hero(-12);
		Host.keys.Add(KeyCode.D);
		Seconds(3);
		// Walking right from -12 for three seconds collects every remaining coin on top of the
		// starting 10.
		Assert.Equal(10 + coins.Length, Global.num_monet);
	}

	[Fact]
	public void A_bubble_lifts_a_zombie_until_it_bursts_above_endY()
	{
		Zombie zombie = Walker(0);
		GameObject go = Level.Obj("bubble", 0, 2, "Untagged", Level.bubbles);
		go.AddComponent<CircleCollider2D>().radius = 2.5f;
		bubble bubble = go.AddComponent<bubble>();
		bubble.gravity = 60;
		// Only the enemy layer is lifted. Within a second the zombie rises to between 55 and 61
		// with its animator off; the bubble then bursts and the zombie falls below 0.
		bubble.zombiMask = 1 << Level.enemy;
		Seconds(1);
		Assert.True(zombie.in_bubble);
		Assert.False(zombie.GetComponent<Animator>().enabled);
		Assert.InRange(zombie.transform.position.y, 55, 61);
		Assert.InRange(X(zombie), -0.5f, 0.5f);
		Seconds(2);
		Assert.True(bubble == null);
		Assert.False(zombie.in_bubble);
		Assert.True(zombie.GetComponent<Animator>().enabled);
		Seconds(3);
		Assert.True(zombie.transform.position.y < 0);
	}
}
