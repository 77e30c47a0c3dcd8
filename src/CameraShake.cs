/*
 * Shakes the camera by placing it at random offsets around the position the CameraController meant
 * it to have, with random small rotations, while an intensity value counts down to zero. Shake or
 * CustomShake set that intensity, its per-frame decay and a one-off zoom bump; Update then applies
 * and decays the shake each frame until the intensity is no longer positive.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour 
{
    private Vector3 originPosition;
    private Quaternion originRotation;
    private float shake_decay;
    private float shake_intensity;
    private Vector3 originRotationVector = Vector3.zero;
    public tk2dCamera CamScript;
    private Transform T;
    private Vector3 OriginalPos;

    public CameraController CamControllerScript;
  
    void Awake()
    {
        T = transform;
        // Only the z of this position is reused, so shaking never moves the camera in depth.
        OriginalPos = T.position;

        originRotationVector = originRotation.eulerAngles;
    }

	void Update ()
    {
        if (shake_intensity > 0)
        {
            // Jitter is added to the controller's intended position rather than the current one,
            // so offsets do not pile up from frame to frame.
            Vector3 pos = CamControllerScript.GetSupposedToBeCamPosition() + Random.insideUnitSphere * shake_intensity;

            T.rotation = Quaternion.AngleAxis(originRotationVector.z + Random.Range(-shake_intensity, shake_intensity)*.2f, Vector3.forward);

            T.position = new Vector3(pos.x, pos.y, OriginalPos.z);

            transform.rotation = new Quaternion(originRotation.x + Random.Range(-shake_intensity, shake_intensity) * .03f,
                                                originRotation.y + Random.Range(-shake_intensity, shake_intensity) * .03f,
                                                originRotation.z + Random.Range(-shake_intensity, shake_intensity) * .03f,
                                                originRotation.w + Random.Range(-shake_intensity, shake_intensity) * .03f);

            // Decay is per frame, not per second; with the default Shake values, 0.1 falls by
            // 0.005 per frame, so the shake lasts about 20 frames.
            shake_intensity -= shake_decay;
        }
	}

    public void Shake(float shakeMultiplier = 1f)
    {
        originPosition = T.position;
		originRotation = transform.rotation;
        // Replaces the rotation read above with no rotation, so the shake always centres on an
        // upright camera.
        originRotation = Quaternion.AngleAxis(0f, Vector3.forward);
        shake_intensity = .1f * shakeMultiplier;
        shake_decay = 0.005f;
        CamScript.ZoomFactor += 0.025f;
    }

    public void CustomShake(float shakeIntensity, float shakeDecay, float zoomAmount)
    {
        originPosition = T.position;
        originRotation = transform.rotation;
        originRotation = Quaternion.AngleAxis(0f, Vector3.forward);
        shake_intensity = shakeIntensity;
        shake_decay = shakeDecay;
        CamScript.ZoomFactor += zoomAmount;
    }
}
