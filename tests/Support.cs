using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Starts the web server stand-in on a free loopback port and the game from its login scene.
public class Play : IDisposable
{
	public GameServer Server = new GameServer();
	public string Url;

	public Play()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		Server.Start(port);
		Url = "http://127.0.0.1:" + port + "/";
		Scenes.ServerUrl = Url;
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".json"));
		Game.Start();
	}

	// Alice logged in and in the room (her PI exists).
	public GameServer.Account Alice = new GameServer.Account { Id = "alice", Pass = "pw", Email = "a@mail.test", Name = "Alice" };

	public void InRoom()
	{
		Server.Data.Accounts["alice"] = Alice;
		Do("type lg lgInput[0] alice", "type lg lgInput[1] pw", "click lg Btn_lg_ok", "wait 1.5", "click rList enterTest lobbyScreen", "wait 0.5");
	}

	// Then the champion picked, ready, spawned and the clock running; returns it.
	public p_ctr InMatch(int champion)
	{
		InRoom();
		Do("click mg_g champPick " + champion, "click mg_g readyBtn", "wait 7");
		return mg_g.GetInst.p_ctr;
	}

	// A unit put somewhere else, its nav agent off while it moves.
	public static void Warp(p_ctr c, Vector3 pos) { c.Navi.enabled = false; c.tf.position = pos; c.Navi.enabled = true; }

	public List<string> Do(params string[] lines)
	{
		List<string> o = new List<string>();
		foreach (string line in lines) o.AddRange(Game.Command(line));
		return o;
	}

	public void Dispose() => Server.Stop();
}
