// Stand-in for the DataEye SDK's DCVirtualCurrency: a payment report, printed.
using UnityEngine;

public class DCVirtualCurrency
{
    public static void paymentSuccess(string orderId, string iapId, double currencyAmount, string currencyType, string paymentType)
    {
        Debug.Log("DataEye: paymentSuccess " + orderId + " " + iapId + " " + currencyAmount + " " + currencyType + " " + paymentType);
    }
}
