// Stands in for Unity IAP's Product and ProductDefinition (only the product id).
namespace UnityEngine.Purchasing
{
    public class Product
    {
        public ProductDefinition definition { get; }

        public Product(string id)
        {
            definition = new ProductDefinition { id = id };
        }
    }

    public class ProductDefinition
    {
        public string id;
    }
}
