/*
 * Pools the particle systems found on this object's children, stopping and deactivating them all
 * at start. Each SetParticleEffect call activates the current system at the given position, plays
 * it and moves on to the next, wrapping around. With three children, the fourth call reuses the
 * first.
 */
using UnityEngine;

public class PlaceParticles : MonoBehaviour {

	private ParticleSystem[] ParticleSystems;
	private int ParticlesIndex;

	void Start () 
	{
		SetStartVars ();
	}
	
	void SetStartVars()
	{
		//Assing systems
		ParticleSystems = new ParticleSystem[transform.childCount];
		int i = 0;
		foreach (Transform child in transform) {
			ParticleSystems [i] = child.GetComponent<ParticleSystem> ();
			i++;
		}
		//set emission off and stop
		for (int j = 0; j <= ParticleSystems.Length - 1; j++) {
			ParticleSystems [j].enableEmission = false;
			ParticleSystems [j].Stop ();
			ParticleSystems [j].gameObject.SetActive (false);
		}

	}

	public void SetParticleEffect(Vector2 particlesPosition)
	{
		PlaceNextParticles (particlesPosition);
		SetNextIndex ();
	}

	void PlaceNextParticles(Vector2 particlesPosition)
	{
		//If particles (being Children) are Set inactive they must be Set Active before enableEmission
		ParticleSystems [ParticlesIndex].gameObject.SetActive (true);
		// Only x and y move; the system keeps its own z.
		ParticleSystems[ParticlesIndex].transform.position = new Vector3(particlesPosition.x, particlesPosition.y, ParticleSystems[ParticlesIndex].transform.position.z);
		ParticleSystems [ParticlesIndex].enableEmission = true;
		ParticleSystems [ParticlesIndex].Play ();

	}

	void SetNextIndex(){
		//To cycle through particles
		if (ParticlesIndex < ParticleSystems.Length - 1) {
			ParticlesIndex++;
		} else {
			ParticlesIndex = 0;
		}
	}
}
