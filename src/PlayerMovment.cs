/*
 * Moves a CharacterController each frame from input. The axes give a local horizontal move at walk
 * or sprint speed, gravityValue carries vertical speed between frames, and a timed wall-run
 * suspends gravity while the camera eases into a tilt toward the wall normal. Collision flags and
 * velocity left by the previous Move call decide when a wall-run starts and ends, and
 * OnControllerColliderHit supplies the wall normal for the tilt. Fall speed is clamped before the
 * final Move.
 */
using UnityEngine;

public class PlayerMovment : MonoBehaviour 
{
	#region public
	public float horizontalSpeed;
	public float verticalSpeed;
	public float jumpHeigt;
	public float gravity;
	public float maxFallSpeed;
	public float sprintSpeed;
	public float wallRunTime;
	public float wallRunCoolDown;
	public float cameraRotateAmount;
	public float cameraRotateSpeed;
	#endregion
	
	#region private
	CharacterController charCon;
	int jumps;
	Vector3 move;
	/// <summary>
	/// Vertical speed in units per second, positive up. It is zeroed on the ground and lowered by
	/// gravity*deltaTime in the air, so gravity 20 at 0.02 s per frame lowers it by 0.4 each frame.
	/// </summary>
	float gravityValue;
	bool sprinting;
	float wallRunTimer;
	float wallRunCoolDownTimer;
	bool isWallRunning;
	Vector3 currentWallNormal;
	float camRotateValue;
	float camRotateValueV;
	float currentCamRotation;
	
	/// <summary>
	/// Unused; jumping only checks isGrounded.
	/// </summary>
	int maxJumps = 1;
	bool gravityEnabled = true;
	#endregion
	
	void Start ()
	{
		charCon = GetComponent<CharacterController>();
	}

	void Update () 
	{
		//Basic movment 
		float x = Input.GetAxis("Horizontal");
		float y = Input.GetAxis("Vertical");
		move = new Vector3(x * horizontalSpeed, 0, y * verticalSpeed);
		
		//Sprint check
		if (Input.GetButton("Sprint") && charCon.isGrounded) 
		{
			sprinting = true;
		}
		if (charCon.isGrounded && Input.GetButton("Sprint") == false) 
		{
			sprinting = false;
		}
		
		//Sprint move
		if (sprinting)
			move = new Vector3(x * sprintSpeed, 0, y * sprintSpeed);
		
		//Gravity Check
		if (charCon.isGrounded) 
		{
			gravityValue = 0;
			// On the ground, steep slopes and one-unit steps are walkable; in the air both limits
			// are narrowed.
			charCon.slopeLimit = 90;
			charCon.stepOffset = 1;
		} 
		else 
		{
			if (gravityEnabled)
				gravityValue -= gravity * Time.deltaTime;
			charCon.slopeLimit = 45;
			charCon.stepOffset = .1f;
		}
		
		//Jump Check
		if (Input.GetButton ("Jump") && charCon.isGrounded) 
		{
			// Jumping sets the upward speed directly, so jumpHeigt acts as a launch velocity
			// rather than a height.
			gravityValue = jumpHeigt;
		}	
		
		//Wall-Running Check
		if (charCon.collisionFlags == CollisionFlags.CollidedSides && !charCon.isGrounded && sprinting && !isWallRunning && wallRunCoolDownTimer <= 0) 
		{
			isWallRunning = true;
			wallRunTimer = wallRunTime;
		}
		
		if (isWallRunning) 
		{
			//Wall-Running stuff
			gravityValue = 0;
			gravityEnabled = false;
			currentCamRotation = 1;

			if (Input.GetButtonDown("Jump")) 
			{
				wallRunCoolDownTimer = wallRunCoolDown;
				isWallRunning = false;
				gravityEnabled = true;
				gravityValue = jumpHeigt;
			} 
		} 
		else 
		{
			gravityEnabled = true;
			currentCamRotation = 0;
		}
		#region timers
		if (wallRunTimer > 0) 
		{
			wallRunTimer -= Time.deltaTime;
		}
		if (wallRunCoolDownTimer > 0) 
		{
			wallRunCoolDownTimer -= Time.deltaTime;
		}
		#endregion
		
		//Test Player still moving towards wall
		Vector3 velocity = charCon.velocity;
		velocity.y = 0;
		
		//Checks if player should no longer be wall-running
		if (isWallRunning) 
		{
			if (wallRunTimer <= 0 || velocity.magnitude < 7.5f || Input.GetButtonDown("Jump") || charCon.collisionFlags != CollisionFlags.CollidedSides)
			{
				wallRunCoolDownTimer = wallRunCoolDown;
				isWallRunning = false;
			}
		}
		
		#region Camera rotation
		camRotateValue = Mathf.SmoothDamp(camRotateValue, currentCamRotation, ref camRotateValueV, cameraRotateSpeed);
		
		//Default camera rotate amount
		Quaternion targetRotation;
		// The tilt rotates world up toward the wall normal plus up scaled by cameraRotateAmount:
		// normal (1,0,0) with amount 3 gives (1,3,0), about 18 degrees.
		Vector3 amount = currentWallNormal + Vector3.up * cameraRotateAmount;
		Quaternion wallRotation = currentCamRotation == 1 ? Quaternion.FromToRotation(Vector3.up, amount) : Quaternion.identity;
		
		// Slerping from the current rotation each frame compounds the easing on top of SmoothDamp.
		targetRotation = Quaternion.Slerp(Camera.main.transform.localRotation, wallRotation, camRotateValue);
		
		//Apply the value
		Camera.main.transform.localRotation = targetRotation;
		#endregion
		//Max fall speed check
		gravityValue = Mathf.Clamp(gravityValue, -maxFallSpeed, 10000);
		move.y = gravityValue;

		// The move is built in local axes and per second, so it is turned into world space and
		// scaled by deltaTime.
		charCon.Move(transform.TransformDirection(move * Time.deltaTime));
	}
	
	void OnControllerColliderHit(ControllerColliderHit col)
	{
		// Only exactly vertical surfaces count as walls, and the last recorded normal stays until
		// another one is hit.
		if (col.normal.y == 0) 
		{
			currentWallNormal = col.normal;
		}
	}
}
