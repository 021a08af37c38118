/*
 * Steps the makdaa event through stages, each enabling a different set of base-event triggers: 1
 * and 3, then 2 and 3, then 3 alone, then none once the diamond is unlocked. reset re-enables
 * trigger 0 and shows and resets the makdaa.
 */
using UnityEngine;

public class event_makdaa : MonoBehaviour {

	public GameEvent baseEvent;

	public makdaa m_makdaa;

	public diamondC2 diamond;

	public AudioSource sound;

	public void stage1setUp(){
		m_makdaa.gameObject.SetActive(true);
		baseEvent.activeTriggers(new int[]{1,3});
	}

	public void stage1(){
	}

	public void stage2(){
		baseEvent.activeTriggers(new int[]{2,3});
		m_makdaa.suprpriseJon();
		sound.Play ();
	}

	public void stage3(){
		baseEvent.activeTriggers(new int[]{3});
		m_makdaa.startMassacre();
	}

	public void stage4setup(){
		m_makdaa.gameObject.SetActive(false);
	}

	public void stage4(){
		diamond.unlock();
		Root.ins.notifier.stick(Localizer.getString ("LeverIntro") );
		baseEvent.activeTriggers(null);

		AnalyticsBridge.logEvent(AnalyticsBridge.cat_chapter2, AnalyticsBridge.ev_Chapter2Spider, string.Empty, 1, 
		                         AnalyticsBridge.Progression.Completed);
	}

	public void reset(){
		baseEvent.activeTriggers(new int[]{0});
		m_makdaa.gameObject.SetActive(true);
		m_makdaa.reset();
	}
}
