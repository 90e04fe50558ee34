// Stand-in for the Android billing plugin's AndroidInventory (the store's product catalogue).
using System.Collections.Generic;

public class AndroidInventory
{
    readonly List<GoogleProductTemplate> _products = new List<GoogleProductTemplate>();

    public GoogleProductTemplate GetProductDetails(string SKU)
    {
        return _products.Find(p => p.SKU == SKU);
    }

    // Stand-in only: the host fills the catalogue.
    public void AddProduct(GoogleProductTemplate p)
    {
        _products.Add(p);
    }
}
