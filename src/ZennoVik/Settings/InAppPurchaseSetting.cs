/*
 * Stores a Google Play public key and an ordered list of Product entries, each with a product
 * type, a base name, per-store names and matching override flags. AddProduct and both
 * RemoveProduct overloads edit the list in place and call Apply only when it changed. The
 * productList setter calls Apply only when a different list object is assigned, and the key setter
 * never calls it.
 */
using ZennoVik.Purchasing;
using System.Collections.Generic;
using UnityEngine;

namespace ZennoVik.Settings
{
    public class InAppPurchaseSetting : SettingAbstract<InAppPurchaseSetting>
    {
        [System.Serializable]
        public class Product
        {
            public ProductType productType;

            public bool overrideNameAppleAppStore;

            public bool overrideNameMacAppStore;

            public bool overrideNameGooglePlayStore;

            public bool overrideNameWindowsStore;

            public string name;

            public string nameAppleAppStore;

            public string nameMacAppStore;

            public string nameGooglePlayStore;

            public string nameWindowsStore;
        }

        [SerializeField]
        private string _googlePlayPublicKey = string.Empty;

        [SerializeField]
        private List<Product> _productList = new List<Product>();

        public string googlePlayPublicKey
        {
            set
            {
                if (_googlePlayPublicKey != value)
                {
                    _googlePlayPublicKey = value;
                }
            }
            get
            {
                return _googlePlayPublicKey;
            }
        }

        public List<Product> productList
        {
            set
            {
                if (_productList != value)
                {
                    _productList = value;
                    Apply();
                }
            }
            get
            {
                return _productList;
            }
        }

        public void AddProduct(Product product)
        {
            _productList.Add(product);
            Apply();
        }

        public void RemoveProduct(Product product)
        {
            // Product defines no Equals, so Contains matches only the same object. If that object
            // was added twice, one call removes only the first occurrence.
            if (_productList.Contains(product))
            {
                _productList.Remove(product);
                Apply();
            }
        }

        public void RemoveProduct(int index)
        {
            // An index at or past Count is ignored. A negative index passes this check, and
            // RemoveAt throws ArgumentOutOfRangeException.
            if (_productList.Count > index)
            {
                _productList.RemoveAt(index);
                Apply();
            }
        }
    }
}
