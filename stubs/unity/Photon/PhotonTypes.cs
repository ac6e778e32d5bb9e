// Stand-in for Photon PUN classic's small types (PunRPC, PhotonTargets, PhotonPlayer, PhotonMessageInfo, RoomOptions, Room, TypedLobby, Hashtable, GameObjectExtensions): only what src/ calls.
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public enum PhotonTargets { All, Others }

public class PhotonPlayer
{
	public string name = "";
	public readonly int ID;
	public PhotonPlayer(int id) { ID = id; }
}

public struct PhotonMessageInfo
{
	public readonly PhotonPlayer sender;
	public PhotonMessageInfo(PhotonPlayer sender) { this.sender = sender; }
}

public class RoomOptions
{
	public byte MaxPlayers;
}

public class TypedLobby { }

public class Room
{
	public int maxPlayers;
	/// <summary>
	/// This is fixed at 1 here. PUN's Room counts the players actually in the room.
	/// </summary>
	public int playerCount { get { return 1; } }
	public Room(RoomOptions o) { maxPlayers = o.MaxPlayers; }
}

public static class GameObjectExtensions
{
	public static bool GetActive(this GameObject target) { return target.activeInHierarchy; }
}

namespace ExitGames.Client.Photon
{
	public class Hashtable : System.Collections.Generic.Dictionary<object, object> { }
}
