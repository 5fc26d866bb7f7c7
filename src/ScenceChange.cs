/*
 * Scene switch built on a static index that survives scene loads. In the login scene the component
 * sets the index to login and removes itself. In the gaming scene it hides its listed objects each
 * frame while the index is login, and removes itself when the index is gaming.
 */
using UnityEngine;

public class ScenceChange : MonoBehaviour {
	public const int LogingIndex = 0;
	public const int GamingIndex = 1;
	/// <summary>
	/// Starts at gaming, so the gaming-scene component removes itself unless a login-scene
	/// component ran first.
	/// </summary>
	public static int GlobleScenceIndex = GamingIndex;
	public int CurrentScenceIndex;
	public GameObject[] GameObjects;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if( CurrentScenceIndex == LogingIndex ){
			GlobleScenceIndex = LogingIndex;
			Destroy(this.gameObject);
		}else if( CurrentScenceIndex == GamingIndex ){
			if( GlobleScenceIndex == LogingIndex ){
				HideGameObjects();	
			}else if( GlobleScenceIndex == GamingIndex ){
				Destroy(this.gameObject);
			}
		}
	}
	void HideGameObjects(){
		foreach( GameObject gameObject in GameObjects ){
			if(gameObject.active){
				gameObject.SetActiveRecursively(false);
			}
		}
	}
	void ShowGameObjects(){
		foreach( GameObject gameObject in GameObjects ){
			gameObject.SetActiveRecursively(true);
		}
	}
	void DestroyGameObjects(){
		foreach( GameObject gameObject in GameObjects ){
			Destroy(gameObject);
		}
	}
	public void ChangeScenceType(int newindex){
	}
}
