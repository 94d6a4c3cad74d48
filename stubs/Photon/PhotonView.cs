// Stand-in for PhotonView (Photon PUN classic): RPC calls the [PunRPC] method of that name on the
// object's MonoBehaviours, overload chosen by the argument types; no other client exists to receive one.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;

public class PhotonView : MonoBehaviour
{
	public static PhotonView Get(Component component) { return component.GetComponent<PhotonView>(); }

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (PhotonNetwork.room == null)
		{
			Debug.LogWarning("RPC " + methodName + " not sent: the client is not in a room.");
			return;
		}
		if (target == PhotonTargets.All || (target == PhotonTargets.MasterClient && PhotonNetwork.isMasterClient))
			Execute(methodName, parameters);
	}

	void Execute(string methodName, object[] args)
	{
		bool found = false;
		foreach (var mb in GetComponents<MonoBehaviour>())
		{
			var method = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(m => m.Name == methodName && m.IsDefined(typeof(PunRPC), true) && Fits(m.GetParameters(), args));
			if (method == null) continue;
			found = true;
			Engine.Guard(() => method.Invoke(mb, args));
		}
		if (!found)
			Debug.LogError("PhotonView on " + name + " has no [PunRPC] method " + methodName + "("
				+ string.Join(", ", args.Select(a => a == null ? "null" : a.GetType().Name)) + ")");
	}

	static bool Fits(ParameterInfo[] parameters, object[] args)
	{
		// Counts must match exactly, so a [PunRPC] method that declares a trailing
		// PhotonMessageInfo parameter never matches here, although PUN fills that parameter in
		// itself.
		if (parameters.Length != args.Length) return false;
		for (int i = 0; i < args.Length; i++)
		{
			Type type = parameters[i].ParameterType;
			if (args[i] == null ? type.IsValueType : !type.IsInstanceOfType(args[i])) return false;
		}
		return true;
	}
}
