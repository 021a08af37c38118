/*
 * Moves a CharacterController each FixedUpdate in one of three modes: walking along
 * rotationParent's flattened forward, holding still with gravity off, or falling under gravity
 * while tracking height. moveToPoint, freeze and interrupt switch modes through the shared
 * noGravity flag, and landing raises the static landed event with the drop height.
 */
using UnityEngine;
using System.Collections;

/* A C# Bridge to directly get a callback from the UI when an event happens
 */ 
public class CharacterControllerBridge : MonoBehaviour {

	public CharacterController chController;
	public Transform rotationParent;

	public float speed;
	private bool moving;

	private bool  noGravity;

	private Vector3 thisFramePos;
	private Vector3 nextFramePos;
	private Vector3 moveDirection;

	private float distanceThisFrame;
	private float speedLocal;

	private float maxHeightReached;
	private bool inAir;

	Coroutine mtp_cor;

	public Vector3 freezePos;

	public static event System.Action<float> landed;

	public void startMoving(){
		moving = true;
	}

	void FixedUpdate(){
		if(moving){
			distanceThisFrame = speed;
			moveDirection = rotationParent.forward;
			// SimpleMove applies gravity itself, and zeroing y keeps rotationParent's pitch from
			// tilting the motion.
			chController.SimpleMove(new Vector3 (moveDirection.x , 0 , moveDirection.z) * distanceThisFrame *0.5f);
		}else if(noGravity){
			if(freezePos != Vector3.zero){
				transform.position = freezePos;
			}
		}else if(!noGravity){
			chController.SimpleMove(new Vector3 (0,0,0));
			if(!chController.isGrounded){
				if(!inAir){
					maxHeightReached = transform.position.y;
					inAir = true;
				}
				if(transform.position.y > maxHeightReached){
					maxHeightReached = transform.position.y;
				}
			}else {
				if(inAir){
					// Drop is measured from the highest point while airborne: peak 3.0 landing at
					// 1.0 reports 2.0; drops of 0.1 or less are ignored.
					float fallDis = maxHeightReached - transform.position.y;
					if(fallDis > 0.1f && landed != null){
						landed(fallDis);
					}
					inAir = false;
				}
			}
		}
	}

	public void stopMoving(){
		moving = false;
		interrupt();
	}

	public void moveToPoint(Vector3 finalPosition , float multiplySpeed = 1 , System.Action callback = null){
		stopMoving();
		noGravity = true;
		Vector3 initialPosition = transform.position;
		mtp_cor = StartCoroutine(moveToPoint_c(initialPosition , finalPosition , multiplySpeed , callback));
	}

	IEnumerator moveToPoint_c(Vector3 initPos , Vector3 finaPos , float multiplySpeed , System.Action _callback){
		
		// Distance 2, speed 10 and multiplySpeed 1 give 20 steps of 0.015 s; a count of 0 skips
		// the loop and finishes at once.
		int fr = (int)((Vector3.Distance(initPos , finaPos) * 100/speed/multiplySpeed) );

		for(int i = 1 ; i < fr + 1; i ++){
			transform.position = Vector3.Lerp(initPos , finaPos , i*1f/fr);
			yield return new WaitForSeconds(0.015f);
		}
		noGravity = false;
		mtp_cor = null;
		if(_callback != null){
			_callback();
		}
	}

	public void interrupt(){
		if(mtp_cor != null){
			noGravity = false;
			StopCoroutine(mtp_cor);
			mtp_cor = null;
		}
	}

	public void freeze(){
		// interrupt inside stopMoving can clear noGravity, so it is set afterwards.
		stopMoving();
		noGravity = true;
		freezePos = transform.position;
	}
	public void unFreeze(){
		noGravity = false;
		freezePos = Vector3.zero;
	}

	public void changeParent(Transform newParent){
		transform.SetParent(newParent);
	}
}
