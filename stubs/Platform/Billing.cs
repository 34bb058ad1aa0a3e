// Stand-in for the store's billing service: every purchase answers unpaid. Only a test may set
// answerPaid to make it answer paid.
using System;

public static class Billing
{
    public static bool answerPaid;

    /// <summary>Answers at once with the product id and whether it was paid.</summary>
    public static void Buy(string productId, Action<string, bool> onResult)
    {
        onResult(productId, answerPaid);
    }
}
