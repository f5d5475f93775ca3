/*
 * Produces a decaying random shake: each sample resets the tweened value to the starting value and
 * returns a random per-axis offset whose range shrinks linearly as factor goes from 0 to 1, while
 * Begin sets up the component and records the starting value.
 */
using System;
using UnityEngine;

/// <summary>
/// 震动效果，类似PunchOrShake
/// </summary>
public class TweenShake : PunchOrShake
{
    /// <summary>
    /// 当前值由此函数处理
    /// </summary>
    /// <param name="factor"></param>
    /// <param name="isFinish"></param>
    /// <returns></returns>
    protected override Vector3 ValueHandle(float factor, bool isFinish)
    {
        Vector3 vct3;
        // The range narrows as the tween progresses: with amount.x 4 at factor 0.75, strength is
        // 0.25, so x falls in [-1, 1], and at factor 1 every axis returns 0.
        float strength = 1 - factor;
        value = from;

        vct3.x = UnityEngine.Random.Range(-amount.x*strength, amount.x*strength);
        vct3.y = UnityEngine.Random.Range(-amount.y*strength, amount.y*strength);
        vct3.z = UnityEngine.Random.Range(-amount.z*strength, amount.z*strength);

        return vct3;
    }

    /// <summary>
    /// 继承的克隆
    /// </summary>
    /// <param name="go"></param>
    /// <param name="duration"></param>
    /// <param name="amount"></param>
    /// <param name="localType"></param>
    /// <returns></returns>
    static public TweenShake Begin(GameObject go, float duration, Vector3 amount, LocalType localType = LocalType.LocalPosition)
    {
        TweenShake comp = UITweener.Begin<TweenShake>(go, duration);
        comp.localType = localType;
        comp.amount = amount;
        comp.from = comp.value; //此操作保证了当前值是正确的

        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
