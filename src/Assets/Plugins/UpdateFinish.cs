namespace Assets.Plugins
{
    /// <summary>
    /// 更新结束回调
    /// </summary>
    public delegate void UpdateFinish();
}
