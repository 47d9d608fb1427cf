/*
 * Two plain data holders with settable properties: SearchSale holds a product, a Ddd and a number,
 * and SearchData holds an id, an amount and display text.
 */
namespace UpLive.Behaviour.Search {
    public class SearchSale {
        public SearchSale() { }

        public string Product { get; set; }
        public string Ddd { get; set; }
        public string Number { get; set; }
    }
    public class SearchData {
        public SearchData() { }

        public int id { get; set; }
        public int amount { get; set; }
        public string display { get; set; }
    }
}
