/*
 * A vision whose appear and disappear hooks add nothing.
 */
using UnityEngine;

public class Vision_QueenMary : Vision {

	public override void appearOverridden(){

	}

	public override void  disappearOverridden(){

	}
}
