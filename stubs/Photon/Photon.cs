// Stand-in for the Photon (PUN) client: the members that src/ calls, talking to the in-process PhotonServer.
using System.Collections.Generic;
using System.Linq;
using PhotonServer;
using UnityEngine;

namespace Photon {
	public class MonoBehaviour : UnityEngine.MonoBehaviour {
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}

public enum PhotonTargets { All }

public enum PeerState { PeerCreated, Connecting, Connected, Disconnected }

public class TypedLobby {}

public class RoomOptions {
	public int maxPlayers;
	public bool isVisible;
}

public class PhotonMessageInfo {}

public class PhotonStream {
	public bool isWriting;
	internal List<object> values = new List<object>();

	public void SendNext (object obj) { values.Add(obj); }
	public object ReceiveNext () {
		object obj = values[0];
		values.RemoveAt(0);
		return obj;
	}
}

public class PhotonPlayer {
	public readonly int ID;
	public PhotonPlayer (int id) { ID = id; }
	public string name { get { return Server.instance.Name(ID); } }
	public bool isMasterClient { get { return PhotonNetwork.players.FirstOrDefault() == ID && ID != 0; } }
	public static PhotonPlayer Find (int ID) { return PhotonNetwork.players.Contains(ID) ? new PhotonPlayer(ID) : null; }
}

public class PhotonView : UnityEngine.MonoBehaviour {
	public int viewID, ownerId;
	// The values last sent, so that unchanged values are not sent again.
	internal object[] sent;

	public PhotonPlayer owner { get { return PhotonPlayer.Find(ownerId); } }
	public bool isMine { get { return ownerId == PhotonNetwork.player.ID; } }

	// Runs the method here at once; the others in the room run it at their next frame.
	public void RPC (string methodName, PhotonTargets target, params object[] parameters) {
		gameObject.SendMessage(methodName, parameters);
		PhotonNetwork.Send("rpc", viewID, methodName, parameters);
	}
}

/// <summary>
/// The client. A hidden handler behaviour connects, delivers what the server sent and sends this
/// phone's observed values, once a frame. Callbacks go by name to every behaviour of the phone.
/// </summary>
public static class PhotonNetwork {
	public static bool automaticallySyncScene, connected, connecting;
	public static string playerName = "";
	static int id, lastViewId;
	// The room's players as this phone knows them, in the order they joined.
	internal static List<int> players = new List<int>();
	static Queue<object[]> inbox = new Queue<object[]>();

	class Handler : UnityEngine.MonoBehaviour {
		void Update () { PhotonNetwork.Update(); }
	}

	public static PhotonPlayer player { get { return new PhotonPlayer(id); } }
	public static PhotonPlayer[] playerList { get { return players.Select(p => new PhotonPlayer(p)).ToArray(); } }
	public static bool isMasterClient { get { return player.isMasterClient; } }
	// A peer that has tried to connect is Disconnected, not PeerCreated, once it is neither connected nor connecting.
	public static PeerState connectionStateDetailed { get { return connected ? PeerState.Connected : connecting ? PeerState.Connecting : Object.FindObjectOfType(typeof(Handler)) == null ? PeerState.PeerCreated : PeerState.Disconnected; } }

	public static void ConnectUsingSettings (string gameVersion) {
		connecting = true;
		if (Object.FindObjectOfType(typeof(Handler)) == null) new GameObject("PhotonMono").AddComponent<Handler>();
	}

	public static void CreateRoom (string roomName, RoomOptions roomOptions, TypedLobby typedLobby) {
		Server.instance.Create(id, playerName, roomName, roomOptions.maxPlayers);
	}

	public static void JoinRoom (string roomName) {
		Server.instance.Join(id, playerName, roomName);
	}

	public static void LeaveRoom () {
		Server.instance.Leave(id);
		Left();
	}

	public static GameObject Instantiate (string prefabName, Vector3 position, Quaternion rotation, int group) {
		object[] m = { "inst", id, id * 1000 + ++lastViewId, prefabName };
		Send(m);
		return Spawn(m);
	}

	public static void DestroyPlayerObjects (PhotonPlayer targetPlayer) {
		DestroyWhere(v => v.ownerId == targetPlayer.ID);
		Server.instance.Destroy(targetPlayer.ID);
	}

	internal static void Send (params object[] message) {
		Server.instance.Send(id, message);
	}

	static IEnumerable<PhotonView> Views { get { return GameObject.scene.SelectMany(g => g.components).OfType<PhotonView>(); } }

	static GameObject Spawn (object[] m) {
		GameObject g = (GameObject)Object.Instantiate(Resources.Load((string)m[3]));
		PhotonView v = g.GetComponent<PhotonView>();
		v.ownerId = (int)m[1];
		v.viewID = (int)m[2];
		return g;
	}

	static void DestroyWhere (System.Func<PhotonView, bool> which) {
		foreach (PhotonView v in Views.Where(which).ToList()) Object.Destroy(v.gameObject);
	}

	// Out of the room: its players and networked objects are gone from this phone.
	static void Left () {
		players.Clear();
		DestroyWhere(v => v.ownerId != 0);
	}

	static void Call (string methodName, params object[] args) {
		foreach (GameObject g in GameObject.scene.Where(g => g.activeInHierarchy).ToList()) g.SendMessage(methodName, args);
	}

	static void Serialize (PhotonView v, PhotonStream stream) {
		foreach (IPunObservable o in v.gameObject.components.OfType<IPunObservable>()) o.OnPhotonSerializeView(stream, new PhotonMessageInfo());
	}

	static void Update () {
		if (connecting) {
			connecting = false;
			id = Server.instance.Connect(m => inbox.Enqueue(m));
			connected = id != 0;
			if (!connected) Call("OnFailedToConnectToPhoton", (object)null);
		}
		while (inbox.Count > 0) Receive(inbox.Dequeue());
		foreach (PhotonView v in Views.Where(v => v.ownerId == id && id != 0).ToList()) {
			PhotonStream stream = new PhotonStream { isWriting = true };
			Serialize(v, stream);
			object[] values = stream.values.ToArray();
			if (v.sent == null || !v.sent.SequenceEqual(values)) Send("ser", v.viewID, v.sent = values);
		}
	}

	static void Receive (object[] m) {
		switch ((string)m[0]) {
		case "OnJoinedRoom":
			players = ((int[])m[1]).ToList();
			Call("OnJoinedRoom");
			break;
		case "enter":
			players.Add((int)m[1]);
			// A newcomer gets every observed value again.
			foreach (PhotonView v in Views) v.sent = null;
			Call("OnPhotonPlayerConnected", new PhotonPlayer((int)m[1]));
			break;
		case "leave":
			players.Remove((int)m[1]);
			DestroyWhere(v => v.ownerId == (int)m[1]);
			Call("OnPhotonPlayerDisconnected", new PhotonPlayer((int)m[1]));
			break;
		case "destroy":
			DestroyWhere(v => v.ownerId == (int)m[1]);
			break;
		case "drop":
			connected = false;
			Left();
			Call("OnDisconnectedFromPhoton");
			break;
		case "inst":
			Spawn(m);
			break;
		case "rpc":
			foreach (PhotonView v in Views.Where(v => v.viewID == (int)m[1]).ToList()) v.gameObject.SendMessage((string)m[2], (object[])m[3]);
			break;
		case "ser":
			foreach (PhotonView v in Views.Where(v => v.viewID == (int)m[1]).ToList()) Serialize(v, new PhotonStream { values = ((object[])m[2]).ToList() });
			break;
		default:
			Call((string)m[0]);
			break;
		}
	}
}
