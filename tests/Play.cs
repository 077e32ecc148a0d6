using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene, a new game and a seeded Random; helpers build objects
// the way a scene would hold them (a script added after what its Awake reads).
public abstract class Play : IDisposable
{
	static readonly FieldInfo[] globals = typeof(Global).GetFields();
	static readonly object[] newGame = Array.ConvertAll(globals, f => Copy(f.GetValue(null)));
	static object Copy(object value) => value is Array array ? array.Clone() : value;

	protected Play()
	{
		Host.Reset();
		for (int i = 0; i < globals.Length; i++) globals[i].SetValue(null, Copy(newGame[i]));
		UnityEngine.Random.InitState(1);
		SocialManager.Instance = new SocialManager();
		GooglePlayManager.signedInName = null;
		AndroidJavaObject.calls.Clear();
	}

	public virtual void Dispose() => Host.Reset();

	protected static T Label<T>(string name, float x = 0, float y = 0) where T : MonoBehaviour, new()
	{
		T label = Level.Label<T>(name, x, y);
		label.gameObject.AddComponent<SpriteRenderer>();
		Level.Box(label.gameObject, 2, 2);
		return label;
	}

	protected static string Text(MonoBehaviour mb) => mb.GetComponent<CCText>().Text;

	protected static void Point(Component c) => Host.pointer = c.transform.position + new Vector3(0, 1, 0);

	// Presses the left button for a frame, then releases it for a frame.
	protected static void Click()
	{
		Host.mouseButtons.Add(0);
		Host.Frame();
		Host.mouseButtons.Remove(0);
		Host.Frame();
	}

	// A zombie of the parachute prefab standing on its own at (x, y), its colliders on.
	protected static Zombie Walker(float x, string tag = "ZOMBI", bool flip = false, float y = 0)
	{
		var root = (GameObject)UnityEngine.Object.Instantiate(Level.ParachuteZombie(tag), new Vector3(x, y, 0), Quaternion.identity);
		Zombie zombie = root.transform.FindChild("zombi").GetComponent<Zombie>();
		zombie.transform.parent = null;
		UnityEngine.Object.Destroy(root);
		zombie.GetComponent<BoxCollider2D>().enabled = zombie.GetComponent<CircleCollider2D>().enabled = true;
		zombie.GetComponent<Puppet2D_GlobalControl>().flip = flip;
		return zombie;
	}

	// Pattrik or Garry with its "healt" bar, in the scene or as the shop's prefab.
	protected static T Helper<T>(string tag, float x, bool prefab = false) where T : MonoBehaviour, new()
	{
		GameObject go = prefab ? Host.Prefab(tag) : Level.Obj(tag, x, 0);
		go.tag = tag;
		go.layer = Level.player;
		Level.Box(go, 4, 8);
		Level.Obj("healt", x, 9, parent: go);
		go.AddComponent<Puppet2D_GlobalControl>();
		return go.AddComponent<T>();
	}

	protected static void Seconds(float s) => Host.Frames((int)Math.Round(s * 60));
}
