/*
 * Holds audio clip references assigned in the inspector for other code to read; it has no behavior
 * of its own. Array fields hold sets of variants, such as several flicker clips next to a single
 * ending clip.
 */
using UnityEngine;

public class AudioLibrary : MonoBehaviour
{
    public AudioClip notifAlert   ;
    public AudioClip looped       ;
    public AudioClip doorOpen     ;
    public AudioClip doorClose    ;
    public AudioClip doorSlam     ;

    public AudioClip[] lFlickrs;
    public AudioClip lFlickrEnd;

    public AudioClip womanScream;

    public AudioClip bathroomHand;
    public AudioClip bathroomHeadTurn;
    public AudioClip bathroomHeadHit;

    public AudioClip radioHit;

    public AudioClip[] exoDialogues;

    public AudioClip witchAttack  ;
    public AudioClip witchVanish  ;
    public AudioClip witchWall    ;
    public AudioClip witchAppear  ;


    public AudioClip chairPick;
    public AudioClip chairDrop;
    public AudioClip frameDrop;

    public AudioClip bgMusic;
}
