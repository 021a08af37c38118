/*
 * Shows two independent on-screen message channels: a timed notification that fades in, waits and
 * fades out by itself, and a sticky message that stays up until it is dismissed. Each channel has
 * a busy flag (notifying, stickyUp). The flag is set when the channel's opening coroutine starts
 * and cleared at the end of its closing coroutine. Calls that arrive while the channel is busy are
 * appended to that channel's queue. The closing coroutine pops the oldest entry and feeds it back
 * through notify or stick, so messages play one at a time in arrival order. Both channels play the
 * same alert sound, through the music player or, when there is none, the audio controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Notifier : MonoBehaviour
{
	public tk2dTextMesh textMesh;
	public tk2dTextMesh textMeshSticky;
	public tk2dSprite sprite;
	public tk2dSprite spriteSticky;
	public tk2dSpriteAnimator animator;
	public tk2dSpriteAnimator animatorSticky;
	public GameObject stickyDismisser;
	/// <summary>
	/// True from the moment notify starts a message until eff_c finishes; while it is true, new
	/// messages are queued instead of shown.
	/// </summary>
	public bool notifying = false;
	public bool stickyUp = false;
	private bool rollingUp = false;
	/// <summary>
	/// Alpha given to the background sprite when a message opens; the closing fades start from
	/// whatever alpha the sprite has at that point.
	/// </summary>
	public float opacity = 1;

	/// <summary>
	/// FIFO queues where index 0 is shown next; sticky entries always carry time 0 because stick
	/// ignores it.
	/// </summary>
	public List<Notification> queuedNotifs = new List<Notification> ();
	public List<Notification> queuedStickies = new List<Notification> ();

	public struct Notification
	{
		public string msg;
		public float time;

		public Notification (string _msg, float _time)
		{
			msg = _msg;
			time = _time;
		}
	}

	public void notify(string msg, float time = 2)
	{
		if (notifying) {
			queuedNotifs.Add (new Notification(msg, time));
			return;
		}
		StartCoroutine (eff_o (msg, time));
		// Nothing cancels a running message, so a second call before eff_c finishes is always
		// queued by the check above.
		notifying = true;
	}

	IEnumerator eff_o(string _msg, float _time)
	{
		sprite.gameObject.SetActive (true);
		textMesh.text = _msg;
		if (Root.ins.musicPlayer != null) {
			Root.ins.musicPlayer.alert (Root.ins.sfxLib.notifAlert);
		} else {
			Root.ins.audioController.playSfx (Root.ins.audioController.lib.notifAlert);
		}

		// Fifteen steps: i runs 0 to 15, so i/nr goes from 0 to 1 and the text ends at full alpha;
		// 16 waits of 0.03 s make the fade about half a second.
		float nr = 15;
		Color cachedScolor = sprite.color;
		sprite.color = new Color (cachedScolor.r, cachedScolor.g, cachedScolor.b, opacity);
		Color cachedTMcolor = textMesh.color;
		animator.Play ();
		yield return new WaitForSeconds (.1f);
		for (int i = 0; i < nr + 1; i++) {
			float alpha = Mathf.Lerp (cachedTMcolor.a, 1f, i / nr);
			textMesh.color = new Color (cachedTMcolor.r, cachedTMcolor.g, cachedTMcolor.b, alpha);
			yield return new WaitForSeconds (0.03f);
		}
		// The message then stays for _time seconds (2 by default) before closing itself.
		yield return new WaitForSeconds (_time);
		dismiss ();
	}

	public void dismiss()
	{
		StartCoroutine("eff_c");
	}
	IEnumerator eff_c()
	{
		sprite.gameObject.SetActive (true);
		// Five steps per fade, text first and then the sprite, each with 6 waits of 0.03 s, so the
		// close takes about 0.36 s.
		float nr = 5;

		Color cachedTMcolor = textMesh.color;
		for (int i = 0; i < nr + 1; i++) {
			float alpha = Mathf.Lerp (cachedTMcolor.a, 0f, i / nr);
			textMesh.color = new Color (cachedTMcolor.r, cachedTMcolor.g, cachedTMcolor.b, alpha);
			yield return new WaitForSeconds (0.03f);
		}

		Color cachedScolor = sprite.color;
		for (int i = 0; i < nr + 1; i++) {
			float alpha = Mathf.Lerp (cachedScolor.a, 0f, i / nr);
			sprite.color = new Color (cachedScolor.r, cachedScolor.g, cachedScolor.b, alpha);
			yield return new WaitForSeconds (0.03f);
		}

		animator.Stop ();
		// Forces alpha to exactly 0, so the next opening fades the text in from fully transparent.
		sprite.color = new Color (sprite.color.r, sprite.color.g, sprite.color.b, 0);
		textMesh.color = new Color (textMesh.color.r, textMesh.color.g, textMesh.color.b, 0);
		// Cleared before dequeuing, so the notify call below starts the next message instead of
		// queuing it again.
		notifying = false;
		sprite.gameObject.SetActive (false);
		if (queuedNotifs.Count > 0) {
			// there 's notes hold :S
			string tempString = queuedNotifs [0].msg;
			float tempTime = queuedNotifs [0].time;
			queuedNotifs.RemoveAt (0);
			notify (tempString, tempTime);
		}
	}

	public void stick(string msg)
	{
		if (stickyUp) {
			queuedStickies.Add (new Notification(msg, 0));
			return;
		}
		StartCoroutine (eff_s_o (msg));
		stickyUp = true;
	}

	IEnumerator eff_s_o(string _msg)
	{
		spriteSticky.gameObject.SetActive (true);
		// dismissSticky clears rollingUp; once it is false, the loop below skips its remaining
		// fade steps, so a dismiss during the roll-up stops the text fade.
		rollingUp = true;
		if (Root.ins.musicPlayer != null) {
			Root.ins.musicPlayer.alert (Root.ins.sfxLib.notifAlert);
		} else {
			Root.ins.audioController.playSfx (Root.ins.audioController.lib.notifAlert);
		}
		textMeshSticky.text = _msg;

		float nr = 15;
		Color cachedScolor = spriteSticky.color;
		spriteSticky.color = new Color (cachedScolor.r, cachedScolor.g, cachedScolor.b, opacity);
		animatorSticky.Play ();
		Color cachedTMcolor = textMeshSticky.color;
		yield return new WaitForSeconds (.1f);
		for (int i = 0; i < nr + 1; i++) {
			if (rollingUp) {
				if (i == 0) {
					// The dismisser is enabled on the first step, so the sticky can be closed as
					// soon as its text starts to appear.
					stickyDismisser.SetActive (true);
				}
				float alpha = Mathf.Lerp (cachedTMcolor.a, 1f, i / nr);
				textMeshSticky.color = new Color (cachedTMcolor.r, cachedTMcolor.g, cachedTMcolor.b, alpha);
				yield return new WaitForSeconds (0.03f);
			}
		}
		rollingUp = false;
	}

	public void dismissSticky()
	{
		// don't dismiss on notification
		if (notifying) {
			return;
		}
		rollingUp = false;
		StartCoroutine("eff_s_c");
	}

	IEnumerator eff_s_c()
	{
		stickyDismisser.SetActive (false);
		float nr = 5;

		Color cachedTMcolor = textMeshSticky.color;
		for (int i = 0; i < nr + 1; i++) {
			float alpha = Mathf.Lerp (cachedTMcolor.a, 0f, i / nr);
			textMeshSticky.color = new Color (cachedTMcolor.r, cachedTMcolor.g, cachedTMcolor.b, alpha);
			yield return new WaitForSeconds (0.03f);
		}

		Color cachedScolor = spriteSticky.color;
		for (int i = 0; i < nr + 1; i++) {
			float alpha = Mathf.Lerp (cachedScolor.a, 0f, i / nr);
			spriteSticky.color = new Color (cachedScolor.r, cachedScolor.g, cachedScolor.b, alpha);
			yield return new WaitForSeconds (0.03f);
		}

		animatorSticky.Stop ();
		spriteSticky.color = new Color (spriteSticky.color.r, spriteSticky.color.g, spriteSticky.color.b, 0);
		textMeshSticky.color = new Color (textMeshSticky.color.r, textMeshSticky.color.g, textMeshSticky.color.b, 0);
		// Cleared before dequeuing, so the stick call below opens the next sticky instead of
		// queuing it again.
		stickyUp = false;
		spriteSticky.gameObject.SetActive (false);
		if (queuedStickies.Count > 0) {
			// there 's notes hold :S
			string tempString = queuedStickies [0].msg;
			float tempTime = queuedStickies [0].time;
			queuedStickies.RemoveAt (0);
			stick (tempString);
		}
	}
}
