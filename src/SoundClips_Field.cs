/*
 * Holds the field scene's music and sound-effect clips as inspector-assigned AudioClip fields for
 * other code to read. It has no behavior of its own; Start and Update are empty, so any clip left
 * unassigned stays null.
 */
using UnityEngine;

public class SoundClips_Field : MonoBehaviour
{
    public AudioClip normalBGM;
    public AudioClip nightBGM;
    public AudioClip endingBGM;
    public AudioClip textSE;
    public AudioClip heartGet;
    public AudioClip moneyGet;
    public AudioClip chocoGet;
    public AudioClip barFill;
    public AudioClip barEmpty;
    public AudioClip animalTouch;
    public AudioClip movieAdBtnAppear;
    public AudioClip presentShine;
    public AudioClip presentPoyon;
    public AudioClip love;
    public AudioClip whistle;
    public AudioClip adPaper;
    public AudioClip openHeart;
    public AudioClip itemDrop;

    public AudioClip angry;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

}
