using UnityEngine;

[AddComponentMenu("Character/FPS Input Controller")]
[RequireComponent(typeof(CharacterMotor))]
public class  FPSInputController : MonoBehaviour 
{
	
	/// <summary>
	/// Cached once in Awake; RequireComponent guarantees the motor exists on this object.
	/// </summary>
	private CharacterMotor motor;
	public void Awake()
	{
		motor = (CharacterMotor)GetComponent(typeof(CharacterMotor));
	}
	
	public void Update()
	{
			// Get the input vector from kayboard or analog stick
			Vector3 directionVector = new Vector3(Input.GetAxis("Horizontal"),0, Input.GetAxis("Vertical"));
			
			if (directionVector != Vector3.zero)
			{
				// Get the length of the directon vector and then normalize it
				// Dividing by the length is cheaper than normalizing when we already have the length anyway
				float directionLength = directionVector.magnitude;
				// Safe because the zero vector is excluded above; dividing gives a unit vector.
				directionVector = directionVector / directionLength;
				
				// Make sure the length is no bigger than 1
				directionLength = Mathf.Min(1, directionLength);
				
				// Make the input vector more sensitive towards the extremes and less sensitive in the middle
				// This makes it easier to control slow speeds when using analog sticks
				directionLength = directionLength * directionLength;
				
				// Multiply the normalized direction vector by the modified length
				directionVector = directionVector * directionLength;
			}
			
			// Apply the direction to the CharacterMotor
			motor.inputMoveDirection = transform.rotation * directionVector;
			// Jump is held while the button is down, not only on the press frame.
			motor.inputJump = Input.GetButton("Jump");
			
	}
}
