// Stand-in for the Photon cloud: one in-process server that every phone of a run shares, through BCL types only.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PhotonServer {
	/// <summary>
	/// Rooms by name; the master of a room is the earliest player still in it. Messages to a phone are
	/// object arrays that start with their kind or with the callback that the phone runs.
	/// </summary>
	public class Server {
		public static Server instance = new Server();

		class Room {
			public string name;
			public int maxPlayers;
			public List<int> players = new List<int>();
			// Instantiations, kept for later joiners until their owner leaves or destroys them.
			public List<object[]> kept = new List<object[]>();
		}

		bool up = true;
		int lastId;
		readonly Dictionary<int, Action<object[]>> clients = new Dictionary<int, Action<object[]>>();
		readonly Dictionary<int, string> names = new Dictionary<int, string>();
		readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();

		// Down drops every phone and refuses connections until up again.
		public void SetUp (bool value) {
			up = value;
			if (up) return;
			foreach (Action<object[]> post in clients.Values) post(new object[] { "drop" });
			clients.Clear();
			rooms.Clear();
		}

		// Returns the new player's id, or 0 when the server refuses.
		public int Connect (Action<object[]> post) {
			if (!up) return 0;
			clients[++lastId] = post;
			return lastId;
		}

		public string Name (int id) {
			return names.GetValueOrDefault(id);
		}

		public void Create (int id, string playerName, string roomName, int maxPlayers) {
			if (!clients.ContainsKey(id)) return;
			if (rooms.ContainsKey(roomName)) {
				Post(id, "OnPhotonCreateRoomFailed");
				return;
			}
			rooms[roomName] = new Room { name = roomName, maxPlayers = maxPlayers };
			Post(id, "OnCreatedRoom");
			Join(id, playerName, roomName);
		}

		public void Join (int id, string playerName, string roomName) {
			if (!clients.ContainsKey(id)) return;
			if (!rooms.TryGetValue(roomName, out Room r) || r.players.Count >= r.maxPlayers) {
				Post(id, "OnPhotonJoinRoomFailed");
				return;
			}
			names[id] = playerName;
			Relay(r, id, "enter", id);
			r.players.Add(id);
			Post(id, "OnJoinedRoom", r.players.ToArray());
			foreach (object[] m in r.kept) Post(id, m);
		}

		public void Leave (int id) {
			Room r = RoomOf(id);
			if (r == null) return;
			r.players.Remove(id);
			r.kept.RemoveAll(m => (int)m[1] == id);
			Relay(r, id, "leave", id);
			if (r.players.Count == 0) rooms.Remove(r.name);
		}

		// The owner's instantiations go, here and on the other phones.
		public void Destroy (int owner) {
			Room r = RoomOf(owner);
			if (r == null) return;
			r.kept.RemoveAll(m => (int)m[1] == owner);
			Relay(r, owner, "destroy", owner);
		}

		// Relays a message to the others in the sender's room: "inst" (kept), "rpc" or "ser".
		public void Send (int id, object[] message) {
			Room r = RoomOf(id);
			if (r == null) return;
			if ((string)message[0] == "inst") r.kept.Add(message);
			Relay(r, id, message);
		}

		Room RoomOf (int id) {
			return rooms.Values.FirstOrDefault(r => r.players.Contains(id));
		}

		void Relay (Room r, int from, params object[] message) {
			foreach (int p in r.players) if (p != from) Post(p, message);
		}

		void Post (int id, params object[] message) {
			clients[id](message);
		}
	}
}
