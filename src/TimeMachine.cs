/*
 * Counts play time once per second in a coroutine that runs until stop. pause and resume only
 * toggle running, so the loop keeps ticking without counting. At 600 counted seconds it sets
 * torchesMenuC1 to torch 3 for 15 seconds, then shows a popup and sets it back to 0.
 */
using UnityEngine;
using System.Collections;

public class TimeMachine : MonoBehaviour 
{
	public int secondsPassed;
	public int minutesPassed;
	public int hoursPassed;
	public bool running;

	void Start()
	{
		start ();
	}

	public void start()
	{
		running = true;
		StartCoroutine ("clock_c");
	}

	public void pause()
	{
		running = false;
	}

	public void resume()
	{
		running = true;
	}

	public void stop()
	{
		StopCoroutine ("clock_c");
		running = false;
	}

	IEnumerator clock_c()
	{
		while(true)
		{
			if (running)
			{
				secondsPassed ++;
				// minutesPassed is derived from the seconds count and rises at 60, 120 and so on,
				// so 150 seconds gives 2 minutes.
				if (secondsPassed % 60 == 0)
				{
					minutesPassed ++;
				}
				if(secondsPassed == 600)
				{
					StartCoroutine ("nightVisionPopUp");
				}
			}
			yield return new WaitForSeconds (1);
		}
	}

	IEnumerator nightVisionPopUp()
	{
        Root.ins.game.torchesMenuC1.setTorch(3);
        yield return new WaitForSeconds(15);
        Popup.Text("Want to continue with this night vision mode? " +
                 "Access it from options below!");
        Root.ins.game.torchesMenuC1.setTorch(0);
	}
}
