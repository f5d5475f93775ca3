using UnityEngine;

/// <summary>
/// 没有 AppStart 时承载更新协程的组件
/// </summary>
public class ShowGizmos : MonoBehaviour
{
}
