using EvriRen;
using System;
using System.Collections;
using UnityEngine;

namespace IAP
{

    public class OneStoreIapManager : MonoBehaviour
    {
        private enum State
        {
            None = 0,
            QueryProducts,
            CheckCount,
            RequestingTID,
            Purchasing,
            VerifyReciept,
        }

        private static OneStoreIapManager _instance;
        private State m_state;
        private Purchaser.IAPProduct m_curProduct;
        private string m_curTID;
        private AndroidJavaObject unityPlayerClass;
        private AndroidJavaObject currentActivity;
        private AndroidJavaObject iapRequestAdapter;
        private bool DEBUG_MODE;

        // Remote Url for Generating TID
        static string ServerURL = "http://iap-server.example/iap/onestore/gentid";

        static public OneStoreIapManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameObject().AddComponent<OneStoreIapManager>();
                    _instance.gameObject.name = "OneStoreIapManager";
                }
                return _instance;
            }
        }

        public static string AppId
        {
            get
            {
                return "YOUR_ONESTORE_APP_ID";
            }
        }

        public bool CanWork
        {
            get { return m_state == State.None && iapRequestAdapter != null; }
        }

        // 구매완료시 알리는 콜백 //bool은 성공여부, Purchaser.IAPProduct는 product, string은 tid
        public Action<bool, Purchaser.IAPProduct, string> PurchasedCallback;

        public void Init()
        {
            try
            {
#if UNITY_ANDROID
                unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

                if (currentActivity != null)
                {
                    iapRequestAdapter = new AndroidJavaObject(
                     "com.onestore.iap.unity.RequestAdapter", new object[] { "OneStoreIapManager", currentActivity, DEBUG_MODE });
                }
#endif
                Debug.LogFormat("Purchaser : Init Completed = {0}", CanWork.ToString());
                DontDestroyOnLoad(gameObject);
                m_state = State.None;
            }
            catch (Exception ex)
            {
                Debug.LogFormat("Purchaser : {0}", ex.Message);
            }
        }
        public string Price(Purchaser.IAPProduct item)
        {
            switch (item)
            {
                case Purchaser.IAPProduct.GEM20:
                    return "₩ 1,000";
                case Purchaser.IAPProduct.GEM100:
                    return "₩ 3,500";
                case Purchaser.IAPProduct.GEM220:
                    return "₩ 6,900";
                case Purchaser.IAPProduct.GEM480:
                    return "₩ 13,900";
                case Purchaser.IAPProduct.GEM1300:
                    return "₩ 19,900";
                case Purchaser.IAPProduct.GEM2800:
                    return "₩ 33,900";
                case Purchaser.IAPProduct.PACKAGE_FAIRY_1:
                    return "₩ 1,500";
                case Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_1:
                    return "₩ 1,000";
                case Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_2:
                    return "₩ 1,500";
                case Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_3:
                    return "₩ 5,500";
                case Purchaser.IAPProduct.PACKAGE_BATTLESUPPORT_4:
                    return "₩ 8,900";
                case Purchaser.IAPProduct.PACKAGE_EVENT_1:
                    return "₩ 1,000";
                case Purchaser.IAPProduct.PACKAGE_FAIRY_2:
                    return "₩ 6,900";
                case Purchaser.IAPProduct.PACKAGE_GOLD_1:
                    return "₩ 1,000";
                case Purchaser.IAPProduct.PACKAGE_BUFF_1:
                    return "₩ 3,000";
                case Purchaser.IAPProduct.PACKAGE_BUFF_2:
                    return "₩ 3,000";
                case Purchaser.IAPProduct.PACKAGE_BUFF_3:
                    return "₩ 3,000";
                case Purchaser.IAPProduct.PACKAGE_HEROSTAR_1:
                    return "₩ 2,900";
                case Purchaser.IAPProduct.PACKAGE_HEROSTAR_2:
                    return "₩ 5,400";
                case Purchaser.IAPProduct.PACKAGE_HEROSTAR_3:
                    return "₩ 8,900";
                case Purchaser.IAPProduct.PACKAGE_HEROSTAR_4:
                    return "₩ 11,900";
                case Purchaser.IAPProduct.PACKAGE_HEROSTAR_5:
                    return "₩ 16,900";
                case Purchaser.IAPProduct.PACKAGE_HEROSTAR_MASTER:
                    return "₩ 38,900";
                case Purchaser.IAPProduct.PACKAGE_ARTIFACT:
                    return "₩ 7,900";
                default:
                    return "₩ 00";
            }
        }


        public void BuyProduct(Purchaser.IAPProduct product)
        {
            Debug.LogFormat("Purchaser : current State = {0}", m_state.ToString());
            if (m_state != State.None)
            {
                return;
            }

            m_curProduct = product;
            m_state = State.RequestingTID;

            IAPOneStoreDesc IAPDesc = new IAPOneStoreDesc();

            ElreVia values = new ElreVia();

            values.addValue("productId", Purchaser.IAPProductDesc.GetPurchaseID(m_curProduct));
            values.addValue("onestoreId", IAPDesc.GetMarketID(m_curProduct));

            WWW m_www = values.MakeRequest(ServerURL);

            Debug.LogFormat("Purchaser starting gen TID with Data : {0}", values.PostData);

            StartCoroutine(waitForGenerateTID(m_www));
        }

        public void RequestSubtractPoints(Purchaser.IAPProduct product)
        {
            Debug.LogFormat("Purchaser : Subtract Point {0}", product.ToString());

            var mIAPOneStoreDesc = new IAPOneStoreDesc();
            string[] checkArray = new string[] { mIAPOneStoreDesc.GetMarketID(product) };
            iapRequestAdapter.Call("requestChangeProductProperties", false, "subtract_points", AppId, checkArray);
        }
        public void QueryAllProducts()
        {
            m_state = State.QueryProducts;
            iapRequestAdapter.Call("requestProductInfo", false, AppId);
        }
        private void Destroy()
        {
            if (unityPlayerClass != null) unityPlayerClass.Dispose();
            if (currentActivity != null) currentActivity.Dispose();
            if (iapRequestAdapter != null) iapRequestAdapter.Dispose();
        }

        #region Request products
        private void purchaseRequest(Purchaser.IAPProduct product, string tid)
        {
            if (iapRequestAdapter != null)
            {
                Debug.LogFormat("Purchaser : Try purchase {0}", product.ToString());
                var mIAPOneStoreDesc = new IAPOneStoreDesc();
                string productID = mIAPOneStoreDesc.GetMarketID(product);
                //--------------------------------------------------------------
                //PARAM1: APPID
                //PARAM2 : 결제아이템, 즉 상품코드, 상품[B] XXXXXXXXX
                //PARAM3 : 빈 문자열
                //PARAM4 : 게임내 아이템 구분하기 위한 KEY
                //PARAM5 : X 만입력
                //--------------------------------------------------------------
                iapRequestAdapter.Call("requestPayment", AppId, productID, string.Empty, tid, "X");
            }
        }

        public void RequestCheckPurchasability(Purchaser.IAPProduct[] product)
        {
            IAPOneStoreDesc mIAPOneStoreDesc = new IAPOneStoreDesc();

            string[] checkArray = new string[product.Length];
            for (int i = 0; i < product.Length; ++i)
            {
                string productID = mIAPOneStoreDesc.GetMarketID(product[i]);
                checkArray[i] = productID;
            }

            iapRequestAdapter.Call("requestCheckPurchasability", true, AppId, checkArray);
        }

        private void queryPendingPurchases(Purchaser.IAPProduct[] product)
        {
            if (iapRequestAdapter != null)
            {
                Debug.LogFormat("Purchaser : Try request_purchase_history {0}", new object[] { product.ToString() });
                //--------------------------------------------------------------
                //PARAM1 : RSA키를 사용하지 않을 경우 FALSE
                //PARAM2 : ApplicationID for APP
                //PARAM3 : 상품 Code
                //--------------------------------------------------------------
                string[] productId = new string[product.Length];
                IAPOneStoreDesc onestore = new IAPOneStoreDesc();
                for (int i = 0; i < product.Length; i++)
                {
                    productId[i] = onestore.GetMarketID(product[i]);
                }

                iapRequestAdapter.Call("requestPurchaseHistory", false, AppId, productId);
            }
        }
        public void CommandResponse(string response)
        {
            Debug.Log("Purchaser : " + response);

            Model.IAP.Response jsonResponse = JsonUtility.FromJson<Model.IAP.Response>(response);


            printResponse(jsonResponse); //로깅

            if (m_state == State.CheckCount)
            {
                //상품 구매 전에 상품 체크임
                checkCount(jsonResponse);
            }
            else if (m_state == State.QueryProducts)
            {
                m_state = State.None;
                //최초 상품정보 얻어올때
                parsingPrice(jsonResponse);
            }
        }
        #endregion


        #region Description Handle
        private void parsingPrice(Model.IAP.Response data)
        {
            var onestoreDesc = new IAPOneStoreDesc();
            foreach (var v in data.result.product)
            {
                Purchaser.IAPProduct iapProduct = onestoreDesc.GetProduct(v.id);
                string idStr = Purchaser.IAPProductDesc.GetPurchaseID(iapProduct);
                string key = string.Format("IAP_Price_{0}", idStr);
                string price = string.Format("₩ {0}", (int)v.price);
                PlayerPrefs.SetString(key, price);

                if (v.validity > 0)
                {
                    PurchasedCallback(true, iapProduct, "pending");
                }
            }
        }

        private void checkCount(Model.IAP.Response data)
        {
            Debug.LogFormat("Purchaser checkCount: {0}", data.result.product[0].ToString());
            if (data.result.product[0].validity > 0)
            {
                //배열 하나만 보내고 있으니 하나로 하자
                Model.IAP.OnestoreProduct p = data.result.product[0];
                Purchaser.IAPProduct product = new IAPOneStoreDesc().GetProduct(p.id);
                m_state = State.None;

                if (PurchasedCallback != null)
                {
                    PurchasedCallback(true, product, "pending");
                }
            }
            else if (data.result.product[0].validity == 0)
            {
                m_state = State.RequestingTID;

                IAPOneStoreDesc IAPDesc = new IAPOneStoreDesc();

                ElreVia values = new ElreVia();

                values.addValue("productId", Purchaser.IAPProductDesc.GetPurchaseID(m_curProduct));
                values.addValue("onestoreId", IAPDesc.GetMarketID(m_curProduct));

                WWW m_www = values.MakeRequest(ServerURL);

                Debug.LogFormat("Purchaser starting gen TID with Data : {0}", values.PostData);

                StartCoroutine(waitForGenerateTID(m_www));
            }
        }


        #endregion

        IEnumerator waitForGenerateTID(WWW www)
        {
            float waitTime = 0f;
            bool continuePurchasing = true;
            bool hasError = true; // cancel, timeout, etc..

            while (!www.isDone)
            {
                yield return null;
                if (waitTime >= 10.0f)
                {
                    continuePurchasing = false;
                    break;
                }
                waitTime += Time.deltaTime;
            }


            if ((continuePurchasing && www.error == null))
            {
                Debug.LogFormat("Purchaser genTID response : {0}", www.text);
                var dict = Util.parseJson(www.text);
                if (Convert.ToInt32(dict["result"]) == 0)
                {
                    m_curTID = Convert.ToString(dict["tid"]);
                    m_state = State.Purchasing;
                    purchaseRequest(m_curProduct, m_curTID);
                    hasError = false;
                }
            }

            if (www.error != null)
            {
                Debug.LogFormat("Purchaser gen TID error : {0}", www.error);
            }

            if (hasError)
            {
                m_state = State.None;
                if (PurchasedCallback != null)
                {
                    PurchasedCallback(false, Purchaser.IAPProduct.NUMBER_OF_PRODUCTS, string.Empty);
                }
            }
        }

        #region Response Handle
        public void CommandError(string message)
        {
            Debug.Log("--------------------------------------------------------");
            Debug.Log("[UNITY] CommandError >>> " + message);
            Debug.Log("--------------------------------------------------------");
            var Error = JsonUtility.FromJson<Model.IAP.Error>(message);
            Debug.Log(">>> " + Error.ToString());
            Debug.Log("--------------------------------------------------------");

            m_state = State.None;
        }

        public void PaymentResponse(string response)
        {
            Model.IAP.Response jsonResponse = JsonUtility.FromJson<Model.IAP.Response>(response);

            printResponse(jsonResponse);

            if (m_state == State.Purchasing)
            {

                m_state = State.VerifyReciept;

                //구매내역확인
                iapRequestAdapter.Call("verifyReceipt", AppId, jsonResponse.result.txid, jsonResponse.result.receipt);
            }
        }

        private void printResponse(Model.IAP.Response data)
        {
            Debug.LogFormat("Purcahaser : {0}", data.method);
            Debug.LogFormat("Purchaser Result : {0}, {1}, {2}", data.result.code, data.result.message, data.result.txid);

            foreach (var v in data.result.product)
            {
                Debug.LogFormat("Purchaser Result.Product : {0} ", v.ToString());
            }
        }

        public void PaymentError(string message)
        {
            Debug.Log("--------------------------------------------------------");
            Debug.Log("[UNITY] PaymentError >>> " + message);
            Debug.Log("--------------------------------------------------------");
            var Error = JsonUtility.FromJson<Model.IAP.Error>(message);
            Debug.Log(">>> " + Error.ToString());
            Debug.Log("--------------------------------------------------------");

            m_state = State.None;

            Debug.Log("Purchaser PurchasedCallback : " + (PurchasedCallback != null));
            if (PurchasedCallback != null)
            {
                PurchasedCallback(false, Purchaser.IAPProduct.NUMBER_OF_PRODUCTS, string.Empty);
            }
        }

        public void ReceiptVerificationResponse(string result)
        {
            Debug.Log("--------------------------------------------------------");
            Debug.Log("[UNITY] ReceiptVerificationResponse >>> " + result);
            Debug.Log("--------------------------------------------------------");
            var res = JsonUtility.FromJson<Model.IAP.VerifyReceipt>(result);
            Debug.Log(">>> " + res.ToString());
            Debug.Log("--------------------------------------------------------");

            if (res.status == 0)
            {
                m_state = State.None;
                if (PurchasedCallback != null)
                {
                    PurchasedCallback(true, m_curProduct, m_curTID);
                }
                m_curTID = string.Empty;
            }
            else
            {
                Debug.Log("SyvezoGames Error");
                m_state = State.None;
                if (PurchasedCallback != null)
                {
                    PurchasedCallback(false, m_curProduct, m_curTID);
                }
                m_curTID = string.Empty;
            }
        }

        public void ReceiptVerificationError(string message)
        {
            Debug.Log("--------------------------------------------------------");
            Debug.Log("[UNITY] ReceiptVerificationError >>> " + message);
            Debug.Log("--------------------------------------------------------");
            var Error = JsonUtility.FromJson<Model.IAP.Error>(message);
            Debug.Log(">>> " + Error.ToString());
            Debug.Log("--------------------------------------------------------");

            m_state = State.None;
            if (PurchasedCallback != null)
            {
                PurchasedCallback(false, Purchaser.IAPProduct.NUMBER_OF_PRODUCTS, null);
            }
        }
        #endregion


        IEnumerator waitForSlack(WWW msg)
        {
            while (!msg.isDone)
            {
                yield return null;
            };
        }
    }
}
