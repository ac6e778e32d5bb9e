// Stand-in for Photon PUN classic's PhotonNetwork, in-process: a room of one local player who is master; callbacks go to every active MonoBehaviour on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PhotonNetwork
{
	public static float BackgroundTimeout = 60f;
	public static Room room { get; private set; }
	public static readonly PhotonPlayer player = new PhotonPlayer(1);
	public static string playerName { get { return player.name; } set { player.name = value; } }
	public static bool isMasterClient { get { return room != null; } }
	public static double time { get { return Engine.now; } }

	static List<Action> pending = new List<Action>();
	static List<GameObject> instantiated = new List<GameObject>();
	static bool connected;
	static int lastSceneViewID, lastViewID;

	static PhotonNetwork() { Engine.BeforeUpdate += Dispatch; }

	static void Dispatch()
	{
		Action[] now = pending.ToArray();
		pending.Clear();
		foreach (Action a in now) a();
	}

	static void Send(string callback, params object[] args)
	{
		foreach (MonoBehaviour b in Engine.Behaviours())
			if (b != null && !Engine.Call(b, callback, args) && args.Length > 0) Engine.Call(b, callback);
	}

	static void CleanUp()
	{
		foreach (GameObject go in instantiated) if (go != null) UnityEngine.Object.Destroy(go);
		instantiated.Clear();
	}

	static bool Ready(string op)
	{
		if (connected && room == null) return true;
		Debug.LogError(op + " failed. Client is not on Master Server or not yet ready to call operations.");
		return false;
	}

	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (connected) { Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while disconnected."); return false; }
		connected = true;
		pending.Add(() => { Send("OnConnectedToPhoton"); Send("OnJoinedLobby"); });
		return true;
	}

	/// <summary>
	/// Always answers OnPhotonRandomJoinFailed on the next frame. PUN instead joins an open room
	/// when the server has one.
	/// </summary>
	public static bool JoinRandomRoom()
	{
		if (!Ready("JoinRandomRoom")) return false;
		pending.Add(() => Send("OnPhotonRandomJoinFailed", (object)new object[] { (short)32760, "No match found" }));
		return true;
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!Ready("CreateRoom")) return false;
		Room r = new Room(roomOptions ?? new RoomOptions());
		pending.Add(() => { room = r; Send("OnCreatedRoom"); Send("OnJoinedRoom"); });
		return true;
	}

	public static void Disconnect()
	{
		if (!connected) return;
		bool wasIn = room != null;
		room = null;
		connected = false;
		pending.Add(() => { if (wasIn) { CleanUp(); Send("OnLeftRoom"); } Send("OnDisconnectedFromPhoton"); });
	}

	/// <summary>
	/// This is fixed at 0 here. PUN measures the round trip to the server in milliseconds.
	/// </summary>
	public static int GetPing() { return 0; }

	/// <summary>
	/// This does nothing here. PUN removes that view's buffered RPCs from the server.
	/// </summary>
	public static void RemoveRPCs(PhotonView targetPhotonView) { }

	/// <summary>
	/// The group and data arguments are ignored here. PUN hands data to the new object's PhotonView
	/// as instantiationData.
	/// </summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data = null)
	{
		return Spawn("Instantiate", prefabName, position, rotation);
	}

	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
	{
		return Spawn("InstantiateSceneObject", prefabName, position, rotation);
	}

	static GameObject Spawn(string op, string prefabName, Vector3 position, Quaternion rotation)
	{
		if (room == null) { Debug.LogError("Failed to " + op + " prefab: " + prefabName + ". Client should be in a room."); return null; }
		GameObject prefab = Engine.Resource(prefabName) as GameObject;
		if (prefab == null) { Debug.LogError("Failed to " + op + " prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)"); return null; }
		PhotonView[] views = prefab.GetComponentsInChildren<PhotonView>(true);
		int[] ids = new int[views.Length], owners = new int[views.Length];
		for (int i = 0; i < views.Length; i++)
		{
			ids[i] = views[i].viewID; owners[i] = views[i].ownerId;
			views[i].viewID = player.ID * 1000 + ++lastViewID; views[i].ownerId = player.ID;
		}
		GameObject go = UnityEngine.Object.Instantiate(prefab, position, rotation);
		for (int i = 0; i < views.Length; i++) { views[i].viewID = ids[i]; views[i].ownerId = owners[i]; }
		instantiated.Add(go);
		return go;
	}

	internal static int NextSceneViewID() { return ++lastSceneViewID; }

	internal static void Reset() { pending.Clear(); instantiated.Clear(); connected = false; room = null; player.name = ""; lastSceneViewID = lastViewID = 0; }
}
