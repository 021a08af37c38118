using UnityEngine;
using System.Collections;

/// <summary>
/// The witch. She waits at Root.blackHole between appearances and keeps turning to the player,
/// except in the bathroom, where she faces the wall.
/// </summary>
public class bossGhost : MonoBehaviour {

	public Animation ghostAnimations;
	public AudioSource sounds;
	public bool bathroom;
	public bool noCrossEffective;
	public Transform facePointerTransform;
	public Transform corridorPos;

	private Transform finalPos;

	void Update() {
		if (bathroom) return;
		Vector3 p = Root.ins.character.transform.position;
		Quaternion toPlayer = Quaternion.LookRotation(new Vector3(p.x, transform.position.y, p.z) - transform.position);
		transform.rotation = Quaternion.Lerp(transform.rotation, toPlayer, 0.1f);
	}

	/// <summary>
	/// Jumps at the player from the doorway once the door has opened (a second into
	/// Character.openTheDoor), then leaves 2 s later.
	/// </summary>
	public void appear() {
		StartCoroutine("appear_c");
	}

	IEnumerator appear_c() {
		yield return new WaitForSeconds(1);
		place(Root.ins.character.c1.ghostTarget);
		sounds.PlayOneShot(Root.ins.sfxLib.witchAttack);
		yield return new WaitForSeconds(2);
		disappearToBlackhole();
	}

	public void appearAt(Transform at) {
		place(at);
		sounds.PlayOneShot(Root.ins.sfxLib.witchAppear);
	}

	public void appearInCorridor() {
		appearAt(corridorPos);
	}

	/// <summary>
	/// Appears over the exorcism table; changePosFinal later moves her onto the walls.
	/// </summary>
	public void appearFinal(Transform walls, Transform origin) {
		finalPos = walls;
		appearAt(origin);
	}

	public void disappearToBlackhole() {
		place(Root.ins.blackHole);
	}

	public void vanish() {
		sounds.PlayOneShot(Root.ins.sfxLib.witchVanish);
		disappearToBlackhole();
	}

	public void changePosFinal() {
		place(finalPos);
		sounds.PlayOneShot(Root.ins.sfxLib.witchWall);
	}

	/// <summary>
	/// Her last attack from the walls ends the chapter.
	/// </summary>
	public void comeAlive() {
		ghostAnimations.Play("idle");
		sounds.PlayOneShot(Root.ins.sfxLib.witchAttack);
		Root.ins.game.ev_exo.finishEvent();
	}

	void place(Transform at) {
		transform.position = at.position;
		transform.rotation = at.rotation;
	}
}
