using UnityEngine;

/// <summary>
/// The walker's joystick. parking's attkplr sets the "attack" flag of its animator.
/// </summary>
public class JoystickEvent : MonoBehaviour {

	public Animator anim;
}
