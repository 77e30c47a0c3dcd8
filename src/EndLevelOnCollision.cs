/*
 * Acts as the lava trigger: the first P1 or P2 collider to enter it decides the loss for that
 * player, moves the splash particles to the entry point and plays the burn, explosion and splash
 * sounds once. Any collider of either player entering afterwards only has its rigidbody slowed.
 */
using UnityEngine;

public class EndLevelOnCollision : MonoBehaviour 
{
    public ParticleSystem[] ParticlesOnCollision;
    private Transform tr;
    private bool CollisionDetected;
    /// <summary>
    /// Entry speed is multiplied by this once per collider, so a velocity of 10 becomes 0.5.
    /// </summary>
    private float VelocityMultiplierInLava = 0.05f;

	void Start () 
    {
        tr = transform;
        for(int i = 0; i < ParticlesOnCollision.Length; i++)
        {
            ParticlesOnCollision[i].Stop();
            // Emission is switched off as well as stopped so nothing shows until a player lands in
            // the lava.
            ParticlesOnCollision[i].enableEmission = false;
        }
	}

    void OnTriggerEnter2D(Collider2D coll)
    {
        // This check runs before the flag is set below, so the first entering collider is slowed
        // only once, not twice.
        if(CollisionDetected && (coll.gameObject.layer == LayerMask.NameToLayer("P1") || coll.gameObject.layer == LayerMask.NameToLayer("P2")))
        {
            if(coll.GetComponent<Rigidbody2D>()) coll.GetComponent<Rigidbody2D>().velocity *= VelocityMultiplierInLava; // dampen the player movement to make it more dramatic
        }
        if(!CollisionDetected && (coll.gameObject.layer == LayerMask.NameToLayer("P1") || 
                                  coll.gameObject.layer == LayerMask.NameToLayer("P2")))
        {
            if(coll.gameObject.layer == LayerMask.NameToLayer("P1")) 
            {
                GameMaster.GM.GameLostByPlayerOne();
                if(coll.GetComponent<Rigidbody2D>()) coll.GetComponent<Rigidbody2D>().velocity *= VelocityMultiplierInLava; // dampen the player movement to make it more dramatic
                for(int i = 0; i < ParticlesOnCollision.Length; i++)
                {
                    // Particles sit at the player's x but at the lava's own height, so the splash
                    // appears on the surface.
                    ParticlesOnCollision[i].transform.position = new Vector3(coll.transform.position.x,tr.position.y,0f);
                    ParticlesOnCollision[i].Play();
                    ParticlesOnCollision[i].enableEmission = true;

                }
            }
            if(coll.gameObject.layer == LayerMask.NameToLayer("P2")) 
            {
                GameMaster.GM.GameLostByPlayerTwo();
                if(coll.GetComponent<Rigidbody2D>()) coll.GetComponent<Rigidbody2D>().velocity *= VelocityMultiplierInLava; // dampen the player movement to make it more dramatic
                for(int i = 0; i < ParticlesOnCollision.Length; i++)
                {
                    ParticlesOnCollision[i].transform.position = new Vector3(coll.transform.position.x,tr.position.y,0f);
                    ParticlesOnCollision[i].Play();
                    ParticlesOnCollision[i].enableEmission = true;
                }
            }
            AudioController.AC.PlayBurnSound();
            AudioController.AC.PlayExplosionSound();
            AudioController.AC.PlaySplashSound();
            // Set last so a later entry, even by the other player, cannot report a second loss or
            // replay the sounds.
            CollisionDetected = true;
        }
    }
}
