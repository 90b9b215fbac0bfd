/*
 * Plays named clips on the object's legacy Animation component for hit and death shakes, skill
 * effects and side turns. All but Turn_Center return early while any clip plays, so calls made
 * during a move are dropped. cameraState records the last side turn so Turn_Center can replay that
 * clip backward.
 */
using UnityEngine;

public class CameraController : MonoBehaviour 
{
	private enum CAMERA_STATE {
		_CENTER 	  = 0,
		_LEFT_VIEW    = 1, 
		_RIGHT_VIEW	  = 2,
	};
	
	/// <summary>
	/// Turn_Center reads this to pick which clip to reverse.
	/// </summary>
	private CAMERA_STATE cameraState = CAMERA_STATE._CENTER;

	public void Shake_Hit()
	{
		if(gameObject.animation.isPlaying)
			return;

		gameObject.animation.Stop();
		gameObject.animation.Play("hit");
	}
	public void Shake_Dead()
	{
		if(gameObject.animation.isPlaying)
			return;		
		gameObject.animation.Stop();
		gameObject.animation.Play("dead");
	}
	public void Turn_Left ()
	{
		if (gameObject.animation.isPlaying)
						return;

		gameObject.animation.Stop ();
		// Left view uses the clip named turnRight, which Turn_Center later reverses.
		gameObject.animation.Play ("turnRight");
		cameraState = CAMERA_STATE._LEFT_VIEW;
	}

	public void Turn_Right()
	{
		if (gameObject.animation.isPlaying)
						return;

				gameObject.animation.Stop ();
				gameObject.animation.Play ("turnLeft");
				cameraState = CAMERA_STATE._RIGHT_VIEW;
	}

	public void Skill_Air()
	{
		if (gameObject.animation.isPlaying)
						return;

		gameObject.animation.Stop ();
		gameObject.animation.Play ("ActiveSkill_Air");
	}

	public void Skill_Cannon()
	{
		if (gameObject.animation.isPlaying)
						return;

		gameObject.animation.Stop ();
		gameObject.animation.Play ("ActiveSkill_Cannon");
	}

	public void Skill_Repair()
	{
		if (gameObject.animation.isPlaying)
			return;
		
		gameObject.animation.Stop ();
		gameObject.animation.Play ("ActiveSkill_Repair");
	}

	public void Turn_Center()
	{
		// With no isPlaying guard, this cuts off any running clip.
		gameObject.animation.Stop ();
		if (cameraState == CAMERA_STATE._LEFT_VIEW)
		{
			// Starting at normalizedTime 1 with speed -1 plays the clip from its end back to its
			// start.
			gameObject.animation["turnRight"].normalizedTime = 1.0f;
			gameObject.animation["turnRight"].speed = -1.0f;
			gameObject.animation.Play ("turnRight");
		}
		else if (cameraState == CAMERA_STATE._RIGHT_VIEW)
		{
			gameObject.animation["turnLeft"].normalizedTime = 1.0f;
			gameObject.animation["turnLeft"].speed = -1.0f;
			gameObject.animation.Play ("turnLeft");
		}
		
		// Also set when already centered, where no clip plays.
		cameraState = CAMERA_STATE._CENTER;	
	}
}
