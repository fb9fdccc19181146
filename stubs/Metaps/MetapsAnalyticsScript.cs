// Stand-in for the Metaps analytics plug-in: it keeps the profile values and purchases it is given and sends nothing.
using System.Collections.Generic;
using UnityEngine;

public class MetapsAnalyticsScript : MonoBehaviour
{
    public static readonly Dictionary<string, string> UserProfile = new Dictionary<string, string>();
    public static readonly List<(string productId, float price, string currency)> Purchases = new List<(string, float, string)>();

    public static void SetUserProfile(string key, string value) { UserProfile[key] = value; }

    public static void TrackPurchase(string productId, float price, string currency) { Purchases.Add((productId, price, currency)); }
}
