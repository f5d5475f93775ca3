namespace Assets.Plugins.SDKManager
{
    /// <summary>
    /// 充值商品编号
    /// </summary>
    public enum KrRechargeProductId
    {
        MXQY_PRODUCT_1 = 1,
        MXQY_PRODUCT_2 = 2,
        MXQY_PRODUCT_3 = 3,
        MXQY_PRODUCT_4 = 4,
        MXQY_PRODUCT_5 = 5,
        MXQY_PRODUCT_6 = 6,
    }
}
