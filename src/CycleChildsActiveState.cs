/*
 * While enabled, shows one child at a time every interval seconds, hiding the rest, and invokes
 * each functionAtIndexes entry whose childIndex matches the shown child.
 */
using UnityEngine;
using System.Collections;

public class CycleChildsActiveState : MonoBehaviour {

	[System.Serializable]
	public class FunctionAtIndex{
		public int childIndex;
		public UIEventGOBased functionToInvoke;
	}
	public FunctionAtIndex[] functionAtIndexes = new FunctionAtIndex[0];

	public float interval;
	private int currentActiveChild;


	void OnEnable(){
		StartCoroutine("Cycle");
	}

	void OnDisable(){
		StopCoroutine("Cycle");
	}

	IEnumerator Cycle(){
		while(true){
			// The index advances before showing, so the first cycle shows child 1, or 0 with a
			// single child; re-enabling resumes from the last index.
			currentActiveChild++;
			if(currentActiveChild >= transform.childCount){
				currentActiveChild = 0;
			}
			for(int i = 0; i < transform.childCount; i ++){
				transform.GetChild(i).gameObject.SetActive(false);
			}
			transform.GetChild(currentActiveChild).gameObject.SetActive(true);

			for(int i = 0; i < functionAtIndexes.Length ; i ++){
				if(currentActiveChild == functionAtIndexes[i].childIndex){
					functionAtIndexes[i].functionToInvoke.Invoke();
				}
			}

			yield return new WaitForSeconds(interval);
		}
	}
}
