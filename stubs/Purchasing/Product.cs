// Stands in for Unity IAP's Product (nothing of it is read).
namespace UnityEngine.Purchasing
{
    public class Product
    {
    }
}
