/*
 * Holds one store product's data: sku, title, description, display price string, currency symbol
 * and code, and numeric price. The properties have private setters, so only the constructor or
 * SetData can change them, and SetData replaces all seven at once.
 */
namespace zaltanix.inapp
{
    public class NativeInApp
    {
        public string sku { get; private set; }
        public string title { get; private set; }
        public string description { get; private set; }
        public string price { get; private set; }
        public string currencySymbol { get; private set; }
        public string currencyCode { get; private set; }
        public float priceValue { get; private set; }

        /// <summary>
        /// Leaves every string null and priceValue 0 until SetData is called.
        /// </summary>
        public NativeInApp()
        {
            
        }

        public NativeInApp(string newId, string newTitle, string newDescription, string newPrice, string newCurrencySimbol, string newCurrencyCode, float newPriceValue)
        {
            SetData(newId, newTitle, newDescription, newPrice, newCurrencySimbol, newCurrencyCode, newPriceValue);
        }

        public void SetData(string newId, string newTitle, string newDescription, string newPrice, string newCurrencySimbol, string newCurrencyCode, float newPriceValue)
        {
            sku = newId;
            title = newTitle;
            description = newDescription;
            price = newPrice;
            currencySymbol = newCurrencySimbol;
            currencyCode = newCurrencyCode;
            priceValue = newPriceValue;
        }
    }
}
