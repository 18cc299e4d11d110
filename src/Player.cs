/*
 * Moves a 2D physics body for the player and reports its trigger hits to the game view. The Fire
 * and Misfire calls switch gravity on and off, AddForce sets the jump speed, and entering
 * "DeathArea" or "Dot" triggers calls GameOver or PickDot.
 */
using UnityEngine;
using Level3;

public class Player : MonoBehaviour {
	Rigidbody2D rigidBody;
	DG.Tweening.Tweener playerTweener;

	void Start() {
		rigidBody = gameObject.GetComponent<Rigidbody2D> ();
	}

	public void AddForce(float jumpPower) {
		// Replaces the whole velocity, so any horizontal motion is dropped and the vertical speed
		// becomes jumpPower.
		rigidBody.velocity = new Vector2(0, jumpPower);
	}

	public void Fire(float gravityScale) {
		rigidBody.gravityScale = gravityScale;
	}

	public void Misfire() {
		// Zeroing gravity and velocity together leaves the body still where it is.
		rigidBody.gravityScale = 0;
		rigidBody.velocity = Vector2.zero;
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.tag == "DeathArea") {
			LevelPageManager.Instance.gameViewController.GameOver();
		}

		if (other.gameObject.tag == "Dot") {
			LevelPageManager.Instance.gameViewController.PickDot(other.transform);
		}
	}

	void Update() {

	}
}
