/*
 * Plays a sequence of splash images over a black background, then raises finished and destroys
 * itself. If GameManagerHome reports that the splash was already shown, it skips straight to the
 * events. smfLogo is raised just before the third image, or immediately when skipping.
 */
using UnityEngine;
using System.Collections;
using System;

public class SplashScreen : MonoBehaviour
{
    [Serializable]
    public struct image
    {
        public tk2dSprite sprite;
        public float fadeTime;
        public float persistTime;
    }
    public image[] images;
    public tk2dSprite bg;
	[Tooltip("editor only")]
	public bool skip;

    public static event Action smfLogo;
	public static event Action finished;
    IEnumerator Start()
    {
		// The inspector value of skip is overwritten here, so only splashScreenShown decides
		// whether to skip.
		skip = false;
		if (GameManagerHome.splashScreenShown)
		{
			skip = true;
		}
        if (!skip)
        {
            bg.color = new Color(0, 0, 0, 1);
            yield return new WaitForSeconds(0.1f);
            for (int i = 0; i < images.Length; i++)
            {
                if (i == 2)
                {
                    if (smfLogo != null)
                        smfLogo();
                }
                Root.ins.animations.fadeIn(images[i].sprite, length: images[i].fadeTime);
                yield return new WaitForSeconds(images[i].persistTime);
                Root.ins.animations.fadeOut(images[i].sprite, length: images[i].fadeTime);
                // The fade-in is not awaited, so each image takes persistTime + fadeTime + 0.5 s;
                // fadeTime 1 and persistTime 2 give 3.5 s.
                yield return new WaitForSeconds(images[i].fadeTime + 0.5f);
            }

            Root.ins.animations.fadeOut(bg, 2);

            yield return new WaitForSeconds(2);

            if (finished != null)
                finished();
            Destroy(gameObject);
        }
        else
        {
            if (smfLogo != null)
                smfLogo();
            yield return null;
            if (finished != null)
                finished();
            Destroy(gameObject);
        }
    }
}
