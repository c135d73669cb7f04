using UnityEngine;

/// <summary>
/// One player's danger level on the network. The owner's copy follows GameScript's meter and sends
/// it; the copies on the other devices receive it.
/// </summary>
public class Player : Photon.MonoBehaviour, IPunObservable {
	private float dangerLevel;


	// Use this for initialization
	void Start () {
		GameScript.instance.AddPlayer(this);
	}
	
	// Update is called once per frame
	void Update () {
		if(photonView.isMine){
			dangerLevel = GameScript.instance.GetDangerLevel();
		}
	}
	
	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info){
		if(stream.isWriting){
			stream.SendNext(dangerLevel);
		}
		else{
			dangerLevel = (float)stream.ReceiveNext();
		}
	}
	
	public float GetDangerLevel(){
		return dangerLevel;
	}
	
	public void SetDangerLevel(float d){
		dangerLevel = d;
	}
}
