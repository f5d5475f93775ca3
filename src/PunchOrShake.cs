using UnityEngine;

/// <summary>
/// 冲击/震动作用的本地量
/// </summary>
public enum LocalType
{
    LocalPosition,
}

/// <summary>
/// 冲击或震动效果的基类：当前值 = from + ValueHandle 给出的偏移
/// </summary>
public abstract class PunchOrShake : UITweener
{
    public Vector3 from;

    public Vector3 amount;

    public LocalType localType = LocalType.LocalPosition;

    /// <summary>
    /// 当前值：本地坐标
    /// </summary>
    public Vector3 value
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    protected abstract Vector3 ValueHandle(float factor, bool isFinish);

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from + ValueHandle(factor, isFinished);
    }
}
