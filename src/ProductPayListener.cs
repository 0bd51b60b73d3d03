/*
 * The payment SDK calls payResult by name with a JSON string. A "0" result applies and saves the
 * product before onSuccess; "1" calls onFail, "2" calls onCancel, and other codes call nothing.
 */
using System;
using SFJSONObjectExt;
using UnityEngine;

// Receives the payment SDK's answer to ProductAttribute.Pay and calls back by it.
public class ProductPayListener : MonoBehaviour {
    public ProductAttribute product;
    public Action<ProductType> onSuccess, onCancel, onFail;

    void payResult(string result) {
        string resultCode = (string)new SFJSONObject(result).get("result");
        if (resultCode == "0") {
            product.Success();
            onSuccess(product.Type);
        }
        else if (resultCode == "1") {
            onFail(product.Type);
        }
        else if (resultCode == "2") {
            onCancel(product.Type);
        }
    }
}
