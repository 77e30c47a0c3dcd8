/*
 * Keeps the camera centred between the two players while staying inside two limit markers, and
 * zooms out as the players move apart. Each physics step, FollowMovement finds the players'
 * midpoint, eases the camera toward it and eases the zoom factor toward a value set by their
 * distance. After StartEndOfLevelZoom is called, the camera instead eases onto the chosen
 * character and zooms in toward a fixed factor. GetSupposedToBeCamPosition exposes the last eased
 * follow position so a shake can jitter around it without drifting.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
    public GameObject P1Object;
    public GameObject P2Object;
    
    private GameObject EndZoomTarget;
    public tk2dCamera CamScript;
    /// <summary>
    /// Shared by the follow damping and the end-of-level damping, so switching modes carries the
    /// current camera speed over instead of stopping dead.
    /// </summary>
    private Vector3 velocity = Vector3.zero;
    public float dampTime = 0.5f;

    public GameObject CameraLimitUpRight;
    public GameObject CameraLimitDownLeft;

    private Vector3 CamFollowOffset = new Vector3(0f, 0f, 0f);

    //new rules
    private float MinZoomFactor = 0.8f;
    private float MaxZoomFactor = 1.0f;
    private float ZoomDampTime = 0.5f;
    private float ZoomVelocity = 0.01f;
    private float ZoomFactorOnLevelStart = 0.85f;

    private Vector3 SupposedToBeCamPosition;

    private bool LevelEndingZoomActivated;
    private float LevelEndTargetZoomFactor = 1.35f;
    private float LevelEndZoomVelocity = 0.1f;
    public Camera Cam;
    private GameObject LevelEndZoomTarget;

   void Start () 
   {
        SetStartVars();
   }
	
    void FixedUpdate()
    {
        FollowMovement();
    }

    public void StartEndOfLevelZoom(GameObject characterToZoomToInTheEnd)
    {
        LevelEndingZoomActivated = true;
        LevelEndZoomTarget = characterToZoomToInTheEnd;
    }
	private void FollowMovement()
    {
        float dist = Vector3.Distance(P1Object.transform.position, P2Object.transform.position); // distance between the 2 players
        Vector3 normDir = Vector3.Normalize(P2Object.transform.position - P1Object.transform.position); // the Normalized direction to the next target
	    // Half the distance along the unit direction from P1 lands on the midpoint; if both
	    // players overlap, the direction is zero and the result is P1's position.
	    Vector3 camOffsetPosition = dist * normDir / 2 + P1Object.transform.position; //move the target by half the distance between the two players, to be the middle of the 2 players.

        // Finds the world point at the screen centre at the target's depth; the difference from
        // the target is how far the camera must shift to centre it.
        Vector3 point = GetComponent<Camera>().WorldToViewportPoint(camOffsetPosition + CamFollowOffset);
        Vector3 delta = camOffsetPosition + CamFollowOffset - GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.5f, 0.5F, point.z));
        Vector3 destination = transform.position + delta;


        // Once set, the end zoom stays on for the life of this component and skips the map limits
        // below.
        if(LevelEndingZoomActivated)
        {
            GetComponent<Camera>().transform.position = Vector3.SmoothDamp(GetComponent<Camera>().transform.position, 
                                                                new Vector3(LevelEndZoomTarget.transform.position.x, LevelEndZoomTarget.transform.position.y, GetComponent<Camera>().transform.position.z), 
                                                                ref velocity, 0.075f);

            //Zoom Factor Change
            if (CamScript.ZoomFactor <= LevelEndTargetZoomFactor)
            {
                // Zoom eases in while below 1.35 and snaps to exactly 1.35 once it overshoots, so
                // the smoothing cannot oscillate around the target.
                CamScript.ZoomFactor = Mathf.SmoothDamp(CamScript.ZoomFactor,LevelEndTargetZoomFactor,ref LevelEndZoomVelocity, 0.5f);
            }
            else
            {
                CamScript.ZoomFactor = LevelEndTargetZoomFactor;
            }
        }
        else
        {

            // Restrict camera movement so it does not go outside the map
            if (destination.x > CameraLimitUpRight.transform.position.x)
            {
                destination.x = CameraLimitUpRight.transform.position.x;
            }
            else if(destination.x < CameraLimitDownLeft.transform.position.x)
            {
                destination.x = CameraLimitDownLeft.transform.position.x;
            }

            if (destination.y > CameraLimitUpRight.transform.position.y)
            {
                destination.y = CameraLimitUpRight.transform.position.y;
            }
            else if (destination.y < CameraLimitDownLeft.transform.position.y)
            {
                destination.y = CameraLimitDownLeft.transform.position.y;
            }

            // Stored before assignment so the shake script can read this un-jittered position.
            SupposedToBeCamPosition = Vector3.SmoothDamp(transform.position, destination, ref velocity, dampTime);
            transform.position = SupposedToBeCamPosition;          

            // Wider gaps give smaller zoom values; with players 5 apart this is 2, clamped to 1.0;
            // at 12.5 apart it is 0.8; beyond that it stays at 0.8. With the players exactly
            // together the division gives infinity, which also clamps to 1.0.
            float prelimZoom = 10f / dist;
            float newZoomValue;
     
            if(prelimZoom > MaxZoomFactor)
            {
                newZoomValue = MaxZoomFactor;
            }
            else if(prelimZoom < MinZoomFactor)
            {
                newZoomValue = MinZoomFactor;
            }
            else
            {
                newZoomValue = prelimZoom;
            }

            //Zoom Factor Change
            CamScript.ZoomFactor = Mathf.SmoothDamp(CamScript.ZoomFactor,newZoomValue,ref ZoomVelocity,ZoomDampTime);
        }
    }

    /// <summary>
    /// Only refreshed during normal following; during the end zoom it keeps the last follow
    /// position.
    /// </summary>
    public Vector3 GetSupposedToBeCamPosition()
    {
        return SupposedToBeCamPosition;
    }

    /// <summary>
    /// Sets the zoom used before the first FollowMovement step starts easing it.
    /// </summary>
    void SetStartVars()
    {
        CamScript.forceResolutionInEditor = false;

        CamScript.ZoomFactor = ZoomFactorOnLevelStart;
    }
}
