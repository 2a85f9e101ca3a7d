/*
 * A collision with an object tagged redplane reports failure through guiController.fireFailed.
 */
using UnityEngine;

public class hitSomething : MonoBehaviour {
	
	public controlScript guiController;
	

	public void OnCollisionEnter (Collision collision) {
	    if (collision.gameObject.tag  == "redplane" )
			guiController.fireFailed();
	
	}
}
