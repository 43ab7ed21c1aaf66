using System;

/// <summary>
/// 动物详细的保存数据类
/// </summary>
[Serializable]
public class AnimalDetailSaveData
{
    /// <summary>
    /// 友好度量
    /// </summary>
    public float friendlyAmount;

    /// <summary>
    /// 成长次数
    /// </summary>
    public int growthNum;

    /// <summary>
    /// 礼物是否已打开
    /// </summary>
    public bool isOpenPresent;
}
