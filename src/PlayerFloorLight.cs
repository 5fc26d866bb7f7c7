/*
 * Dust sprite that follows the player's x and z at the height set by Play, and deactivates itself
 * when its sprite animation ends.
 */
using UnityEngine;

public class PlayerFloorLight : MonoBehaviour {
	public GameObject Player;
	private PackedSprite PS;
	private Vector3 pos;
	void Start () {
	
	}
	void Update () {
		pos.x = Player.transform.position.x;
		pos.z = Player.transform.position.z;
		transform.position = pos;
		if( PS != null ){
			if( !PS.IsAnimating()){
				gameObject.active = false;
			}
		}
	}
	/// <summary>
	/// Finds the sprite and the base position on the first call only.
	/// </summary>
	public void Play(){
		if( PS == null ){
			PS = GetComponent("PackedSprite") as PackedSprite;
			pos = transform.position;
		}
		PS.PlayAnim(0);
		pos.y = Player.transform.position.y;
	}
}
