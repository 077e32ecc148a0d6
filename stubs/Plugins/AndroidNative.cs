// Stand-in for the Android Native plug-in: its singletons and events, Google Play sign-in and
// leaderboards, and AdMob interstitials. Nothing leaves this machine: the host gives the signed-in
// player's name, and what would be shown on the device is recorded for the host to read.
using System;
using System.Collections.Generic;
using UnityEngine;

public class CEvent
{
	public object data;
}

public class EventDispatcher
{
	public readonly Dictionary<string, List<Delegate>> listeners = new Dictionary<string, List<Delegate>>();

	public void addEventListener(string eventName, Action handler) => Add(eventName, handler);
	public void addEventListener(string eventName, Action<CEvent> handler) => Add(eventName, handler);
	public void removeEventListener(string eventName, Action handler) => Remove(eventName, handler);
	public void removeEventListener(string eventName, Action<CEvent> handler) => Remove(eventName, handler);

	void Add(string eventName, Delegate handler)
	{
		if (!listeners.ContainsKey(eventName)) listeners[eventName] = new List<Delegate>();
		listeners[eventName].Add(handler);
	}

	void Remove(string eventName, Delegate handler)
	{
		if (listeners.TryGetValue(eventName, out List<Delegate> list)) list.Remove(handler);
	}

	public void dispatch(string eventName, object data = null)
	{
		if (!listeners.TryGetValue(eventName, out List<Delegate> list)) return;
		foreach (Delegate handler in list.ToArray())
		{
			if (handler is Action plain) plain();
			else ((Action<CEvent>)handler)(new CEvent { data = data });
		}
	}
}

public class Singletone<T> where T : new()
{
	static T created;
	public static T instance => created == null ? created = new T() : created;
	public static bool IsDestroyed => created == null;
}

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }

public class GooglePlayResult
{
	public bool isSuccess;
	public string message;
}

public class GooglePlayerTemplate
{
	public string name;
}

public class GPLeaderBoard
{
	public string id;
	public long score;
}

public class GooglePlayConnection : EventDispatcher
{
	public static GPConnectionState state = GPConnectionState.STATE_DISCONNECTED;

	public void start(int clientsToUse) { }

	public void connect()
	{
		// Connects at once with no network and raises player_connected inside this call; the
		// plug-in connects through Google Play services and reports later.
		state = GPConnectionState.STATE_CONNECTED;
		dispatch("player_connected");
	}
}

public class GooglePlayManager : EventDispatcher
{
	// The name the host signs in with; with none, loading the player fails.
	public static string signedInName;
	public readonly Dictionary<string, GPLeaderBoard> leaderBoards = new Dictionary<string, GPLeaderBoard>();
	public int leaderBoardsShown;
	public GooglePlayerTemplate player;

	public void loadPlayer()
	{
		player = signedInName == null ? null : new GooglePlayerTemplate { name = signedInName };
		dispatch("player_loaded", new GooglePlayResult { isSuccess = player != null, message = player == null ? "signed out" : "ok" });
	}

	public void submitScore(string leaderboardName, long score)
	{
		if (!leaderBoards.TryGetValue(leaderboardName, out GPLeaderBoard board))
			board = leaderBoards[leaderboardName] = new GPLeaderBoard { id = leaderboardName, score = score };
		board.score = Math.Max(board.score, score);
		dispatch("score_submited", new GooglePlayResult { isSuccess = true, message = "ok" });
	}

	/// <summary>
	/// Only counted here; the plug-in opens the Google Play leaderboards screen.
	/// </summary>
	public void showLeaderBoardsUI() => leaderBoardsShown++;

	public GPLeaderBoard GetLeaderBoard(string leaderboardId) => leaderBoards.TryGetValue(leaderboardId, out GPLeaderBoard board) ? board : null;
}

public interface GoogleMobileAdBanner { }

public class AndroidAdMobController : EventDispatcher
{
	public int interstitialsShown;

	public void Init(string bannersUnitId) { }
	public void SetInterstisialsUnitID(string interstitialsUnitId) { }
	/// <summary>
	/// Reports a loaded ad at once without fetching one.
	/// </summary>
	public void LoadInterstitialAd() => dispatch("on_interstitial_ad_loaded");

	public void ShowInterstitialAd()
	{
		interstitialsShown++;
		dispatch("on_interstitial_ad_opened");
	}
}
