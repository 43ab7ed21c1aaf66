/*
 * One answer of a question, in Japanese and English, and the chara it stands for. SaveManager
 * stores the chosen one per clear count and question.
 */
using System;

[Serializable]
public class Answer
{
    public string answer;
    public string answer_en;
    public Q_Manager.Chara chara;
}
