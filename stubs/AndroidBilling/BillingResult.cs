// Stand-in for the Android billing plugin's BillingResult (answer to a purchase).
public class BillingResult
{
    public bool IsSuccess;
    public string SKU;

    public BillingResult(bool isSuccess, string sku)
    {
        IsSuccess = isSuccess;
        SKU = sku;
    }
}
