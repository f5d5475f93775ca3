/*
 * Maps a recharge id string to a product code for one of three store platforms.
 * GetDifferentPlatfromToRechage picks one of three private lookups by an exact, case-sensitive
 * platform key (google_KR, Nstore_KR, Tstore_KR) and returns its code. SetNStoreBuyId and
 * SetTStoreBuyId are separate public lookups for a second id on two of those stores. Every lookup
 * accepts the same six id strings and returns string.Empty for anything else, including null.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Plugins.SDKManager
{
    /// <summary>
    /// 韩国平台手机充值工具类
    /// </summary>
    public class KoreaPlatformRechargeUtil
    {
        static Dictionary<string, int> rechargeTable1;

        static Dictionary<string, int> rechargeTable2;

        static Dictionary<string, int> rechargeTable3;

        static Dictionary<string, int> rechargeTable4;

        static Dictionary<string, int> rechargeTable5;

        static Dictionary<string, int> rechargeTable6;

        /// <summary>
        /// An unknown platform and an unknown id both give string.Empty, so callers cannot tell the
        /// two apart. Example: ("Nstore_KR", "550") goes to SetNStoreProduct and returns
        /// "1000010378", while ("google_kr", "550") matches no case because the keys are compared
        /// exactly.
        /// </summary>
        public static string GetDifferentPlatfromToRechage(string platfrom,string id)
        {
            // Starts empty so that a platform matching no case falls through to the return with
            // string.Empty.
            string product = string.Empty;
            switch(platfrom)
            {
                case "google_KR":
                    product = SetGooglePlayProduct(id);
                    break;
                case "Nstore_KR":
                    product = SetNStoreProduct(id);
                    break;
                case "Tstore_KR":
                    product = SetTStoreProduct(id);
                    break;
            }
            return product;
        }
        /// <summary>
        /// 设置GooglePlay充值的Pecode
        /// </summary>
        private static string SetGooglePlayProduct(string id)
        {
            // The codes follow the ids in order, so "165" gives "000001" and "1650" gives
            // "000004"; null or any other id reaches the default.
            switch (id)
            {
                case "165":
                    return "000001";
                case "250":
                    return "000002";
                case "550":
                    return "000003";
                case "1650":
                    return "000004";
                case "2750":
                    return "000005";
                case "5500":
                    return "000006";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// 设置NStore充值的PeCode
        /// </summary>
        private static string SetNStoreProduct(string id)
        {
            switch (id)
            {
                case "165":
                    return "1000010376";
                case "250":
                    return "1000010377";
                case "550":
                    return "1000010378";
                case "1650":
                    return "1000010379";
                case "2750":
                    return "1000010380";
                case "5500":
                    return "1000010381";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Public, unlike the product lookups, and not reached through
        /// GetDifferentPlatfromToRechage, so callers must invoke it separately. For every id it
        /// returns the same value as SetTStoreBuyId, e.g. "165" gives "23".
        /// </summary>
        public static string SetNStoreBuyId(string id)
        {
            switch (id)
            {
                case "165":
                    return "23";
                case "250":
                    return "24";
                case "550":
                    return "25";
                case "1650":
                    return "26";
                case "2750":
                    return "27";
                case "5500":
                    return "28";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// 设置TStore充值的PeCode
        /// </summary>
        private static string SetTStoreProduct(string id)
        {
            // Leading zeros are part of these codes, which is one reason the results stay strings
            // rather than numbers.
            switch (id)
            {
                case "165":
                    return "0910020794";
                case "250":
                    return "0910020795";
                case "550":
                    return "0910020796";
                case "1650":
                    return "0910020797";
                case "2750":
                    return "0910020798";
                case "5500":
                    return "0910020799";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Holds the same table as SetNStoreBuyId but as a separate copy, so editing one does not
        /// change the other.
        /// </summary>
        public static string SetTStoreBuyId(string id)
        {
            switch (id)
            {
                case "165":
                    return "23";
                case "250":
                    return "24";
                case "550":
                    return "25";
                case "1650":
                    return "26";
                case "2750":
                    return "27";
                case "5500":
                    return "28";
                default:
                    return string.Empty;
            }
        }
    }
}
