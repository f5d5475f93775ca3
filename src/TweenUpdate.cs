/*
 * Plays a looping frame animation on the child sprite named "0" by changing its sprite name every
 * fifth Update, cycling through indices 0 to 9 and clearing the sprite while the object is
 * inactive.
 */
using UnityEngine;

/// <summary>
/// 劫持动画，实现自行控制的动画效果
/// </summary>
public class TweenUpdate : MonoBehaviour
{
    /// <summary>
    /// 自身对象引用
    /// </summary>
    private Transform thisTran;
    private UISprite picture;

    //图片资源头
    private string strHead = "1_0000";

    /// <summary>
    /// 当前图片下标
    /// </summary>
    int curIndex = 0;
    
    private uint count = 0;

    void Start () 
    {
        //根节点
        thisTran = transform;
        //动画图片节点，只会有一个子节点
        picture = thisTran.FindChild("0").GetComponent<UISprite>();
        picture.spriteName = string.Empty;
        picture.SetDimensions(110, 110);
    }

    void Update () 
    {
        if (this.gameObject.active == false)
        {
            picture.spriteName = string.Empty;
            return;
        }

        // The sprite advances only on every fifth call, and the counter is reset to 0 whenever a
        // frame is shown.
        count++;
        if (count < 5) //60hz，过快
        {
            return;
        }

        count = 0;

        if (picture.transform == null)
        {
            return;
        }

        // The index wraps after 9, so sprite names run from strHead plus "0" to strHead plus "9".
        if (curIndex >= 10)
        {
            curIndex = 0;
        }
        picture.spriteName = strHead + curIndex.ToString();
        curIndex++;
    } 
}
