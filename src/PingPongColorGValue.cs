using UnityEngine;

public class PingPongColorGValue : MonoBehaviour {
	private float OriginalG;
	private float ChangeAmount = 1f;
	public float ChangeAmountMax = 0.1f;
	public float TimeScale = 0.1f;
	private SpriteRenderer sp;

	//PingPongs the Color G values of sp from its original G up to a max specified amount, with the speed  of the time scale. 

	void Awake () 
	{
		sp = GetComponent<SpriteRenderer> ();
		OriginalG = sp.color.g;
	}

	void Update()
	{
		// With the defaults the ping-pong stays in 0..0.1, so G rises by at most about 0.03.
		ChangeAmount = Hermite (Mathf.PingPong (Time.realtimeSinceStartup * TimeScale, ChangeAmountMax)); 
		// Alpha is reset to 1 by the three-argument Color constructor.
		sp.color = new Color (sp.color.r, OriginalG + ChangeAmount, sp.color.b);
	}


	/// <summary>
	/// Smoothstep on t; it only stays within 0..1 when t is in that range.
	/// </summary>
	private float Hermite(float t)
	{
		return t * t * t * (-2.0f) + t * t * 3.0f;
	}
}
