/*
 * Places the camera behind cameraTarget each frame. It first sets a rotation from the start angles
 * and a distance clamped between MinViewDistance and MaxViewDistance. It then eases localPosition
 * toward a point 2 units above and 6 behind the target and turns to face it.
 */
using UnityEngine;

public class camFollow : MonoBehaviour
{
	public Transform cameraTarget;
	private float y;
	private float x;
	public float MaxViewDistance = 25.0f;
	public float MinViewDistance = 10.0f;
	public int ZoomRate = 20;
	private float DesiredDistance;
	private float CorrectedDistance;
	private float CamDistance = 3.0f;
	private Vector3 defaultpos;
	int HorizontalSpeed =5;
	int VerticalSpeed =2;
	private bool once=true;
	void Start ()
	{
		Vector3 euler = transform.localEulerAngles;
		x = euler.x;
		y = euler.y;
	}

	// Update is called once per frame
	void Update ()
	{
		
		Quaternion rotation = Quaternion.Euler (x,y , 0f);
		// Scroll zoom scales with the current distance. Since DesiredDistance starts at 0, the
		// first frame only clamps it up to MinViewDistance (10).
		DesiredDistance = DesiredDistance - Input.GetAxis ("Mouse ScrollWheel") * Time.deltaTime * ZoomRate * Mathf.Abs (DesiredDistance);
		DesiredDistance = Mathf.Clamp (DesiredDistance, MinViewDistance, MaxViewDistance);
		CorrectedDistance = DesiredDistance;
		Vector3 position = cameraTarget.localPosition - (rotation * Vector3.forward * DesiredDistance);
		transform.rotation = rotation;
		transform.position = position;

	
		defaultpos = new Vector3 (cameraTarget.localPosition.x, cameraTarget.localPosition.y+2f, cameraTarget.localPosition.z-6f);
		transform.localPosition = Vector3.Lerp (transform.localPosition, defaultpos, 2*Time.deltaTime);
		transform.LookAt (cameraTarget.position);
	}
	static float ClampAngle (float angle, float min, float max)
	{
		if (angle < -360F)
			angle += 360F;
		if (angle > 360F)
			angle -= 360F;
		return Mathf.Clamp (angle, min, max);
	}
}
