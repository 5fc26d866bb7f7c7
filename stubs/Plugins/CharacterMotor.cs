// Stand-in for the CharacterMotor script that drives a CharacterController (outside code, not here):
// steers the velocity toward inputMoveDirection * maxForwardSpeed, pulls down with gravity, jumps on inputJump.
using UnityEngine;

public class CharacterMotor : MonoBehaviour
{
	public class CharacterMotorMovement
	{
		public float maxForwardSpeed = 10f;
		public float maxGroundAcceleration = 30f;
		public float maxAirAcceleration = 20f;
		public float gravity = 20f;
		public float maxFallSpeed = 30f;
		public Vector3 velocity;
		public Vector3 frameVelocity;
		public Vector3 hitPoint;
		public Vector3 lastHitPoint = new Vector3(Mathf.Infinity, 0, 0);
	}

	public class CharacterMotorJumping
	{
		public bool enabled = true;
		public float baseHeight = 1.5f;
	}

	public class CharacterMotorMovingPlatform
	{
		public bool enabled = true;
		public Transform activePlatform;
		public bool newPlatform;
	}

	public class CharacterMotorSliding
	{
		public bool enabled = true;
		public float slidingSpeed = 15f;
	}

	public bool canControl = true;
	public Vector3 inputMoveDirection = Vector3.zero;
	public bool inputJump;
	public bool grounded;
	public CharacterMotorMovement movement = new CharacterMotorMovement();
	public CharacterMotorJumping jumping = new CharacterMotorJumping();
	/// <summary>
	/// Update here reads only canControl, inputMoveDirection, inputJump and the movement and
	/// jumping fields. The movingPlatform and sliding settings are never read, whereas Unity's
	/// CharacterMotor script carries the character along on moving platforms and slides it down
	/// steep slopes.
	/// </summary>
	public CharacterMotorMovingPlatform movingPlatform = new CharacterMotorMovingPlatform();
	public CharacterMotorSliding sliding = new CharacterMotorSliding();

	CharacterController controller;

	void Update()
	{
		if (controller == null)
			controller = GetComponent<CharacterController>();
		float dt = Time.deltaTime;
		Vector3 v = movement.velocity;
		Vector3 desired = canControl ? inputMoveDirection * movement.maxForwardSpeed : Vector3.zero;
		Vector3 change = new Vector3(desired.x - v.x, 0, desired.z - v.z);
		float maxChange = (grounded ? movement.maxGroundAcceleration : movement.maxAirAcceleration) * dt;
		if (change.magnitude > maxChange)
			change = change.normalized * maxChange;
		v += change;
		if (grounded && inputJump && jumping.enabled && canControl)
		{
			v.y = Mathf.Sqrt(2 * jumping.baseHeight * movement.gravity);
			grounded = false;
		}
		else
		{
			v.y = Mathf.Max(v.y - movement.gravity * dt, -movement.maxFallSpeed);
		}
		movement.frameVelocity = v;
		controller.Move(v * dt);
		grounded = controller.isGrounded;
		if (grounded && v.y < 0)
			v.y = 0;
		movement.velocity = v;
	}

	public bool IsGrounded() { return grounded; }
}
