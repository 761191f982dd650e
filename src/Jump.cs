/*
 * Lets the player jump only once the jump upgrade is bought, and otherwise opens that upgrade's
 * panel. Update applies a jump request only while grounded and moves the CharacterController under
 * this component's own gravity every frame.
 */
using UnityEngine;

public class Jump : MonoBehaviour
{
	public int jumpspeed;

	public float jumpSpeed = 14.0f;
	public float gravity = 20.0f;
	private bool jump_pressed;
	private Vector3 moveDirection = Vector3.zero;
	public bool jumping;
	
	public void jump()
	{
		if (GetComponent<G>().canJump())
		{
			if (GetComponent<CharacterController>().isGrounded)
			{
				jump_pressed = true;
				jumping = true;
			}
		}
		else
		{
			GetComponent<G>().upgrades[2].SetActive(true);
			GetComponent<PlayerScript>().guiOpen = true;
		}
	}
	
	void Update() {
		if (GetComponent<CharacterController>().isGrounded && jump_pressed) {
			moveDirection.y = jumpSpeed;
			jump_pressed = false;
		} else if (GetComponent<CharacterController>().isGrounded) {
			// Standing stops the fall, so it does not build up and swallow the next jump.
			moveDirection.y = 0;
		}
		// With jumpSpeed 14 and gravity 20, the upward speed falls to zero after 0.7 seconds.
		moveDirection.y -= gravity * Time.deltaTime;
		GetComponent<CharacterController>().Move(moveDirection * Time.deltaTime);
		if (GetComponent<CharacterController>().isGrounded && !jump_pressed)
		{
			jumping = false;
        }
		}
}
