/*
 * A collider tagged ParkingTrigger entering this trigger reports success through
 * controllerGui.fireDone; the controller reads nextLevelName.
 */
using UnityEngine;

public class Parkingspace : MonoBehaviour {

	public string nextLevelName;
	public controlScript controllerGui;
	


public void OnTriggerEnter(Collider coll) {
    if (coll.tag == "ParkingTrigger")
		controllerGui.fireDone();
}
}
