using UnityEngine;

/// <summary>
/// Moves this layer at a fraction of camera motion and recycles children past the left edge.
/// </summary>
public class MoveHorizonBG : MonoBehaviour {


	//Variables

	//ParallaxConfig
	public float ParallaxOffsetX = 1.2f;
	public float ParallaxOffsetY = 1.2f;
	/// <summary>
	/// Objects leaving the left by this much jump forward by twice it.
	/// </summary>
	public float MoveAheadAmount; //Value to move all BG Objects ahead when needed. Proportional to Cam's test viewport width. (Mov 10 for cam with length of 20 in test viewport)

	/// <summary>
	/// Read in Awake, so it must be assigned before the object wakes.
	/// </summary>
	public Transform CamT; //Cam MUST be asigned from Level prefab in inspector! IT is important for a Higher Order Script!

	//Common
	private GameObject[] BGObjects;
	private int NextObjectToMoveIndex;
	private float OriginalPosX;
	private float OriginalPosY;
	private Transform t;
	private float CurrentLeftLimit;



	//Execution Functions
	void Awake()
	{
		SetStartVars();
		// Starting left limit; it is set but not read by the shown code.
		CurrentLeftLimit = MoveAheadAmount * -1;
	}

	void Update()
	{
		MoveBGObjects ();
		MoveBGObjectsAhead ();

	}


	//Specific Functions
	void SetStartVars()
	{
		t = transform; //Cache transform
		OriginalPosX = CamT.position.x;//Set OGVars
		OriginalPosY = CamT.position.y;
		//Populate Objs array using the position defined in inspector, and accounting for amount of children
		BGObjects = new GameObject[transform.childCount];
		int i = 0;
		foreach (Transform child in transform) {
			BGObjects [i] = child.gameObject;
			i++;
		}
		SetNextObjectToMove ();
	}
		
	void MoveBGObjects()
	{
		//Move parallax layers background
		if (ParallaxOffsetX == 0 && ParallaxOffsetY != 0) {
			// Dividing by the offset slows the layer: 1.2 moves 10 camera units as about 8.3.
			t.position = new Vector3 (t.position.x, (CamT.position.y - OriginalPosY) / ParallaxOffsetY, t.position.z);
		} else if (ParallaxOffsetY != 0) {
			// With X offset 0 and Y offset 0 the X division runs by zero.
			t.position = new Vector3 ( (CamT.position.x - OriginalPosX) / ParallaxOffsetX, (CamT.position.y - OriginalPosY) / ParallaxOffsetY, t.position.z);
		} else {
			t.position = new Vector3 ( (CamT.position.x - OriginalPosX) / ParallaxOffsetX, t.position.y, t.position.z);
		}

	}


	void MoveBGObjectsAhead()
	{
		// Only the leftmost child is checked, one recycle per frame at most.
		if (BGObjects [NextObjectToMoveIndex].transform.position.x < CamT.position.x - MoveAheadAmount) {
			// Moves in local space by twice MoveAheadAmount, so children should be spaced to fill
			// that span.
			BGObjects [NextObjectToMoveIndex].transform.localPosition = new Vector3 (BGObjects [NextObjectToMoveIndex].transform.localPosition.x + (MoveAheadAmount * 2), BGObjects [NextObjectToMoveIndex].transform.localPosition.y, BGObjects [NextObjectToMoveIndex].transform.localPosition.z);
			SetNextObjectToMove ();
		}
	}




	/// <summary>
	/// Picks the child with the smallest local x; ties keep the current index.
	/// </summary>
	void SetNextObjectToMove()
	{
		for (int i = 0; i < BGObjects.Length; i++) {
			if (BGObjects [i].transform.localPosition.x < BGObjects [NextObjectToMoveIndex].transform.localPosition.x) {
				NextObjectToMoveIndex = i;
			}
		}
	}
}
