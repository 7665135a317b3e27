/*
 * Drives the camera each LateUpdate from the static Snake game flags. On the menu it orbits the
 * target, adding one degree of yaw per frame; during play or after game over it orbits under mouse
 * drag when SmartCam is false or, when SmartCam is true, eases toward a fixed pose chosen by
 * Snake.currFloor. Orbit angles start from the transform in Start and persist between frames, and
 * drag velocities decay each frame. SmartCam is static and is flipped by the c key in Music.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse drag Orbit with zoom")]
public class CameraOrbit : MonoBehaviour
{
    /// <summary>
    /// Orbit center; both orbit branches and the SmartCam branch do nothing while it is unassigned.
    /// </summary>
    public Transform target;
    public GameObject snakeHead;
    public float distance = 40.0f;
    /// <summary>
    /// Yaw drag gain, also scaled by distance, so at distance 40 one unit of Mouse X adds
    /// 0.5*40*0.02 = 0.4 degrees of yaw velocity.
    /// </summary>
    public float xSpeed = 0.50f;
    public float ySpeed = 5.0f;


    /// <summary>
    /// Limits for the pitch angle rotationXAxis, applied through ClampAngle.
    /// </summary>
    public float yMinLimit = -80f;
    public float yMaxLimit = 80f;



    /// <summary>
    /// With these defaults the scroll wheel can only move distance between 40 and 50.
    /// </summary>
    public float distanceMin = 40f;
    public float distanceMax = 50f;

	/// <summary>
	/// Static, so one flag is shared by every instance; true selects the fixed per-floor poses,
	/// false the mouse-drag orbit.
	/// </summary>
	public static bool SmartCam;

    /// <summary>
    /// Multiplies Time.deltaTime in the velocity decay; at 60 fps and 2, velocity loses about 3.3
    /// percent per frame.
    /// </summary>
    public float smoothTime = 2f;

    private float rotationYAxis = 0.0f;
    private float rotationXAxis = 0.0f;

    private float velocityX = 0.0f;
    private float velocityY = 0.0f;


    // Use this for initialization
    void Start ()
    {
		SmartCam = true;
        // Seeding the angles from the current rotation keeps the first orbit frame from snapping
        // to zero rotation.
        Vector3 angles = transform.eulerAngles;
        rotationYAxis = angles.y;
        rotationXAxis = angles.x;

        // Make the rigid body not change rotation
        if (GetComponent<Rigidbody>())
        {
            GetComponent<Rigidbody>().freezeRotation = true;
        }
    }

    void LateUpdate ()
    {
        if (Snake.onMenu)
        {
            // The spin is per frame, not per second, so its speed follows the frame rate.
            rotationYAxis += 1;
			if (target)
			{
				
				// No mouse input is read here, so velocity left over from a drag keeps adding
				// until it decays.
				rotationYAxis += velocityX;
				rotationXAxis -= velocityY;
				rotationXAxis = ClampAngle(rotationXAxis, yMinLimit, yMaxLimit);
				Quaternion rotation = Quaternion.Euler(rotationXAxis, rotationYAxis, 0);
				
				// Each wheel unit moves 5 units: distance 40 with wheel -1 gives 45, while wheel
				// +1 gives 35, clamped back to 40.
				distance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel")*5, distanceMin, distanceMax);
				
				Vector3 negDistance = new Vector3(0.0f, 0.0f, -distance);
				// Rotating (0,0,-distance) places the camera behind the target along its own look
				// direction, so it always faces the target.
				Vector3 position = rotation * negDistance + target.position;
				
				transform.rotation = rotation;
				transform.position = position;
				velocityX = Mathf.Lerp(velocityX, 0, Time.deltaTime*smoothTime);
			}
        }



	if (Snake.gameAwake || Snake.gameOver) {
	if (target && SmartCam == false) 
		{

		if (Input.GetMouseButton(0))
			{
				// Yaw velocity is scaled by distance while pitch velocity is not.
				velocityX += xSpeed * Input.GetAxis("Mouse X") * distance * 0.02f;
				velocityY += ySpeed * Input.GetAxis("Mouse Y") * 0.02f;
			}

			rotationYAxis += velocityX;
			rotationXAxis -= velocityY;


			rotationXAxis = ClampAngle(rotationXAxis, yMinLimit, yMaxLimit);

			Quaternion rotation = Quaternion.Euler(rotationXAxis, rotationYAxis, 0);

			distance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel")*5, distanceMin, distanceMax);
			
			Vector3 negDistance = new Vector3(0.0f, 0.0f, -distance);
			Vector3 position = rotation * negDistance + target.position;
			
			transform.rotation = rotation;
			transform.position = position;
			// Lerping toward zero gives exponential decay, so a released drag slows smoothly
			// instead of stopping at once.
			velocityX = Mathf.Lerp(velocityX, 0, Time.deltaTime*smoothTime);
			velocityY = Mathf.Lerp(velocityY, 0, Time.deltaTime*smoothTime);


		}



	// Skipped on the menu so the menu spin is not overridden by the floor poses.
	if (target && SmartCam == true && !Snake.onMenu) 
		{
				
		if (Snake.currFloor == 1)
			{
				// A Lerp factor of 4*deltaTime closes about a fifteenth of the remaining gap per
				// frame at 60 fps, so the camera eases in rather than jumping.
				transform.position = Vector3.Lerp (transform.position, new Vector3 (0.0f, 30f, -26f), 4 * Time.deltaTime);
				transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.Euler(50,0,0), 4 * Time.deltaTime);		
			}

		else if (Snake.currFloor == 2)
			{
				transform.position = Vector3.Lerp (transform.position, new Vector3 (0.0f, 2f, -40), 4 * Time.deltaTime);
				transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.Euler(5,0,0), 4 * Time.deltaTime);		
			}

		else if (Snake.currFloor == 3)
			{
				transform.position = Vector3.Lerp (transform.position, new Vector3 (0.0f, -40f, -7.5f), 4 * Time.deltaTime);
				transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.Euler(280,0,0), 4 * Time.deltaTime);		
			}

		else if (Snake.currFloor == 5)
			{
				transform.position = Vector3.Lerp (transform.position, new Vector3 (-40f, 2f, 0f), 4 * Time.deltaTime);
				transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.Euler(5,90,0), 4 * Time.deltaTime);		
			}

		else if (Snake.currFloor == 6)
			{
				transform.position = Vector3.Lerp (transform.position, new Vector3 (40f, 2f, 0f), 4 * Time.deltaTime);
				transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.Euler(5,270,0), 4 * Time.deltaTime);		
			}

		else if (Snake.currFloor == 4)
			{
				transform.position = Vector3.Lerp (transform.position, new Vector3 (0.0f, 2f, 40f), 4 * Time.deltaTime);
				transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.Euler(5,180,0), 4 * Time.deltaTime);		
			}
		}
	}
    }


    /// <summary>
    /// Wraps only once: 370 becomes 10 and -400 becomes -40; the result is then clamped, so with
    /// the defaults 100 ends as 80.
    /// </summary>
    public static float ClampAngle (float angle, float min, float max)
    {
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp (angle, min, max);
    }
}
