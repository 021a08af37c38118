/*
 * Groups inspector-set reactions. AnimCompsWithAnimClips plays one randomly chosen clip on each
 * listed Animation component. AnimsSoundUnityEvents fires those animations, then a sound, then the
 * attribute-carrying events, in that order.
 */
using System;
using UnityEngine;

[System.Serializable]
public class AnimClip
{
    public AnimationClip animClip;
    public float speed = 1f;
}

[System.Serializable]
public class AnimCompsWithAnimClips
{
    [System.Serializable]
    public class AnimCompWithAnimClips
    {
        public Animation animComp;
        public AnimClip[] animClips;
    }
    public AnimCompWithAnimClips[] animCompsWithAnimClips;

    public void PlayAnims()
    {
        for (int i = 0; i < animCompsWithAnimClips.Length; i++)
        {
            // Random.Range with ints excludes the upper bound, so with three clips the index is 0,
            // 1 or 2.
            var randomAnimClip = animCompsWithAnimClips[i].animClips[UnityEngine.Random.Range(0, animCompsWithAnimClips[i].animClips.Length)];
            animCompsWithAnimClips[i].animComp.CrossFade(randomAnimClip.animClip.name, 0.0001f);
            // Speed is set after CrossFade on the state found by the clip's name, so the clip must
            // be on that Animation under that name.
            animCompsWithAnimClips[i].animComp[randomAnimClip.animClip.name].speed = randomAnimClip.speed;
        }
    }
}

[System.Serializable]
public class AnimsSoundUnityEvents
{
    public AnimCompsWithAnimClips animsToPlay;
    public Sounds soundToPlay;
    public UnityEventsWithAttrs functionsToRun;

    public void InvokeAll(GameObject invokingGameObject)
    {
        animsToPlay.PlayAnims();
        soundToPlay.PlaySound();
        // The invoking object becomes the object that delayed events require to still be active
        // when they fire.
        functionsToRun.Invoke(invokingGameObject);
    }
}
