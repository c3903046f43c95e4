/// <summary>
/// Serializable holder of one Android purchase ID string, empty by default, which ToString returns
/// unchanged.
/// </summary>
[System.Serializable]
public class PurchaseIDs
{
	public string AndroidPurchaseID = string.Empty;

	public override string ToString()
	{
		return AndroidPurchaseID;
	}
}
