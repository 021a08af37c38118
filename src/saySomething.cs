/*
 * Types messege into a text mesh one character every 0.02 s, holds it for persistTime seconds,
 * then fades it out. Calls to say while a message is running are ignored.
 */
using UnityEngine;
using System.Collections;

public class saySomething : MonoBehaviour {

	public tk2dTextMesh textmesh;
	public string messege;
	public float persistTime;
	bool sayingAlready = false;
	
	public void say()
	{
        if (sayingAlready)
        {
            return;
        }
        sayingAlready = true;
		StartCoroutine("say_c");
	}

    IEnumerator say_c()
	{
		// Both colors keep the mesh's current RGB and differ only in alpha.
		Color transparent = new Color(textmesh.color.r, textmesh.color.g, textmesh.color.b, 0.0f);
		Color opaque = new Color(textmesh.color.r, textmesh.color.g, textmesh.color.b, 1.0f);

        string tempString = string.Empty;
		textmesh.color = opaque;		
        
		for(int i = 0; i < messege.Length; i++)
		{
			tempString += messege[i];
			textmesh.text = tempString;
			yield return new WaitForSeconds(0.02f);
		}

		yield return new WaitForSeconds(persistTime);

		// i runs from 1 to 20 over 20, so alpha reaches exactly 0 after about 0.4 s.
		for(int i = 1; i < 21; i++)
		{		
			textmesh.color = Color.Lerp(opaque, transparent, (float)i/20);
			yield return new WaitForSeconds(0.02f);
		}
		
		sayingAlready = false;
	}
}
