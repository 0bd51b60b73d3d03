using System;
using System.Xml.Linq;

public class ProductAttribute {
    public ProductType Type;
    // 0: emerald packs, 1: gift packs, 2: prop packs.
    public int Category;
    // The product's id at the payment SDK.
    public string PayId;
    public string Name;
    public float Price;
    public float PrePrice;
    public int Emerald;
    public int NitrogenCount;
    public int InvincibleCount;
    public int MissileCount;

    public ProductAttribute(XElement e) {
        Type = (ProductType)Enum.Parse(typeof(ProductType), (string)e.Attribute("type"));
        Category = (int)e.Attribute("category");
        PayId = (string)e.Attribute("payId");
        Name = (string)e.Attribute("name");
        Price = (float)e.Attribute("price");
        PrePrice = (float)e.Attribute("prePrice");
        Emerald = (int?)e.Attribute("emerald") ?? 0;
        NitrogenCount = (int?)e.Attribute("nitrogen") ?? 0;
        InvincibleCount = (int?)e.Attribute("invincible") ?? 0;
        MissileCount = (int?)e.Attribute("missile") ?? 0;
    }

    // Adds the product's emeralds and props to the player's stock.
    public void Apply() {
        GameConfig.Products.EmeraldCount += Emerald;
        Add(GameDataKey.Nitrogen, NitrogenCount);
        Add(GameDataKey.Invincible, InvincibleCount);
        Add(GameDataKey.Missile, MissileCount);
    }

    private static void Add(GameDataKey key, int count) {
        PlayerGameStatusSys.SetInt(key.ToString(), PlayerGameStatusSys.GetInt(key.ToString()) + count);
    }

    // Completes a paid purchase.
    public void Success() {
        Apply();
        PlayerGameStatusSys.Flush();
    }

    // Hands the purchase to the payment SDK; its answer comes back through ProductPayListener.
    public void Pay(Action<ProductType> onSuccess, Action<ProductType> onCancel, Action<ProductType> onFail) {
        ProductPayListener listener = ComponentFactory.Get<ProductPayListener>();
        listener.product = this;
        listener.onSuccess = onSuccess;
        listener.onCancel = onCancel;
        listener.onFail = onFail;
        YijiePayInternal.PayFor(PayId, listener.gameObject.name, "payResult");
    }
}
