// The host's part: the scenes, built in code. "login" is the login screen; "main" holds the lobby, the room and the match.
using UnityEngine;

public static partial class Scenes
{
	public static void LoginScene() => Login();

	public static void MainScene()
	{
		Common();
		Lobby();
		Match();
	}

	static partial void Login();
	static partial void Lobby();
	static partial void Match();

	// The game's web server address (the scene's mg_url.baseURL), from the host's setting.
	public static string ServerUrl = "";

	// The managers every scene holds: value encoding, web requests and messages.
	static void Common()
	{
		Add<mg_b>("mg_b");
		Add<mg_url>("mg_url").baseURL = ServerUrl;
		GameObject msg = Obj("mg_msg");
		msg.AddComponent<PhotonView>();
		Fill(msg.AddComponent<mg_msg>(), 3);
	}
}
