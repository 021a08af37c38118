using UnityEngine;
using System.Collections;

/// <summary>
/// Flies a pooled projectile forward, then returns it to the shared pool.
/// </summary>
public class bullet : MonoBehaviour {
	int d = 100;
	void OnEnable(){
		StartCoroutine ("bullet_c");
	}
	void OnDisable(){
		StopCoroutine ("bullet_c");
	}
	IEnumerator bullet_c(){
		int i=0;
		while (i<d) {
			// 100 steps of 0.5 units carry it 50 units in about 1 s; OnEnable restarts the count
			// each time it is reused.
			transform.position+=transform.forward*0.5f;
			yield return new WaitForSeconds(.01f);
			i++;
		}
		Root.ins.gameC2.commonPool.despawn (transform);
		yield break;
	}
}
