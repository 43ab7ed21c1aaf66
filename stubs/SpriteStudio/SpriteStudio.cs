/*
 * Stand-in for the SpriteStudio 5 player (Script_SpriteStudio_PartsRoot, Library_SpriteStudio).
 * Nothing is drawn: AnimationPlay records the animation number, the play rate and the loop count,
 * and the root's own Update counts loops of a plain fixed length (SecondsPerLoop / rate), so the
 * clock stops while the object is inactive or paused. After the requested loops the root stops
 * and calls FunctionPlayEnd on that later frame. SpriteBase marks the part objects; the colour
 * blend overwrite and RateOpacity keep the values they are given.
 */
using System;
using UnityEngine;

namespace Library_SpriteStudio
{
    public delegate bool FunctionCallBackPlayEnd(GameObject owner);

    public enum KindColorOperation { NON, MIX }

    /// <summary>A drawn part of an animation, found by its object's name.</summary>
    public class SpriteBase : MonoBehaviour { }

    public static class Control
    {
        /// <summary>The colour laid over every part; keeps the last operation and colour.</summary>
        public class ColorBlendOverwrite
        {
            public KindColorOperation Operation { get; private set; }
            public Color Color { get; private set; }
            public void SetOverall(KindColorOperation kindOperation, ref Color color)
            {
                Operation = kindOperation;
                Color = color;
            }
        }
    }
}

public class Script_SpriteStudio_PartsRoot : MonoBehaviour
{
    public enum PlayStyle { NO_CHANGE, NORMAL, PINGPONG }

    /// <summary>Length of one loop at rate 1, in seconds.</summary>
    public const float SecondsPerLoop = 2f;

    [NonSerialized] public Library_SpriteStudio.FunctionCallBackPlayEnd FunctionPlayEnd;
    public float RateOpacity { get { return rateOpacity; } set { rateOpacity = value; } }

    float rateOpacity = 1f;
    [NonSerialized] int animationNo;
    [NonSerialized] float rateTime = 1f;
    [NonSerialized] bool playing, paused;
    [NonSerialized] int timesPlay;
    [NonSerialized] float clock;
    [NonSerialized] Library_SpriteStudio.Control.ColorBlendOverwrite colorBlend;

    public int AnimationNo { get { return animationNo; } }
    public float RateTimePlay { get { return rateTime; } }
    public bool AnimationCheckPlay() { return playing; }
    int LoopsDone { get { return (int)((clock + 1e-4f) / SecondsPerLoop); } }

    public bool AnimationPlay(int No = -1, int TimesPlay = -1, int FrameInitial = -1, float RateTime = 0f,
        PlayStyle KindStylePlay = PlayStyle.NO_CHANGE, string LabelStart = "", int FrameOffsetStart = int.MinValue,
        string LabelEnd = "", int FrameOffsetEnd = int.MaxValue)
    {
        if (No >= 0) animationNo = No;
        if (RateTime > 0f) rateTime = RateTime;
        timesPlay = TimesPlay;
        playing = true;
        paused = false;
        clock = 0f;
        return true;
    }

    public void AnimationPause(bool FlagSwitch) { paused = FlagSwitch; }

    public Library_SpriteStudio.Control.ColorBlendOverwrite DataGetColorBlendOverwrite()
    {
        if (colorBlend == null) colorBlend = new Library_SpriteStudio.Control.ColorBlendOverwrite();
        return colorBlend;
    }
    public void DataReleaseColorBlendOverwrite() { colorBlend = null; }

    void Update()
    {
        if (!playing || paused) return;
        clock += Time.deltaTime * rateTime;
        if (timesPlay <= 0 || LoopsDone < timesPlay) return;
        playing = false;
        if (FunctionPlayEnd == null) return;
        try { FunctionPlayEnd(gameObject); }
        catch (Exception e) { Debug.LogException(e); }
    }
}
