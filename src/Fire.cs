/*
 * Turns a particle emitter on only while the assigned player is within 40 units, checked every 0.1
 * seconds after a one-second delay.
 */
using UnityEngine;

public class Fire : MonoBehaviour
{
    ParticleEmitter Emitter;
    public Player Player;

    void Start()
    {
        Emitter = (ParticleEmitter)gameObject.GetComponent(typeof(ParticleEmitter));
        InvokeRepeating("CheckFire", 1, 0.1f);
    }

    void CheckFire()
    {
        if (Vector3.Distance(Player.transform.position, transform.position) < 40)
            Emitter.emit = true;
        else { Emitter.emit = false; }
    }
}
