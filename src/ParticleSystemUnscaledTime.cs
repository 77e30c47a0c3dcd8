/*
 * Steps the particle system by real frame time, ignoring Time.timeScale slowdowns.
 */
using UnityEngine;

public class ParticleSystemUnscaledTime : MonoBehaviour {

	ParticleSystem ps;

	void Start()
	{
		ps = GetComponent<ParticleSystem> ();
	}
		
	
	void Update()
	{
		ps.Simulate(Time.unscaledDeltaTime, true, false);
	}
}
