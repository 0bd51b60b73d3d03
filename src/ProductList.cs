using System.Collections.Generic;

public class ProductList : Dictionary<ProductType, ProductAttribute> {
    // The player's emerald balance.
    public int EmeraldCount {
        get { return PlayerGameStatusSys.GetInt(GameDataKey.Emerald.ToString()); }
        set { PlayerGameStatusSys.SetInt(GameDataKey.Emerald.ToString(), value); }
    }

    // The cheapest product of a category (0: emerald packs) that gives at least that many emeralds, or null.
    public ProductAttribute GetProduct(int category, int emerald) {
        ProductAttribute cheapest = null;
        foreach (ProductAttribute product in Values) {
            if (product.Category == category && product.Emerald >= emerald && (cheapest == null || product.Price < cheapest.Price))
                cheapest = product;
        }
        return cheapest;
    }
}
