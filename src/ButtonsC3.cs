/*
 * Subscribes to controller.btn_a on Start, unsubscribes on destroy, and toggles walking.
 */
using UnityEngine;

public class ButtonsC3 : MonoBehaviour {

	void Start(){
		controller.btn_a += btn_a;
	}

	void OnDestroy(){
		controller.btn_a -= btn_a;
	}

	void btn_a(){
		Character.instance.c3.helper.toggleWalk();
	}
}
