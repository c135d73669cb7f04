/*
 * Shows one status line on a shared label with a typewriter effect and finds its instance through
 * a cached scene lookup. Each new message replaces the last one.
 */
using UnityEngine;

public class MessageScript : MonoBehaviour {
	private static MessageScript _instance;
	public static MessageScript instance{
		get{
			if(_instance == null){
				_instance = FindObjectOfType(typeof(MessageScript)) as MessageScript;
			}
			return _instance;
		}
	}
	
	public UILabel message;
	public TypewriterEffect typewriter;
	
	/// <summary>
	/// When set, Update fades the label toward transparent once typing ends; AddMessageNoClear
	/// leaves it false so the text stays until Clear.
	/// </summary>
	private bool clearFlag;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(!typewriter.isActive && clearFlag){
			message.alpha = Mathf.Lerp(message.alpha, 0.0f, Time.deltaTime);
		}
	}
	
	public void AddMessage(string m){
		message.text = m;
		typewriter.ResetToBeginning();
		message.alpha = 1.0f;
		clearFlag = true;
	}
	
	public void AddMessageNoClear(string m){
		message.text = m;
		typewriter.ResetToBeginning();
		message.alpha = 1.0f;
		clearFlag = false;
	}
	
	public void Clear(){
		clearFlag = true;
	}
}
