// Stand-in for the Android billing plugin's GoogleProductTemplate (details of one store product).
public class GoogleProductTemplate
{
    public string SKU;
    public string Description;
    public string LocalizedPrice;
    public float Price;
    public string PriceCurrencyCode;
}
