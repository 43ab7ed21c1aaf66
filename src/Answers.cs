/*
 * The answers offered for one question; Q_Manager.AnswersList holds one per Q_enum.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Answers
{
    public List<Answer> AnswerList = new List<Answer>();
}
