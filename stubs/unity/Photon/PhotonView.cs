// Stand-in for Photon PUN classic's PhotonView: an id owned by the local player; RPCs run at once on this GameObject's [PunRPC] methods.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class PhotonView : MonoBehaviour
{
	public int viewID;
	public int ownerId;

	public bool isMine { get { return ownerId == PhotonNetwork.player.ID; } }
	/// <summary>
	/// Gives null for a view not owned locally, whereas PUN returns the owning player.
	/// </summary>
	public PhotonPlayer owner { get { return isMine ? PhotonNetwork.player : null; } }

	void Awake()
	{
		if (viewID == 0) { viewID = PhotonNetwork.NextSceneViewID(); ownerId = PhotonNetwork.player.ID; }
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		// PUN sends Others to the other players; this stub drops it and runs every other target
		// only on this client, at once.
		if (target == PhotonTargets.Others) return;
		Execute(methodName, parameters ?? new object[] { null });
	}

	void Execute(string methodName, object[] args)
	{
		PhotonMessageInfo info = new PhotonMessageInfo(PhotonNetwork.player);
		bool named = false, called = false;
		foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
		{
			foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (m.Name != methodName || !m.IsDefined(typeof(PunRPC), true)) continue;
				named = true;
				ParameterInfo[] ps = m.GetParameters();
				bool withInfo = ps.Length == args.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo);
				if (ps.Length != args.Length && !withInfo) continue;
				bool match = true;
				for (int i = 0; i < args.Length && match; i++)
					match = args[i] == null ? !ps[i].ParameterType.IsValueType : ps[i].ParameterType.IsInstanceOfType(args[i]) || ps[i].ParameterType.IsEnum && Enum.GetUnderlyingType(ps[i].ParameterType) == args[i].GetType();
				if (!match) continue;
				called = true;
				try { m.Invoke(mb, withInfo ? args.Append(info).ToArray() : args); }
				catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			}
		}
		if (!named) Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [PunRPC] property!");
		else if (!called) Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" that takes " + args.Length + " argument(s): " + string.Join(", ", args.Select(a => a == null ? "null" : a.GetType().Name)));
	}
}
