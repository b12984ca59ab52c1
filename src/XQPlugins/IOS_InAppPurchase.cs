/*
 * Bridges the store purchase flow to PayManager through a lazily created singleton kept across
 * scenes. Awake picks a product id list by XQPluginsConfig.nLanguage and hands it to
 * IOS_InAppPurchaseManager.init. A list position is the purchase index used both by BuyItem and by
 * UnlockProducts, which forwards a completed id to PayManager.callback_payScuccess.
 */
using UnityEngine;
using System.Collections.Generic;

namespace XQPlugins
{
    public class IOS_InAppPurchase : MonoBehaviour
    {
        private static IOS_InAppPurchase _instance = null;
        public static IOS_InAppPurchase instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameObject("IOS_InAppPurchase").AddComponent<IOS_InAppPurchase>();
                    DontDestroyOnLoad(_instance);
                }
                return _instance;
            }
        }

        /// <summary>
        /// Order must match PayManager.PayType: position 0 is RewindTime, and so on through 6,
        /// which is RemoveAds.
        /// </summary>
        private List<string> nProductIDs = new List<string>();

        void Awake()
        {
            if (XQPluginsConfig.nLanguage == XQPluginsConfig.ConfigLanguage.CN)
            {
                // The CN list holds eight ids; its last one sits at position 7, which
                // PayManager.callback_payScuccess rejects because it accepts 0 to 6 only.
                nProductIDs = new List<string>() {
                                                "com.AlraTo.Parking3DCityCN.RewindTime"
                                                ,"com.AlraTo.Parking3DCityCN.UnLockFun"
                                                ,"com.AlraTo.Parking3DCityCN.UnLockKids"
                                                ,"com.AlraTo.Parking3DCityCN.UnLockBaby"
                                                , "com.AlraTo.Parking3DCityCN.UnLockAllLevels"
                                                , "com.AlraTo.Parking3DCityCN.UnLockAll"
                                                , "com.AlraTo.Parking3DCityCN.RemoveAds"
                                                , "com.AlraTo.MonsterChaosCN.RemoveAds"
                                                };
            }
            else
            {
                nProductIDs = new List<string>() {
                                                "com.AlraTo.Parking3DCityEN.RewindTime"
                                                , "com.AlraTo.Parking3DCityEN.UnLockFun"
                                                , "com.AlraTo.Parking3DCityEN.UnLockKids"
                                                ,"com.AlraTo.Parking3DCityEN.UnLockBaby"
                                                , "com.AlraTo.Parking3DCityEN.UnLockAllLevels"
                                                , "com.AlraTo.Parking3DCityEN.UnLockAll"
                                                , "com.AlraTo.Parking3DCityEN.RemoveAds"
                                                };
            }
            // Init receives the complete list once, when the component wakes.
            IOS_InAppPurchaseManager.init(nProductIDs);
        }

        public void BuyItem(int index)
        {
            Debug.LogError("index = " + index + " nProductIDs.Length = " + nProductIDs.Count);
            // Indices outside 0 to Count-1 return without starting a purchase, e.g. 7 on the
            // seven-entry list.
            if (index >= nProductIDs.Count || index < 0)
                return;
            Debug.Log("nProductIDs[index] = " + nProductIDs[index]);
            IOS_InAppPurchaseManager.buyItem(nProductIDs[index]);
        }
        public void BuyRestore()
        {
            SA.IOSNative.StoreKit.PaymentManager.Instance.RestorePurchases();
        }
        public void UnlockProducts(string id)
        {
            // IndexOf returns the first match, so the id's list position becomes the PayType
            // value; unknown ids are ignored.
            if (nProductIDs.Contains(id))
                PayManager.instance.callback_payScuccess(nProductIDs.IndexOf(id));
        }
        public void FailedProducts(string id)
        {
        }
    }
}
