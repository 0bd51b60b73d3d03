// Stand-in for the Yijie payment SDK; billing is not rebuilt. It answers as the SDK does, a JSON result sent by
// SendMessage to the named object's method, and that answer is unpaid: "1", the payment failed.
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("Tests")]

public class YijiePayInternal {
    // Only a test's own call may make it answer paid ("0").
    internal static string result = "1";

    public static void PayFor(string productId, string objectName, string method) {
        Debug.Log("payment: product " + productId + " answered " + result);
        GameObject target = GameObject.Find(objectName);
        if (target != null)
            target.SendMessage(method, "{\"result\":\"" + result + "\",\"customParams\":\"" + productId + "\"}");
    }
}
