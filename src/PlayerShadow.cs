/*
 * Places a shadow under the player each frame. It detaches from its parent and copies the player's
 * x and z. While the player is grounded, it picks one of three fixed floor heights from how far
 * the player is from its starting height. It also keeps the shadow at least a fixed distance below
 * the player.
 */
using UnityEngine;

public class PlayerShadow : MonoBehaviour {
	public GameObject PlayerGo;
	private Transform PlayerTrans;
	private CharacterController PlayerCC;
	private Vector3 ShadowPos;
	private float PlayerInitY = -0.63f;
	private float minDistanceBetweenPlayerAndShadow;
	// Use this for initialization
	void Start () {
		transform.parent = null;
		ShadowPos = transform.position;
		PlayerTrans = PlayerGo.transform;
		ShadowPos.x = PlayerTrans.position.x;
		ShadowPos.z =PlayerTrans.position.z;
		ShadowPos.y = -0.84f;
		// −0.63 − (−0.84) = 0.21 units.
		minDistanceBetweenPlayerAndShadow = PlayerInitY - ShadowPos.y;
		PlayerCC = PlayerGo.GetComponent("CharacterController") as CharacterController;
	}
	
	// Update is called once per frame
	void Update () {
		ShadowPos.x = PlayerTrans.position.x;
		ShadowPos.z =PlayerTrans.position.z;
		if( PlayerCC.isGrounded ){
			float py = PlayerTrans.position.y;
			if( (py-PlayerInitY) < -1f ){
				ShadowPos.y = -2.45f;
			}else if( (py-PlayerInitY) > 1f ){
				ShadowPos.y = 0.815f;
			}else{
				ShadowPos.y = -0.84f;
			}
		}
		// Example: a player at y −0.8 over a shadow at −0.84 is only 0.04 apart, so the shadow
		// drops to −1.01.
		if( PlayerTrans.position.y - ShadowPos.y < minDistanceBetweenPlayerAndShadow ){
			ShadowPos.y =PlayerTrans.position.y  - minDistanceBetweenPlayerAndShadow;
		}
		transform.position = ShadowPos;
	}
}
