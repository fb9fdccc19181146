// Stand-in for the native plug-in's billing: the store events and the Android billing the shop derives from.
// It answers unpaid: products come back without a price, no purchase completes and nothing counts as purchased.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public delegate void BillingProductsRequestCompletion(IList _regProductsList, string _error);
    public delegate void TransactionCompletion(IList _finishedTransactions);
    public delegate void BillingComplete(IList _finishedTransactions);

    public class Billing : MonoBehaviour
    {
        public static event BillingProductsRequestCompletion BillingProductsRequestFinishedEvent;
        public static event TransactionCompletion TransactionFinishedEvent;
        public static event BillingComplete BillingCompleteEvent;

        /// <summary>Raises the store's answer on the next frame, after the caller's frame, as a store answers later.</summary>
        protected static void AnswerNextFrame(Action answer)
        {
            Action once = null;
            once = () =>
            {
                PlayerLoop.Updated -= once;
                try { answer(); }
                catch (Exception e) { Debug.LogException(e); }
            };
            PlayerLoop.Updated += once;
        }

        protected static void RaiseProductsRequestFinished(IList products, string error)
        {
            BillingProductsRequestFinishedEvent?.Invoke(products, error);
        }

        protected static void RaiseTransactionsFinished(IList transactions)
        {
            BillingCompleteEvent?.Invoke(transactions);
            TransactionFinishedEvent?.Invoke(transactions);
        }
    }

    public class BillingAndroid : Billing
    {
        /// <summary>FOR TESTS ONLY: when true, BuyProduct completes and the product counts as purchased. Default false; nothing else sets it.</summary>
        public static bool TestPurchaseSucceeds;

        static readonly HashSet<string> purchased = new HashSet<string>();

        protected List<BillingProduct> RequestedProducts;
        protected BillingSettings Settings;

        protected virtual void Initialise(BillingSettings _settings)
        {
            Settings = _settings;
        }

        public void SetRequestProducts(List<BillingProduct> _products)
        {
            RequestedProducts = _products;
        }

        /// <summary>Answers with a List of new products carrying the requested ids and no price.</summary>
        public virtual void RequestForBillingProducts(List<BillingProduct> _billingProducts)
        {
            var found = new List<BillingProduct>();
            foreach (var p in _billingProducts)
                found.Add(new BillingProduct { ProductIdentifier = p.ProductIdentifier, IsConsumable = p.IsConsumable });
            AnswerNextFrame(() => RaiseProductsRequestFinished(found, null));
        }

        public virtual bool IsProductPurchased(string _productID)
        {
            return TestPurchaseSucceeds && purchased.Contains(_productID);
        }

        /// <summary>Answers with one transaction for the product: cancelled (Error set), unless TestPurchaseSucceeds.</summary>
        public virtual void BuyProduct(string _productID)
        {
            var transaction = new BillingTransaction { ProductIdentifier = _productID };
            if (TestPurchaseSucceeds)
            {
                purchased.Add(_productID);
                transaction.RawPurchaseData = "{\"productId\":\"" + _productID + "\"}";
                transaction.TransactionReceipt = "test-signature";
            }
            else
            {
                transaction.Error = "The purchase was cancelled.";
            }
            var transactions = new List<BillingTransaction> { transaction };
            AnswerNextFrame(() => RaiseTransactionsFinished(transactions));
        }

        /// <summary>Finds nothing to restore, and so raises nothing.</summary>
        public virtual void RestoreCompletedTransactions()
        {
        }

        public virtual void CustomVerificationFinished(BillingTransaction _transaction)
        {
        }
    }
}
