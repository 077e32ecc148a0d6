using System;
using System.Linq;
using UnityEngine;

// The start: does Unity's part for level "1" (see Level.cs) and plays about a minute of it:
// buys the pistol, walks right and fires at the zombies, then walks over the coins and gifts
// they dropped, printing the HUD every second.
class Program
{
	static void Main()
	{
		using var server = new ScoreServer(0, "example-key");
		Console.WriteLine("score server stand-in on " + server.Url(""));
		SocialManager.Instance.SignIn(new SocialData { ViewerId = "1", FormatName = "Example player", Photo = server.Url("photo.jpg") });
		Host.sceneBuilder = level => Level.Build(level, server);
		Application.LoadLevel("1");
		Host.Frame();

		for (int second = 1; second <= 60; second++)
		{
			Host.pointer = second == 1 ? new Vector3(-20, 32, 0) : new Vector3(-1000, -1000, 0);
			Host.mouseButtons.Clear();
			if (second == 1) Host.mouseButtons.Add(0);
			Host.keys.Clear();
			Host.keys.Add(second <= 3 || second == 60 ? KeyCode.D : KeyCode.Space);
			for (int frame = 0; frame < 60; frame++)
			{
				Host.Frame();
				Host.mouseButtons.Clear();
			}
			string Hud(string name) => GameObject.FindGameObjectsWithTag("Untagged").FirstOrDefault(o => o.name == name)?.GetComponent<CCText>().Text;
			Console.WriteLine($"{second,2}s  {Hud("wave")}  {Hud("num_score")}  coins {Hud("num_monet")}  zombies left {Hud("num_zombi")}  " +
				$"hero {Global.bob_healt:0.#}  house {Global.healt_dom:0.#}  ammo {Global.weapon_num_ammo}");
		}

		Rect leaders = Host.screen.First(d => d.text == Global.str_lider[Global.Select_Language]).rect;
		Host.GuiEvent(EventType.MouseUp, leaders.x + 1, leaders.y + 1);
		Host.Frames(4);
		Console.WriteLine("The screen:");
		foreach (GUI.Drawn drawn in Host.screen) Console.WriteLine("  " + drawn);
	}
}
