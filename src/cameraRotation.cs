using UnityEngine;
using System;

[AddComponentMenu("Camera-Control/Mouse Orbit")]
public class cameraRotation : MonoBehaviour {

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
	
	
		
		// Inverts horizontal drag when the camera is upside down relative to the target.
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
			
            // 0.02 converts pixels to degrees; a 10-pixel drag with speed 20 turns 4 degrees.
            x += xsign * delta.x * xSpeed * 0.02f;
            y -= delta.y * ySpeed * 0.02f;

         	y = Mathf.Clamp(y, yMinLimit, yMaxLimit);
			
			var rotation = Quaternion.Euler(y, x, 0);
			var position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;
			
			transform.rotation = rotation;
       		 transform.position = position;
			
		}
		
	}
	
	
	
			// Distance eases between min and max by 0.1 per frame depending on pitch.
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
        // Guards against division by a zero touch deltaTime.
        if(frameDuration == 0 || Single.IsNaN(frameDuration) || Single.IsInfinity(frameDuration)) frameDuration = 1;
        return aTouch.deltaPosition * frameDuration;
    }
	

	public virtual  bool guiHit (){
		// Unlike cabCam, only UI elements block orbiting here; there is no steering wheel check.
		return (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(mobileTouch.fingerId));
	}
	
	
	
	

}
