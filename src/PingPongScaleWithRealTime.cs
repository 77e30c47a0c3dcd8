using UnityEngine;

public class PingPongScaleWithRealTime : MonoBehaviour {
	private Vector3 OriginalScale;
	private float ScaleAmount = 1f;
	public float ScaleAmountMax = 0.1f;
	public float TimeScale = 0.1f;

	//PingPongs the scale from the Original value up to a max specified amount, with the speed of the time scale. 

	void Awake () 
	{
		OriginalScale = transform.localScale;
	}

	void Update () 
	{
		// Real time is used so the pulse continues while the game is paused.
		ScaleAmount = Hermite (Mathf.PingPong (Time.realtimeSinceStartup * TimeScale, ScaleAmountMax));
		transform.localScale = new Vector3 (OriginalScale.x + ScaleAmount, OriginalScale.y + ScaleAmount, OriginalScale.z);
	}


	/// <summary>
	/// Smoothstep easing; small inputs give small results, 0.1 maps to 0.028.
	/// </summary>
	private float Hermite(float t)
	{
		return t * t * t * (-2.0f) + t * t * 3.0f;
	}
}
