using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs this device's danger meter through a numbered gameState. On the master client it also ends
/// the round once exactly one player is still active.
/// </summary>
public class GameScript : Photon.MonoBehaviour {
	private static GameScript _instance;
	private static PhotonView ScenePhotonView;
	public static GameScript instance{
		get{
			if(_instance == null){
				// Found in the scene on first access and cached. Stays null if no GameScript
				// exists.
				_instance = FindObjectOfType(typeof(GameScript)) as GameScript;
			}
			return _instance;
		}
	}
	
	
	public AudioClip bellClip;
	public AudioClip victoryClip;
	public AudioClip buzzerClip;
	
	
	public GameObject panel;
	public GameObject playerBoxPrefab;
	public Animation panelAnimation;
	public UISprite mainPlayerBox;
	public UIButton startButton;
	
	//game info
	public bool gameActive;
	
	
	//cached script info
	private Vector3 myAccel = Vector3.zero;
	private bool playOffline;
	
	//private cached variables
	private List<Player> playerList;
	private List<GameObject> playerBoxList;
	private float playerBoxOffset = 60;
	private Gradient g;
	private GradientColorKey[] gck;
	private GradientAlphaKey[] gak;
	private Vector3 lastAC;
	private Vector3 currAC;
	private Vector3 newAC;
	private float dangerLevel;
	private int gameState;
	private float dangerTimer;
	private int activePlayers;
	private int winner;
	private bool gameOver;
	
	// Use this for initialization
	void Start () {
		Camera.main.clearFlags = CameraClearFlags.SolidColor;
		
		g = new Gradient();
       
        // Blend color from green at 0% through yellow to red at 100%
        gck = new GradientColorKey[3];
        gck[0].color = Color.green;
        gck[0].time = 0.0F;
        gck[1].color = Color.yellow;
        gck[1].time = 0.5F;
        gck[2].color = Color.red;
        gck[2].time = 1.0F;
        // Keep alpha opaque across the whole gradient
        gak = new GradientAlphaKey[3];
        gak[0].alpha = 1.0F;
        gak[0].time = 0.0F;
        gak[1].alpha = 1.0F;
		gak[1].time = 0.5F;
		gak[2].alpha = 1.0F;
		gak[2].time = 1.0F;
        
        g.SetKeys(gck, gak);
		
		//start gameState at Menu
		gameState = 0;
		
		//start accel vectors at the current input
		lastAC = GetInput();
		// Starting currAC equal to lastAC makes the first difference zero, so a phone already
		// tilted at launch does not count as a jolt.
		currAC = lastAC;
		
		//generate new list
		playerList = new List<Player>();
		playerBoxList = new List<GameObject>();
		
		ScenePhotonView = GetComponent<PhotonView>();
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(!gameActive){
				Application.Quit();
			}
			else{
				Cleanup();
			}
		}
		
		
		// States: 0 menu, 1 idle, 2 playing, 3 warning flash, 4 knocked out (lasts one frame), 5
		// knocked-out flash, 6 round over.
		switch (gameState){
		case 0: //in menu
			currAC = GetInput();
		
			newAC = currAC - lastAC;
		
			//check for highest danger input
			if(newAC.magnitude > myAccel.magnitude){
				myAccel = newAC;
				dangerLevel = myAccel.magnitude;
			}
		
			mainPlayerBox.color = GetColor(dangerLevel);
		
			if(myAccel.magnitude > 0.0f){
				// The fraction deltaTime / (magnitude * 5) makes small peaks fade faster. At 60
				// fps, 0.5 moves about 0.7% toward zero per frame and 0.1 about 3%. Lerp clamps
				// the fraction at 1, so below deltaTime/5 the peak snaps to zero.
				myAccel = Vector3.Lerp(myAccel, Vector3.zero, Time.deltaTime / (myAccel.magnitude * 5.0f));
			}
		
			//decay dangerLevel
			dangerLevel = myAccel.magnitude;
			mainPlayerBox.color = GetColor(dangerLevel);
			break;
			
		case 1: //game start state
			break;
		
		case 2: //normal game state
			//store current accel input
			Process();
			
			//decay accel
			if(myAccel.magnitude > 0.0f){
				myAccel = Vector3.Lerp(myAccel, Vector3.zero, Time.deltaTime / (myAccel.magnitude * 5.0f));
			}
		
			//decay dangerLevel
			dangerLevel = myAccel.magnitude;
		
			//send to boxes
			mainPlayerBox.color = GetColor(dangerLevel);
		
		break;
	
		case 3: //danger warning state
			Process();
			
			//flash warning for 4 second
			float t = Mathf.PingPong(Time.time, 1.0f) / 1.0f;
			mainPlayerBox.color = Color.Lerp(Color.yellow, Color.red, t);
		
			//go back to normal game state after warning
			if(Time.realtimeSinceStartup - dangerTimer > 4.0f){
				dangerLevel = 0.5f;
				gameState = 2;
			}
		break;
	
		case 4: //red danger game state, loss trigger
			Handheld.Vibrate();
			AudioSource.PlayClipAtPoint(buzzerClip, Camera.main.transform.position);
			// State 4 lasts a single frame, so the buzzer plays once while state 5 keeps
			// vibrating.
			gameState = 5;
			dangerTimer = Time.realtimeSinceStartup;
			// -1 marks this player as knocked out. GetColor shows it grey.
			dangerLevel = -1;
			
			// Offline play has no master client to end the round, so the start button is
			// re-enabled here.
			if(playOffline){startButton.isEnabled = true;}
		break;
	
		case 5: //game over danger state and go back to menu state
			float u = Mathf.PingPong(Time.time, 0.5f) / 0.5f;
			mainPlayerBox.color = Color.Lerp(Color.yellow, Color.red, u);
			
			Handheld.Vibrate();
			
			//wait 4 seconds before going back to menu state
			if(Time.realtimeSinceStartup - dangerTimer > 4.0f){
				mainPlayerBox.color = Color.gray;
				gameState = 6;
			}
		break;
		
		case 6: //end of round cleanup
			audio.Stop();
		break;
		
		
		default:
		break;
		}
		
		
		// Only the master counts survivors. gameOver stops EndGameRPC from being sent again every
		// frame.
		if(PhotonNetwork.connected && PhotonNetwork.isMasterClient && gameState >= 2 && !gameOver){
			//sum number of active players
			activePlayers = 0;
			for(int i = 0; i < playerList.Count; i++){
				if(playerList[i] != null && playerList[i].GetDangerLevel() >= 0){
					activePlayers++;
					// After the loop, winner holds the last counted survivor. It is used only when
					// exactly one is counted.
					winner = playerList[i].photonView.owner.ID;
				}
			}
			//if only 1 left, end game
			if(activePlayers == 1){
				gameOver = true;
				ScenePhotonView.RPC("EndGameRPC", PhotonTargets.All, winner);
			}
		}
		
