using UnityEngine;
using System.Collections;

public class Gun : MonoBehaviour {

	public GameObject flash;
	public string bulletName = "bullet";
	public Transform nozzle;
	public tk2dSprite flash_s;

	public AudioSource sound;

	Coroutine flash_c_r;
	Vector3 tempScale;

	public void shoot(){
		Root.ins.gameC2.commonPool.spawn(bulletName , nozzle.position , null , false , nozzle.eulerAngles , null);
		// Cancels the previous flash and restores its full size, so rapid shots restart the scale-up from zero.
		if(flash_c_r != null){
			StopCoroutine(flash_c_r);
			flash_s.scale = tempScale;
		}
		flash_c_r = StartCoroutine(muzzleFlash());
	}

	IEnumerator muzzleFlash(){
		tempScale = flash_s.scale;
		sound.Play();
		flash.SetActive(true);
		for(int i = 0 ; i < 3 ; i ++){
			// Three steps, at zero, half and full scale, 0.02 s apart.
			flash_s.scale = Vector3.Lerp(Vector3.zero , tempScale , i/2f);
			yield return new WaitForSeconds(0.02f);
		}
		flash.SetActive(false);
	}
}
