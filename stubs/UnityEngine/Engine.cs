// Stand-in for Unity's engine services the scripts call: Time, Input, Application, Screen,
// Animator, SpriteRenderer, audio, Debug and the Android Java bridge.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static int frameCount;
		public static readonly float fixedDeltaTime = 0.02f;
		internal static bool inFixedStep;
		public static float deltaTime => inFixedStep ? fixedDeltaTime : Host.deltaTime;
	}

	public enum KeyCode { A, D, W, Space, Escape, UpArrow, LeftArrow, RightArrow }

	// Keys and mouse buttons are what the host holds for this frame; Down and Up compare with the last one.
	public static class Input
	{
		static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
		static HashSet<int> buttons = new HashSet<int>(), lastButtons = new HashSet<int>();

		internal static void Advance()
		{
			(lastKeys, keys) = (keys, new HashSet<KeyCode>(Host.keys));
			(lastButtons, buttons) = (buttons, new HashSet<int>(Host.mouseButtons));
		}

		public static Vector3 mousePosition => Host.pointer;
		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !lastKeys.Contains(key);
		public static bool GetKeyUp(KeyCode key) => !keys.Contains(key) && lastKeys.Contains(key);
		public static bool GetMouseButton(int button) => buttons.Contains(button);
		public static bool GetMouseButtonDown(int button) => buttons.Contains(button) && !lastButtons.Contains(button);
		public static bool GetMouseButtonUp(int button) => !buttons.Contains(button) && lastButtons.Contains(button);
	}

	public enum RuntimePlatform { WindowsWebPlayer, Android }
	public enum SystemLanguage { English, Russian, German, French }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.WindowsWebPlayer;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static readonly bool isEditor = false;
		public static string loadedLevelName = "";
		public static void LoadLevel(string name) => Host.levelToLoad = name;
		public static void Quit() => Host.quit = true;
		// Records the script for the web page that hosts the player.
		public static void ExternalEval(string script) => Host.evals.Add(script);
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 800 by 600 here; Unity reports the real screen or window size.
		/// </summary>
		public static int width = 800, height = 600;
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		public float length;
		public AnimationEvent[] events = new AnimationEvent[0];
	}

	public class Animator : Behaviour
	{
		static readonly Dictionary<int, string> stateNames = new Dictionary<int, string>();
		// The scene's clips by state name; a state without a clip just stays current.
		public Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		public string state;
		float clipTime;

		public static int StringToHash(string name)
		{
			int hash = name.Aggregate(17, (h, c) => h * 31 + c);
			stateNames[hash] = name;
			return hash;
		}

		public void Play(int stateNameHash)
		{
			string next = stateNames[stateNameHash];
			if (next == state) return;
			state = next;
			clipTime = 0;
		}

		// Sends each event of the current clip as its time passes; the clip loops.
		internal void Advance(float dt)
		{
			string current = state;
			if (current == null || !clips.TryGetValue(current, out AnimationClip clip) || clip.length <= 0) return;
			float from = clipTime;
			clipTime += dt;
			while (true)
			{
				foreach (AnimationEvent e in clip.events)
					if (e.time >= from && e.time < clipTime && state == current && enabled)
						gameObject.SendMessage(e.functionName);
				if (clipTime < clip.length || state != current) return;
				clipTime -= clip.length;
				from = 0;
			}
		}
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public static class AudioSource
	{
		/// <summary>
		/// Only records the clip, and skips even that while the listener volume is zero; Unity
		/// plays the clip at the position from a temporary audio source.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
			if (AudioListener.volume != 0) Host.played.Add(clip);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Host.log.Add(message?.ToString());
			Console.WriteLine(message);
		}

		/// <summary>
		/// Empty here; Unity draws the ray in the editor's Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default) { }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// The Android Java bridge: every call is recorded for the host to read.
	public class AndroidJavaObject
	{
		public static readonly List<string> calls = new List<string>();
		protected readonly string className;
		public AndroidJavaObject(string className) { this.className = className; }
		/// <summary>
		/// Only records the call as text; Unity calls the Java method through JNI.
		/// </summary>
		public void Call(string methodName, params object[] args) => calls.Add(className + "." + methodName + "(" + string.Join(", ", args) + ")");
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		public T CallStatic<T>(string methodName, params object[] args) where T : AndroidJavaObject
		{
			Call(methodName, args);
			return (T)new AndroidJavaObject(className);
		}
	}
}