		//keep this frame's input for the next comparison
		lastAC = currAC;
	}
	
	/// <summary>
	/// Compares this frame's input with the last frame's. A new peak from 0.7 up to 0.9 starts the
	/// warning, and 0.9 or more knocks the player out.
	/// </summary>
	void Process(){
		currAC = GetInput();
		
		newAC = currAC - lastAC;
		
		//check for highest danger input
		if(newAC.magnitude > myAccel.magnitude){
			myAccel = newAC;
			dangerLevel = myAccel.magnitude;
			
			//check for danger trigger peak
			if(dangerLevel > 0.7f && dangerLevel < 0.9){
				Handheld.Vibrate();
				dangerTimer = Time.realtimeSinceStartup;
				gameState = 3;
			}
			else if(dangerLevel >= 0.9f){
				gameState = 4;
			}
		}
	}
	
	//platform independant control scheme
	Vector3 GetInput(){
		Vector3 convertedInput;
		
		convertedInput = new Vector3();
		
		// Android uses the accelerometer. Other platforms use the Horizontal and Vertical axes,
		// with z fixed at 0.
		if(Application.platform == RuntimePlatform.Android){
			convertedInput = Input.acceleration;
		}
		else{
			convertedInput.x = Input.GetAxis("Horizontal");
			convertedInput.y = Input.GetAxis("Vertical");
			convertedInput.z = 0;
		}
		
		return convertedInput;
	}
	
	/// <summary>
	/// Does nothing unless a game is active, so a second call after the first has no effect.
	/// </summary>
	void Cleanup(){
		
		if(gameActive){
			// Resets the box layout so the next room stacks boxes from the top again.
			playerBoxOffset = 60.0f;
			gameState = 0;
			gameActive = false;
			// This player's networked objects are destroyed before leaving the room. Offline play
			// never touches Photon.
			if(PhotonNetwork.connected && !playOffline){PhotonNetwork.DestroyPlayerObjects(PhotonNetwork.player);PhotonNetwork.LeaveRoom();}
			playOffline = false;
			playerList.Clear();
			for(int i = 0; i < playerBoxList.Count; i++){
				Destroy(playerBoxList[i].gameObject);
			}
			playerBoxList.Clear();
			MessageScript.instance.Clear();
			ActiveAnimation.Play(panelAnimation, "PanelsMove", AnimationOrTween.Direction.Reverse, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
		}
		
	}
	
	//netcode trigger
	public void StartGame(){
		// The button is disabled at once so a double press cannot send two start RPCs.
		if(startButton.isEnabled){
			startButton.isEnabled = false;
			
			if(playOffline){
				StartGameRPC();
			}
			else if(PhotonNetwork.playerList.Length == 1){
				MessageScript.instance.AddMessage("Waiting for Players");
				startButton.isEnabled = true;
			}
			else{
				ScenePhotonView.RPC("StartGameRPC", PhotonTargets.All);
			}
				
		}
	}
	
	//play a match with only yourself, for testing
	public void StartOffline(){
		playOffline = true;
		gameActive = true;
		startButton.isEnabled = true;
	}
	
	//master client broadcasts game start
	[RPC] void StartGameRPC(){
		audio.Stop();
		
		gameState = 2;
		gameOver = false;
		dangerLevel = 0;
		// The last round's peak would hide smaller jolts in this one.
		myAccel = Vector3.zero;
		dangerTimer = 0;
		for(int i = 0; i < playerList.Count; i++){
			if(playerList[i] != null){
				playerList[i].SetDangerLevel(0);
			}
		}
		
		MessageScript.instance.Clear();
		AudioSource.PlayClipAtPoint(bellClip, Camera.main.transform.position);
	}
	
	[RPC] void SendGameStateRPC(int gs){
		// Sent when someone joins. Master state 0 or 7 puts clients in the menu. Any other state
		// moves only clients still in the menu into play.
		if(gs == 0 || gs == 7){
			gameState = 0;
		}
		else if(gameState == 0){
			gameState = 2;
		}
	}
	
	[RPC] void EndGameRPC(int w){
		winner = w;
		gameOver = true;
		
		if(PhotonNetwork.isMasterClient){
			startButton.isEnabled = true;
		}
		// Only the winning device plays the victory clip.
		if(PhotonNetwork.player.ID == winner){
			AudioSource.PlayClipAtPoint(victoryClip, Camera.main.transform.position);
		}
		
		PhotonPlayer p = PhotonPlayer.Find(winner);
		
		if(p != null){
			MessageScript.instance.AddMessageNoClear(p.name + " Wins!");
		}
	}

	//get the color associated with a danger level
	public Color GetColor(float d){
		// -1 is the knocked-out marker. Other values sample the gradient: 0 green, 0.5 yellow, 1
		// red.
		if(d == -1){
			return Color.gray;
		}
		
		return g.Evaluate(d);
	}
	
	//return the current dangerLevel of the player
	public float GetDangerLevel(){
		return dangerLevel;
	}
	
	//add a player to the boxes
	public void AddPlayer(Player p){
		playerList.Add(p);
		// The local player's level is shown on mainPlayerBox, so only remote players get a box.
		if(!p.photonView.isMine){
			GameObject g = NGUITools.AddChild(panel, playerBoxPrefab);
			UISprite s = g.GetComponent<UISprite>();
			UILabel t = g.GetComponentInChildren<UILabel>();
			PlayerBoxScript pbs = g.GetComponent<PlayerBoxScript>();
			
			pbs.player = p;
			pbs.playerBox = s;
			
			g.transform.localPosition = new Vector3(0, playerBoxOffset, 0);
			// Boxes stack downward 30 units apart: 60, 30, 0, -30 and so on.
			playerBoxOffset -= 30.0f;
			
			t.text = p.photonView.owner.name;
			
			playerBoxList.Add(g);
		}
	}
	
	public void OnJoinedRoom(){
		//set up server stuff here
		if(PhotonNetwork.isMasterClient){
			startButton.isEnabled = true;
			MessageScript.instance.AddMessage("Waiting for Players\nPress Start to Begin");
		}
		else{
			startButton.isEnabled = false;
		}
		
		gameActive = true;
	}
	
	void OnPhotonPlayerConnected(PhotonPlayer player){
		if(PhotonNetwork.isMasterClient){
			ScenePhotonView.RPC("SendGameStateRPC", PhotonTargets.All, gameState);
		}
	}
	
	//update win conditions
	void OnPhotonPlayerDisconnected(PhotonPlayer p){
		for(int i = 0; i < playerList.Count; i++){
			if(playerList[i] != null && playerList[i].photonView.ownerId == p.ID){
				// A player who left gets -1 so the master no longer counts them as active.
				playerList[i].SetDangerLevel(-1);
			}
		}
		
		//update the start button
		if(PhotonNetwork.player.isMasterClient && (gameState == 0 || (gameState >= 2 && gameOver))){
			startButton.isEnabled = true;
		}
	}
	
	public void OnDisconnectedFromPhoton(){
		Cleanup();
		MessageScript.instance.AddMessage("Connection Lost!");
	}
}
