/// <summary>
/// Static facade for in-app billing whose initialization, inventory, purchase, consume, purchase
/// data and verification calls forward straight to the GoogleInappBillingHelper singleton. Callers
/// receive results through (string, bool) callbacks as that helper reports them, and the reported
/// purchase type is fixed to Google billing.
/// </summary>
public class InappPurchaseHelper
{
	#region Enum

	public enum InappPurchaseType
	{
		TestInappPurchase,
		GoogleInappBilling,
		AppleInappPurchase,
	}

	#endregion

	#region Proterty
	/// <summary>
	/// Returns GoogleInappBilling regardless of platform or settings.
	/// </summary>
	public static InappPurchaseType inappPurchaseType		{ get { return InappPurchaseType.GoogleInappBilling; } }
	/// <summary>
	/// Reflects the billing helper's own state, which Initialize sets up.
	/// </summary>
	public static bool isInitialize							{ get { return GoogleInappBillingHelper.instance.isInitialize; } }
	#endregion

	#region Initialize

	public static void Initialize()
	{
		GoogleInappBillingHelper.instance.Initialize();
	}

	public static void Dispose()
	{
		GoogleInappBillingHelper.instance.Dispose();
	}

	#endregion

	#region All

	public static void SearchInventory(string item, System.Action<string, bool> onResult)
	{
		GoogleInappBillingHelper.instance.SearchInventory(item, onResult);
	}

	public static void Purchase(string item, System.Action<string, bool> onResult)
	{
		GoogleInappBillingHelper.instance.Purchase(item, onResult);
	}

	public static void Consume(string item, System.Action<string, bool> onResult)
	{
		GoogleInappBillingHelper.instance.Consume(item, onResult);
	}

	public static void ConsumePurchase(System.Action<string, bool> onResult)
	{
		GoogleInappBillingHelper.instance.ConsumePurchase(onResult);
	}

	public static object GetPurchaseData()
	{
		return GoogleInappBillingHelper.instance.GetPurchaseData();
	}

	public static void RestoreCompletedTransactions(System.Action<string, bool> onResult)
	{
	}

	public static void CheckVerifiServer(System.Action<string, bool> onResult)
	{
		GoogleInappBillingHelper.instance.CheckVerifiServer(onResult);
	}

	public static void VerifyPurchase(System.Action<string, bool> onResult)
	{
		GoogleInappBillingHelper.instance.VerifyPurchase(onResult);
	}

	#endregion
}
