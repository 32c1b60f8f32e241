/*
 * Wraps Unity IAP as a lazily created singleton that is also the store listener. Init registers
 * the configured product ids and starts UnityPurchasing. OnInitialized stores the controller and
 * sets initOk, which the price, buy and restore calls check first. A purchase shows the IAPLoading
 * spinner and starts a 180-second coroutine under the key UnityPurchaseFailed. ProcessPurchase or
 * OnPurchaseFailed removes that coroutine, stops the spinner and reports through OnPaySuccess; if
 * the coroutine fires first, it reports failure. Restores follow the same pattern with a 60-second
 * timer and m_RestoreCall.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using System;

namespace UnityEngine.Purchasing
{
    public class Unity_IAP : IStoreListener
    {
        private IStoreController m_controller;
        private IExtensionProvider m_extensions;

        private static Unity_IAP m_Instance;
        IAPConfig m_IAPConfig;

        Action<bool> m_RestoreCall;

        public Action<bool, int> OnPaySuccess;

        private Unity_IAP() { }


        public static Unity_IAP Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new Unity_IAP();
                }
                return m_Instance;
            }
        }


        public void Init(IAPConfig IAP_Config)
        {
            m_IAPConfig = IAP_Config;
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            for (int i = 0; i < IAP_Config.iAPConfig.Length; i++)
            {
                var iapItem = IAP_Config.iAPConfig[i];

                // Items with no product id are left out of the store catalogue, and every
                // registered product is Consumable whatever its ProductType.
                if (!ExtendClass.IsNull(iapItem.Product_ID))
                {
                    builder.AddProduct(iapItem.Product_ID, ProductType.Consumable);
                }
            }

            UnityPurchasing.Initialize(this, builder);
            Debug.Log("===================Unity_IAP 内购初始中==========================");
        }


        bool initOk = false;

        public string GetProdectPrice(string Product_ID)
        { 
            string Price = string.Empty;
            // Before initOk the result is empty. After that it is the store's localized metadata
            // string, not the config's Price.
            if (initOk)
            {
                Product[] products = m_controller.products.all;

                foreach (Product IAPProduct in products)
                {
                    if (IAPProduct.definition.id.Equals(Product_ID))
                    {
                        Price = IAPProduct.metadata.localizedPriceString;
                    }
                
                }
            }
            return Price;
        }
        void IStoreListener.OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("===================内购 初始成功==========================");
            m_controller = controller;
            m_extensions = extensions;

            initOk = true;
        }
        void IStoreListener.OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("=====================内购 初始失败=====================" + error);
            initOk = false;
        }

        IAPItem buyIapitem;
        PurchaseProcessingResult IStoreListener.ProcessPurchase(PurchaseEventArgs e)
        {
            String Product_ID = e.purchasedProduct.definition.id;
            // Maps the store's product id back to a config item. Success is reported before the
            // spinner and the timeout are cleared.
            IAPItem iapItem = m_IAPConfig.GetIAPItemByProductID(Product_ID);
            BuyResult(true, iapItem.ID);

            IAPLoading.Instance.StopLoading();
            CoroutineManager.Instance.RemoveCoroutine("UnityPurchaseFailed");
            Debug.Log("=====================内购=====================" + Product_ID);
            // Pending leaves the transaction unconfirmed with the store. It is returned only when
            // IsReset is false and the item's ProductType is 0.
            if (IAPManager.Instance.IsReset)
            {
                return PurchaseProcessingResult.Complete;
            }
            if (iapItem.ProductType == 0)
            {
                return PurchaseProcessingResult.Pending;
            }
            return PurchaseProcessingResult.Complete;
        }

        void IStoreListener.OnPurchaseFailed(Product i, PurchaseFailureReason p)
        {
            // The failed product argument is not read; failure is reported for the item stored by
            // the last BuyProduct call.
            BuyResult(false, buyIapitem.ID);

            IAPLoading.Instance.StopLoading();
            CoroutineManager.Instance.RemoveCoroutine("UnityPurchaseFailed");
        }


        public void BuyProduct(IAPItem iapitem, Action<bool, int> paySuccess)
        {
            // If the store is not ready, the callback hears failure at once and no purchase
            // starts.
            if (!initOk)
            {
                if (paySuccess != null)
                {
                    paySuccess(false, iapitem.ID);
                }
                return;
            }

            // Any earlier timer is cancelled first, so only the latest purchase can time out.
            CoroutineManager.Instance.RemoveCoroutine("UnityPurchaseFailed");

            buyIapitem = iapitem;
            OnPaySuccess = paySuccess;
            IAPLoading.Instance.StartLoading();
            m_controller.InitiatePurchase(iapitem.Product_ID);

            // After 180 seconds without a store answer, PurchaseFailed reports failure through
            // BuyResult.
            CoroutineManager.Instance.AddCoroutine("UnityPurchaseFailed", PurchaseFailed(180));

        }

        public void RestoreTransaction(Action<bool> restoreCall)
        {
            if (!initOk)
            {
                if (restoreCall != null)
                {
                    restoreCall(false);
                }
                return;
            }

            m_RestoreCall = restoreCall;
            IAPLoading.Instance.StartLoading();

            // After 60 seconds the spinner stops and m_RestoreCall hears false.
            CoroutineManager.Instance.AddCoroutine("UnityPurchaseFailed", RestoreFailed(60));

            // Restores go through the Apple store extension. Its callback stops the spinner and
            // passes the store's result to m_RestoreCall.
            m_extensions.GetExtension<IAppleExtensions>().RestoreTransactions((result) =>
             {
                 IAPLoading.Instance.StopLoading();
                 if (m_RestoreCall != null)
                 {
                     m_RestoreCall(result);
                 }
             });
        }


        void BuyResult(bool IsSucc, int ID)
        {

            // With no callback set, the result is only logged as an error.
            if (OnPaySuccess != null)
            {
                OnPaySuccess(IsSucc, ID);
            }
            else
            {
                Debug.LogError("OnPaySuccess is  NULL");
            }
        }
        IEnumerator PurchaseFailed(float time)
        {
            yield return new WaitForSeconds(time);
            BuyResult(false, buyIapitem.ID);
        }

        IEnumerator RestoreFailed(float time)
        {
            yield return new WaitForSeconds(time);
            IAPLoading.Instance.StopLoading();
            if (m_RestoreCall != null)
            {
                m_RestoreCall(false);
            }
        }

    }
}
