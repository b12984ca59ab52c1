/*
 * Applies purchase results to the game and forwards purchase requests to the native side through
 * AndroidHandle. The singleton is created on demand by instance, or taken over by whichever
 * PayManager runs Awake. Awake also marks it persistent and calls initPay. Payment requests send
 * "Pay_payGold" with a PayType index. On success, callback_payScuccess updates GameSave or
 * XQADSave, refreshes each UI layer that currently has an instance, and then records the sale with
 * XQUmengStatistics.
 */
using UnityEngine;

namespace XQPlugins
{
    public class PayManager : MonoBehaviour
    {
        private bool _init = false;

        private static PayManager _instance = null;
        public static PayManager instance
        {
            get
            {
                if (_instance == null)
                {
                    // AddComponent runs Awake right away, which registers this object, keeps it
                    // across scenes and initialises payment.
                    _instance = new GameObject("PayManager").AddComponent<PayManager>();
                }
                return _instance;
            }
        }
        void Awake()
        {
            // Assigning here lets a PayManager placed in a scene become the instance, replacing
            // any earlier one.
            _instance = this;
            DontDestroyOnLoad(this);
            initPay();
        }
        /// <summary>
        /// Values 0 to 6 double as indices into the product id list and GoldPrice.m_GoldPrice;
        /// PayNUM is the count, and callback_payScuccess rejects it.
        /// </summary>
        public enum PayType
        {
            RewindTime = 0,
            UnLockFun,
            UnLockKids,
            UnLockBaby,
            UnLockAllLevels,
            UnLockAll,
            RemoveAds,
            PayNUM
        }
        public void initPay()
        {
            // The _init flag makes repeated calls send Pay_init only once per instance.
            if (_init)
                return;
            AndroidHandle.Call("Pay_init");
            _init = true;
        }
        public void OnPayRemoveAD()
        {
        }
        public void OnPayRestore()
        {
        }
        public void OnPay(PayType type)
        {
            // Requests made before initPay has run are dropped.
            if (!_init)
                return;
            int index = (int)type;
            Debug.Log("OnPay ：" + index); AndroidHandle.Call("Pay_payGold", index);

        }
        /// <summary>
        /// Unlike the PayType overload, this sends the index without checking _init or its range.
        /// </summary>
        public void OnPay(int index)
        {
            Debug.Log("OnPay:" + index);
            AndroidHandle.Call("Pay_payGold", index);
        }
        public void callback_payScuccess(int index)
        {
            Debug.Log("payScuccess_callback: " + index);
            // Only 0 to 6 pass; e.g. 7 (PayNUM) or -1 returns before any state change or
            // analytics.
            if (index >= (int)PayType.PayNUM || index < 0)
                return;
            switch ((PayType)index)
            {
                case PayType.RewindTime:
                    GameSave.instance.rewindTime = true;
                    // Each layer refresh is skipped when that layer's instance is null, so only
                    // screens that exist get redrawn.
                    if (UpgateLayer.instance != null)
                        UpgateLayer.instance.updateItems();
                    if (GameUpgateLayer.instance != null)
                        GameUpgateLayer.instance.updateItems();
                    // If the purchase lands while the game is in the Crash state, the crash screen
                    // is told the unlock has finished.
                    if (GameStateManager.instance != null && GameStateManager.instance.gameState == GameStateManager.GameState.Crash && GameCrashLayer.instance != null)
                        GameCrashLayer.instance.callback_FinishUnLock();
                    break;
                case PayType.UnLockKids:
                    GameSave.instance.setUnLockMode(GameMode.Kids);
                    if (UpgateLayer.instance != null)
                        UpgateLayer.instance.updateItems();
                    if (ModeLayer.instance != null)
                        ModeLayer.instance.updateItems();
                    if (GameUpgateLayer.instance != null)
                        GameUpgateLayer.instance.updateItems();
                    break;
                case PayType.UnLockFun:
                    GameSave.instance.setUnLockMode(GameMode.Fun);
                    if (UpgateLayer.instance != null)
                        UpgateLayer.instance.updateItems();
                    if (ModeLayer.instance != null)
                        ModeLayer.instance.updateItems();
                    if (GameUpgateLayer.instance != null)
                        GameUpgateLayer.instance.updateItems();
                    break;
                case PayType.UnLockBaby:
                    GameSave.instance.setUnLockMode(GameMode.Baby);
                    if (UpgateLayer.instance != null)
                        UpgateLayer.instance.updateItems();
                    if (ModeLayer.instance != null)
                        ModeLayer.instance.updateItems();
                    if (GameUpgateLayer.instance != null)
                        GameUpgateLayer.instance.updateItems();
                    break;
                case PayType.UnLockAllLevels:
                    GameSave.instance.setUnLockAllLevels();
                    if (GameUnLockLayer.instance != null)
                        GameUnLockLayer.instance.callback_FinishMedia();
                    if (UnLockLayer.instance != null)
                        UnLockLayer.instance.callback_FinishMedia();
                    break;
                case PayType.UnLockAll:
                    GameSave.instance.setUnLockAll();
                    if (UpgateLayer.instance != null)
                        UpgateLayer.instance.updateItems();
                    // Unlock-all redraws mode locks and level lists as well as upgrade items.
                    if (ModeLayer.instance != null)
                        ModeLayer.instance.LockToUnLock();
                    if (GameUpgateLayer.instance != null)
                        GameUpgateLayer.instance.updateItems();
                    if (LevelLayer.instance != null)
                        LevelLayer.instance.updateAllLevels();
                    if (GameLevelLayer.instance != null)
                        GameLevelLayer.instance.updateAllLevels();
                    break;
                case PayType.RemoveAds:
                    XQADSave.instance.enableAD = false;
                    if (UpgateLayer.instance != null)
                        UpgateLayer.instance.updateItems();
                    if (GameUpgateLayer.instance != null)
                        GameUpgateLayer.instance.updateItems();
                    break;
            }
            // Analytics run after the switch for every accepted index; the enum's name serves as
            // the item label, e.g. 2 becomes "UnLockKids".
            XQUmengStatistics.instance.GameAnalytics_Pay(GoldPrice.m_GoldPrice[index], 1);
            XQUmengStatistics.instance.GameAnalytics_Buy(string.Empty + (PayType)index, 1, 1);
        }
        public void callback_payScuccess(string indexstr)
        {
            // Convert.ToInt32 turns a null string into 0 (RewindTime) and throws on text that is
            // not an integer.
            callback_payScuccess(System.Convert.ToInt32(indexstr));
        }
    }
}
