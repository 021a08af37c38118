/*
 * Runs named character states in sequence. ChangeState looks up the new state, plays the previous
 * state's undo act, walks the character to the new state's point if it has one, and then plays the
 * new state's act. switchingState blocks further changes until that whole sequence ends.
 * Meanwhile, FixedUpdate makes rigsHolderTransform follow whichever head position and rotation
 * targets are active.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class CharacterStateMachine : MonoBehaviour {

   
    public Character character;
    [HideInInspector]
    public State currentState;
    [HideInInspector]
    public State previousState;
    [System.Serializable]
	public class State {
		public string key;
		public Transform pointToGoTo;
		public GameAct actToDo;
		public GameAct actToUndo;
		public Transform headPositionToFollow;
        public Transform headRotationToFollow;
	}
    [Space]
    public List<State> states = new List<State>();
    public Dictionary<string, State> statesDictionary = new Dictionary<string, State>();
    [Space]
    public Transform rigsHolderTransform;
    public Transform headPositionToFollow;
    public Transform headRotationToFollow;
    [HideInInspector]
    public bool switchingState;
    /// <summary>
    /// Builds the lookup from the serialized list. With duplicate keys, the first entry wins.
    /// </summary>
    void Awake() {
    	for(int a = 0; a < states.Count; a ++) {
			if (!statesDictionary.ContainsKey(states[a].key)) {
				statesDictionary.Add(states[a].key, states[a]);
			}
    	}
        if (character == null) {
            character = GetComponent<Character>();
        }
    }
    public void ChangeState(string stateKey){
        // Requests made during a switch are dropped, not queued.
        if (switchingState) {
            return;
        }
        // currentState must already be set before the first call. Asking for the current key does
        // nothing.
        if (currentState.key.Equals(stateKey)) {
			return;
		}
        
        previousState = currentState;
    	// An unknown key throws here before switchingState is set, so later changes still go
    	// through.
    	currentState = statesDictionary[stateKey];
        switchingState = true;
        StartCoroutine("UndoingPrevState");
    }
    /// <summary>
    /// While the undo act runs, the rig follows the previous state's head targets. During the walk
    /// the targets are cleared so the rig isn't pulled, and goToPoint calls StartingCurrentState on
    /// arrival.
    /// </summary>
    IEnumerator UndoingPrevState() {
        if (previousState != null && previousState.actToUndo != null) {
            headPositionToFollow = previousState.headPositionToFollow;
            headRotationToFollow = previousState.headRotationToFollow;
            previousState.actToUndo.StartAct();
            yield return new WaitForSeconds(previousState.actToUndo.getRunningTime());
        }        
        if (currentState.pointToGoTo != null) {
            headPositionToFollow = null;
            headRotationToFollow = null;
            character.goToPoint(currentState.pointToGoTo.position, 1, new System.Action(StartingCurrentState));
        } else {
            StartingCurrentState();
        }
    }
    public void StartingCurrentState() {
        StartCoroutine("DoingCurrentState");
    }
    /// <summary>
    /// switchingState clears only after the act's running time, or at once when there is no act.
    /// </summary>
    IEnumerator DoingCurrentState() {
        headPositionToFollow = currentState.headPositionToFollow;
        headRotationToFollow = currentState.headRotationToFollow;
        if (currentState.actToDo != null) {
            currentState.actToDo.StartAct();
            yield return new WaitForSeconds(currentState.actToDo.getRunningTime());
        }
        switchingState = false;    
    }
    /// <summary>
    /// Position moves 10% of the remaining gap per step, while rotation is copied at once.
    /// </summary>
    void FixedUpdate() {
        if (headPositionToFollow != null) {
            rigsHolderTransform.position = Vector3.Lerp(rigsHolderTransform.position, headPositionToFollow.position, 0.1f);
        }
        if (headRotationToFollow != null) {
            rigsHolderTransform.rotation = headRotationToFollow.rotation;
        }
    }
}
