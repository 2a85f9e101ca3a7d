/*
 * Entering a trigger tagged groundCheck reports failure through guiController.fireFailed, which
 * ignores repeats.
 */
using UnityEngine;

public class groundCheck : MonoBehaviour {

	public controlScript guiController;
	


public void OnTriggerEnter(Collider coll) {
    if (coll.gameObject.tag == "groundCheck") 
		guiController.fireFailed();
}
}
