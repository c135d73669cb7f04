/*
 * Drives the Photon connection and room menu. Start plays the connect window animation, and that
 * animation calls Connect when it finishes. While in state 0, Update polls the connection each
 * frame: it reports a failure once, or on success closes the window and moves to menu state 1.
 * StartHost and StartJoin replay the connect animation when offline; otherwise they check the room
 * name and set the player name before creating or joining. Photon callbacks spawn the player on
 * joining and report failures through MessageScript.
 */
using UnityEngine;

public class MenuScript : MonoBehaviour {
	
	//global script info
	public Player player;
	public Animation connectAnimation;
	public Animation panelAnimation;
	public UIInput playerName;
	public UIInput hostRoomName;
	public UIInput joinRoomName;
	public UIToggle privateGame;
	
	//local script info
	private int gameState;
	/// <summary>
	/// True while a connect animation is pending or a failure has already been shown; Update
	/// reports a failed connection only while it is false.
	/// </summary>
	private bool connectStarted;


	// Use this for initialization
	void Start () {
		PhotonNetwork.automaticallySyncScene = true;
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		ActiveAnimation a = ActiveAnimation.Play(connectAnimation, "Window - Forward", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
		// Connect is not called here directly; the animation calls it on this object once the
		// window has finished opening.
		a.eventReceiver = this.gameObject;
		a.callWhenFinished = "Connect";
		// Holds back the failure report in Update until Connect has actually run.
		connectStarted = true;
	}
	
	// Update is called once per frame
	void Update () {
		switch (gameState){
		case 0: //connect state
			if (PhotonNetwork.connected == false ){
				// An attempt is still in progress, so Update waits without reporting anything.
				if (PhotonNetwork.connecting){
					
				}
				else{
					if(!connectStarted){
						ActiveAnimation.Play(connectAnimation, "Window - Forward", AnimationOrTween.Direction.Reverse, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DisableAfterReverse);
						MessageScript.instance.AddMessage("Connection Failed!");
						// Reported once, until Connect runs again.
						connectStarted = true;
					}
				}
				break;
			}
			
			// Reached only once connected; leaving state 0 makes this close-and-announce step run
			// a single time.
			ActiveAnimation.Play(connectAnimation, "Window - Forward", AnimationOrTween.Direction.Reverse, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DisableAfterReverse);
			gameState = 1;
			MessageScript.instance.AddMessage("Connection Successful!");
			break;

		case 1: //menu state
			break;
			
		default:
			break;
		}
	}
	
	//called by animation to attempt connection to the Photon Servers
	public void Connect(){
		PhotonNetwork.automaticallySyncScene = true;
		// Connects only from a fresh or disconnected peer, so calling Connect again does not open a
		// second connection. Clients with a different version string are kept apart.
		if(PhotonNetwork.connectionStateDetailed == PeerState.PeerCreated || PhotonNetwork.connectionStateDetailed == PeerState.Disconnected){
			PhotonNetwork.ConnectUsingSettings("2.0");
		}
		if (string.IsNullOrEmpty(PhotonNetwork.playerName))
		{
		}
		
		// Allows Update to report failure again, now for this new attempt.
		connectStarted = false;
	}
	
	//netcode triggers
	public void StartHost(){
		//check connection again
		if (PhotonNetwork.connected == false ){
			// Without a connection no room is created; the connect window replays and Connect
			// retries when it finishes, so the player must press host again.
			ActiveAnimation a = ActiveAnimation.Play(connectAnimation, "Window - Forward", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
			a.eventReceiver = this.gameObject;
			a.callWhenFinished = "Connect";
			connectStarted = true;
			
			return;
		}
		
		// No request is sent for an empty room name.
		if(hostRoomName.value == string.Empty){
			MessageScript.instance.AddMessage("Room name cannot be blank!");
			return;
		}
		
		PhotonNetwork.playerName = playerName.value;
		// Rooms hold up to 20 players; a private game stays out of the lobby listing but can still
		// be joined by its exact name, as StartJoin does.
		PhotonNetwork.CreateRoom(hostRoomName.value, new RoomOptions(){ maxPlayers = 20, isVisible = !privateGame.value }, null);
	}
	
	//netcode triggers
	public void StartJoin(){
		//check connection again
		if (PhotonNetwork.connected == false ){
			ActiveAnimation a = ActiveAnimation.Play(connectAnimation, "Window - Forward", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
			a.eventReceiver = this.gameObject;
			a.callWhenFinished = "Connect";
			connectStarted = true;
			
			return;
		}
		
		if(joinRoomName.value == string.Empty){
			MessageScript.instance.AddMessage("Room name cannot be blank!");
			return;
		}
		
		PhotonNetwork.playerName = playerName.value;
		// A failure comes back through OnPhotonJoinRoomFailed below.
		PhotonNetwork.JoinRoom(joinRoomName.value);
	}
	
	//play a game with only yourself, good for testing
	public void StartOffline(){
		// Slides the game panels in with no network connection at all and lets GameScript run a
		// solo round.
		ActiveAnimation.Play(panelAnimation, "PanelsMove", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
		GameScript.instance.StartOffline();
	}
	
	public void OnJoinedRoom(){
		// Creates this client's networked player from the prefab named after the assigned Player,
		// in group 0, then shows the game panels.
		PhotonNetwork.Instantiate(player.name, Vector3.zero, Quaternion.identity, 0);
		ActiveAnimation.Play(panelAnimation, "PanelsMove", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
	}
	
	/// <summary>
	/// Runs when CreateRoom from StartHost fails; the message assumes the name is already taken.
	/// </summary>
	public void OnPhotonCreateRoomFailed(){
		MessageScript.instance.AddMessage("Room name already exists!");
	}
	
	public void OnPhotonJoinRoomFailed(){
		MessageScript.instance.AddMessage("Room name not found!");
	}
	
	public void OnPhotonRandomJoinFailed(){
		
	}
	
	public void OnCreatedRoom(){
		
	}
	
	public void OnFailedToConnectToPhoton(object parameters){
		MessageScript.instance.AddMessage("Connection to server failed!");
	}
}
