// Stand-in for the UMJDemo on-screen joystick asset that hero_controler uses: a touch that begins on the
// left half of the screen sets the stick's centre; while it moves, the normalized offset and its length.
using UnityEngine;

public class UMJDemo_Joystick : MonoBehaviour {
	public float JSK_TouchForce;
	public Vector2 JSK_DirectionNormalized;
	private Vector2 centre;
	private int finger = -1;

	public void Update () {
		foreach (Touch touch in Input.touches) {
			if (touch.phase == TouchPhase.Began && touch.position.x < Screen.width / 2) {
				finger = touch.fingerId;
				centre = touch.position;
			}
			if (touch.fingerId != finger) continue;
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) ResetJoystickPosition();
			else {
				Vector2 offset = touch.position - centre;
				JSK_DirectionNormalized = offset.normalized;
				JSK_TouchForce = offset.magnitude;
			}
		}
	}

	public void ResetJoystickPosition () {
		finger = -1;
		JSK_DirectionNormalized = new Vector2(0, 0);
		JSK_TouchForce = 0;
	}
}
