using UnityEngine;
using System;

[AddComponentMenu("Camera-Control/Mouse Orbit")]
public class cabCam : MonoBehaviour {

	public Transform target;
	public float distance = 6.0f;
	
	public float xSpeed = 20.0f;
	public float ySpeed = 20.0f;

	public int yMinLimit = 30;
	public int yMaxLimit = 90;
	
	private float x = 0.0f;
    private float y = 0.0f;
	public int min =6;
	public int max = 8;
	
	private int xsign = 1;
	
		public TouchSteering steeringWheel;
	private Touch mobileTouch;
	
		
		
	
    // Use this for initialization
    public void Start () {
		
        var angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;
		
		 var rotation = Quaternion.Euler(y, x, 0);
        var position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;
       
       
        transform.rotation = rotation;
        transform.position = position;
	
    }
	
    public void Update () {
		
	var cameraUp = 	transform.TransformDirection(Vector3.up);
	var targetUp = target.transform.TransformDirection (Vector3.up);
	
	
		
		// When the camera's up points against the target's up, horizontal drag is inverted so the
		// orbit still follows the finger.
		if (Vector3.Dot(cameraUp, targetUp) < 0)
		xsign = -1;
		else
		xsign = 1;
		

		foreach(Touch touch in Input.touches)
	{
		mobileTouch = touch;
		
		
				// If a finger is touching the screen and not over a user interface object, rotate the camera
		if (touch.phase == TouchPhase.Moved && !guiHit() && Time.timeScale == 1)
			
		{
			var delta = FixedTouchDelta(touch);
			
            // The 0.02 factor scales pixels to degrees; with xSpeed 20 a 10-pixel drag turns 4
            // degrees.
            x += xsign * delta.x * xSpeed * 0.02f;
            y -= delta.y * ySpeed * 0.02f;

         	// Keeps pitch between 30 and 90 degrees so the camera stays above the car.
         	y = Mathf.Clamp(y, yMinLimit, yMaxLimit);
			
			var rotation = Quaternion.Euler(y, x, 0);
			var position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;
			
			transform.rotation = rotation;
       		 transform.position = position;
			
		}
		
	}
	
	
	
			// Above 60 degrees pitch the camera drifts out 0.1 per frame, otherwise in, always
			// held within min and max.
			if (y > 60)
			distance += 0.1f;
			else
			distance -= 0.1f;
        distance = Mathf.Clamp(distance, min, max);




		
    }
	
	public virtual  Vector2 FixedTouchDelta( Touch aTouch ){
        // DO NOT USE Input.touchCount or Input.touches.Length as we could be called twice per frame in which
        // case this method will be useless as tch vector will be zero always.
        var frameDuration = Time.deltaTime / aTouch.deltaTime;
        // A zero touch deltaTime gives infinity or NaN; fall back to the raw delta.
        if(frameDuration == 0 || Single.IsNaN(frameDuration) || Single.IsInfinity(frameDuration)) frameDuration = 1;
        return aTouch.deltaPosition * frameDuration;
    }
	

	public virtual  bool guiHit (){
	// Reads the last touch stored in the loop, so Update must assign mobileTouch before calling
	// this.
	return (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(mobileTouch.fingerId) || steeringWheel.checkTouch(mobileTouch.position));
	}
	
	
}
