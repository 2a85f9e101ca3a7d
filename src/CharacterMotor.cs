using UnityEngine;

/// <summary>
/// Moves its object by the input that FPSInputController writes each frame, and jumps while
/// inputJump is held on the ground, falling back under gravity to the height it stood at.
/// </summary>
public class CharacterMotor : MonoBehaviour {

	public Vector3 inputMoveDirection = Vector3.zero;
	public bool inputJump = false;

	public float speed = 6.0f;
	public float jumpSpeed = 8.0f;
	public float gravity = 20.0f;

	private float groundHeight;
	private float verticalSpeed = 0.0f;
	private bool grounded = true;

	public void Start () {
		groundHeight = transform.position.y;
	}

	public void Update () {
		if (grounded && inputJump)
		{
			verticalSpeed = jumpSpeed;
			grounded = false;
		}

		var position = transform.position + inputMoveDirection * speed * Time.deltaTime;

		if (!grounded)
		{
			verticalSpeed -= gravity * Time.deltaTime;
			position.y += verticalSpeed * Time.deltaTime;
			if (position.y <= groundHeight)
			{
				position.y = groundHeight;
				verticalSpeed = 0;
				grounded = true;
			}
		}

		transform.position = position;
	}
}
