/*
 * Makes an object a gun target. shootAtMe and stopShootingAtMe start and stop the player's fire
 * loop. Each collider tagged "bullet" entering the trigger plays the hit clip and raises
 * tookBullet. If splash is set, it also spawns a blood splash from the chapter 2 pool at the
 * bullet, turned to face the character.
 */
using UnityEngine;
using UnityEngine.Events;

public class shootable : MonoBehaviour {

	public UnityEvent tookBullet;
	public Animation animations;
	public string shootAnimationName;
	public Collider triggerCollider;
	public bool splash = true;
	public void shootAtMe() {
		// Character.shoot ignores repeated calls while a fire loop is running.
		Root.ins.character.shoot();
	}
	public void stopShootingAtMe() {
		Root.ins.character.stopShooting();
	}
	void OnTriggerEnter(Collider other) {
		if (other.tag.Equals("bullet")) {
			if (animations != null) {
				animations.Play(shootAnimationName);
			}
			if (tookBullet != null) {
				tookBullet.Invoke();
			}
			if (splash) {
				bloodSplash(other.transform.position);
			}
		}
	}
	void bloodSplash(Vector3 pos) {
		PoolObject po = Root.ins.gameC2.commonPool.spawn("bloodSplash", pos);
		po.selfTransform.LookAt(Root.ins.character.transform);
	}
}
