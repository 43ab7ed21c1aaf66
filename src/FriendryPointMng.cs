/*
 * The friendship points the creature gains (or loses) for each thing that happens on the field.
 * AnimalManager.AddFriendtyPoint adds them to the current creature's friendliness (0-100).
 */
using UnityEngine;

public class FriendryPointMng : MonoBehaviour
{
    [Header("進化を見送った時")]
    public float pt_doneGrowth = 10f;
    [Header("ダンスを見た時")]
    public float pt_lookDance = 1f;
    [Header("起こした時")]
    public float pt_wakeUp = 1f;
    [Header("遠くから戻った時")]
    public float pt_return = 1f;
    [Header("触ってリアクションした時")]
    public float pt_reAction = 0.5f;
    [Header("指を追いかけた時")]
    public float pt_Chase = 1f;
    [Header("動画広告で戻った時")]
    public float pt_returnMovie = 5f;
    [Header("アプリを開いた時")]
    public float pt_ResumeOpen = 1f;
    [Header("離れていた2時間ごと")]
    public float pt_Close_2Hour = 1f;
}
