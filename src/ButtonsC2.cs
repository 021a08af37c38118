/*
 * The controller's A button first dismisses any sticky notice that is up; otherwise it toggles
 * walking.
 */
using UnityEngine;

public class ButtonsC2 : MonoBehaviour {

	private void OnEnable(){
		controller.btn_a+=trigger;
	}

	private void OnDisable(){
		controller.btn_a-=trigger;
	}

	private void trigger(){
		if(Root.ins.notifier.stickyUp){
			Root.ins.notifier.dismissSticky();
			return;
		}

		Root.ins.character.toggleWalk();
	}

}
