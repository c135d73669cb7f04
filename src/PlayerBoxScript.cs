using UnityEngine;

public class PlayerBoxScript : MonoBehaviour {
	public Player player;
	public UISprite playerBox;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Colours the box from the player's level through GameScript's gradient. It turns grey
		// when the player is gone.
		if(player != null && playerBox != null){
			playerBox.color = GameScript.instance.GetColor(player.GetDangerLevel());
		}
		else{
			playerBox.color = Color.gray;
		}
	}
}
