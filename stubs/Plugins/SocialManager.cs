// Stand-in for the VK social API: the signed-in user and friends the host gives it; what would be
// posted to walls or sent as invitations is recorded for the host to read.
using System.Collections.Generic;

public class SocialData
{
	public string ViewerId, FormatName, Photo;
}

public class SocialManager
{
	public static SocialManager Instance = new SocialManager();
	public bool IsLoaded;
	public string UserId;
	public Dictionary<string, SocialData> SocialData = new Dictionary<string, SocialData>();
	public List<SocialData> friends = new List<SocialData>();
	public readonly List<string> sent = new List<string>();

	public void SignIn(SocialData user, params SocialData[] friendList)
	{
		UserId = user.ViewerId;
		SocialData[UserId] = user;
		friends.AddRange(friendList);
		IsLoaded = true;
	}

	// Fills Global's friend lists with room for a last, partly filled page of 15.
	public static void GetFriendsInfo()
	{
		List<SocialData> friends = Instance.friends;
		Global.frends_num = friends.Count;
		Global.frends_id = new string[friends.Count + 15];
		Global.frends_name = new string[friends.Count + 15];
		Global.frends_foto = new string[friends.Count + 15];
		for (int i = 0; i < friends.Count; i++)
		{
			Global.frends_id[i] = friends[i].ViewerId;
			Global.frends_name[i] = friends[i].FormatName;
			Global.frends_foto[i] = friends[i].Photo;
		}
	}

	public static void PostToWall(string message) => PostToWallUid(Instance.UserId, null, message);
	public static void PostToWallUid(string uid, string attachment, string message) => Instance.sent.Add("wall " + uid + " " + attachment + ": " + message);
	public static void InviteFriends() => Instance.sent.Add("invite");
}
