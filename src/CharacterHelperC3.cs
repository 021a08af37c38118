/*
 * Drives the character's state machine by state key: Standing at Start, a Walking/Standing toggle,
 * and KnockedeOut on demand.
 */
using UnityEngine;

public class CharacterHelperC3 : MonoBehaviour {

	public Character character;

	void Start(){
		character.stateMachine.ChangeState("Standing");
	}

	public void toggleWalk(){
		// Any state other than Walking, KnockedeOut included, toggles to Walking.
		if(!character.stateMachine.currentState.key.Equals("Walking")){
			character.stateMachine.ChangeState("Walking");
		}else{
			character.stateMachine.ChangeState("Standing");
		}
	}
	public void knockOut(){
		character.stateMachine.ChangeState("KnockedeOut");
	}
}
