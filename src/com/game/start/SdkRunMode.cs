/*
 * Distribution channel the build runs under. UpdateView picks the logo and background from
 * RunModeTw, RunModeTw_gardavex and RunModeHongKang.
 */
namespace com.game.start
{
    /// <summary>
    /// 渠道运行模式
    /// </summary>
    public enum SdkRunMode
    {
        RunModeDeveloper = 0,
        RunMode4399 = 1,
        RunMode91 = 2,
        RunModeKr = 3,
        RunModeTw = 4,
        RunModeShouQ = 5,
        RunModeWeiXin = 6,
        RunModeKakao = 7,
        RunModeTw_gardavex = 8,
        RunModeHongKang = 9,
        RunModeTw_istar = 10,
        RunModeUC = 11,
    }
}
