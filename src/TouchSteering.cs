/*
 * Drives a touch steering wheel: a repeating timer raycasts touches from camToUse, and while one
 * hits this object, the hit point's angle around the wheel is added to angleSum, clamped to
 * ±MAX_ROTATION. On release the sum springs back toward zero. Each tick the sum rotates the wheel
 * around z and is scaled into normalizedTurn.
 */
using UnityEngine;


public class TouchInfos{
	 
	public bool isTouched;
	public RaycastHit hitInfo;
	public Touch touchInfo;
	
	public TouchInfos(bool touched, RaycastHit hit, Touch touch)
	
	{
		isTouched = touched;
		hitInfo = hit;
		touchInfo = touch;
}	
	
	/// <summary>
	/// Used for the no-hit case; hitInfo and touchInfo keep their default values.
	/// </summary>
	public TouchInfos(bool  touched)
	{
		isTouched = touched;
	
	}


}


public class TouchSteering : MonoBehaviour {
    
	public Camera camToUse;
	   /// <summary>
	   /// Zero means no drag is in progress, so the first hit of a drag seeds previousAngle instead
	   /// of adding to the sum.
	   /// </summary>
	   private float firstAngle;
    private float previousAngle;
    private float angleSum;
    public float normalizedTurn;
    
    
    public int MAX_ROTATION = 360;
    
    private float SPRING = 0.9f;
    private Transform myTransform;
    /// <summary>
    /// Fixed at 1/360 whatever MAX_ROTATION is, so normalizedTurn spans -1 to 1 only while
    /// MAX_ROTATION stays 360.
    /// </summary>
    private float ONE_UPON_MAX_ROTATION = 1f / 360;
    
    
    	// Use this for initialization
	public void Start () {
    	
    	myTransform = transform;
    	
		InvokeRepeating("RotateWheelIfTouched",0.1f,0.033333335f);
	}

    
    
    public virtual  void  RotateWheelIfTouched (){
    	
   	var	hitInfo  =  new RaycastHit();
   		var isObjTouched  =  isGameObjectTouched(gameObject.name);
   		if (isObjTouched.isTouched == true)
   		{
   		hitInfo = isObjTouched.hitInfo;
   		
   		
   		
      // Hits within 0.02 of the pivot are skipped, because there the angle swings widely for tiny
      // finger moves.
      if (Vector3.Distance (hitInfo.point, myTransform.position) > 0.02f)
      {
       
        if (firstAngle == 0)
        {
            firstAngle = Mathf.Atan2(hitInfo.point.x - myTransform.position.x, hitInfo.point.y - myTransform.position.y) * Mathf.Rad2Deg;
            
            // Atan2(dx, dy) measures from the wheel's up axis in -180..180; adding 360 and taking
            // the modulo maps it to 0..360, so -90 becomes 270.
            previousAngle = (360 + firstAngle) % 360;
        }
        else
        {
            var angle = Mathf.Atan2(hitInfo.point.x - myTransform.position.x, hitInfo.point.y - myTransform.position.y) * Mathf.Rad2Deg;
            var currentAngle = (360 + angle) % 360;        
            
            // Solving issue of jumping around 0 degree
            if (Mathf.Abs(currentAngle-previousAngle) > 300)
            {
                // Crossing 0 from 359 to 1 gives -358; adding 360 yields +2. From 1 to 359 it gives
                // +358; taking 360 yields -2.
                if (currentAngle-previousAngle < 0)
                    angleSum += 360 + currentAngle-previousAngle;
                else
                    angleSum += currentAngle-previousAngle - 360;
            }
            else
                angleSum += currentAngle-previousAngle;
            
            angleSum = Mathf.Clamp(angleSum, -MAX_ROTATION, MAX_ROTATION);
            
            previousAngle = currentAngle;
        }
      }
    }
    else
    {
        firstAngle = 0;
        previousAngle = 0;
        
        // A released wheel decays by 0.9 per tick and snaps to 0 under one degree: from 360 that
        // takes 56 ticks, about 1.9 s at the 1/30 s rate.
        angleSum *= SPRING;
        
        if (Mathf.Abs(angleSum) < 1)
            angleSum = 0;
        
   
    }
   
   	normalizedTurn = angleSum * ONE_UPON_MAX_ROTATION;
   	
    myTransform.eulerAngles = new Vector3(0,0, -angleSum);
}

   public virtual TouchInfos isGameObjectTouched(string objName){
  
    foreach (Touch t in Input.touches){
  
 		Vector2 touchPosition = t.position;
 		
 		Ray ray = camToUse.ScreenPointToRay(touchPosition);
      RaycastHit hit;
        
    if(Physics.Raycast (ray, out hit)) {
        
        // Only the nearest collider along the ray counts, and it is matched by name, so any object
        // sharing the wheel's name also matches.
        if(hit.collider.gameObject.name == objName)
        
        {
        
          return new TouchInfos(true, hit, t);
        }
        
    }
 
    }
    
    return new TouchInfos(false);
    }
 
 
    public virtual  bool checkTouch (Vector2 position){
    	 
 
    foreach (Touch t in Input.touches)
        {
        
        
 		
 		// Casts from the given position; only a hit on the wheel itself counts. With no touches it
 		// returns false.
 		Ray ray = camToUse.ScreenPointToRay(position);
      RaycastHit hit;
 
    if(Physics.Raycast (ray, out hit) && hit.collider.gameObject.name == gameObject.name)
        return true;
    
    
  
    }
    
    return  false;
    }
            
}
