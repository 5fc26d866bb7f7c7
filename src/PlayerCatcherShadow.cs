/*
 * Keeps the catcher's shadow under the catcher each LateUpdate, copying its x and z and sitting
 * 0.1 above the player's shadow height.
 */
using UnityEngine;

public class PlayerCatcherShadow : MonoBehaviour {
    public GameObject Catcher;
    public PlayerShadow PlayerShadow;

	void Start () {
	}
	
	void LateUpdate () {
        Vector3 oriPos = transform.position;
        oriPos.x = Catcher.transform.position.x;
        oriPos.z = Catcher.transform.position.z;
        oriPos.y = PlayerShadow.transform.position.y + 0.1f;
        transform.position = oriPos;
	}
}
