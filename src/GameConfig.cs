using System.Xml.Linq;
using UnityEngine;

// The game's scenes, modes, motos and products, read from the GameConfig data file in Resources.
public class GameConfig {
    public static AttributeList<SceneAttribute> Scenes = new AttributeList<SceneAttribute>();
    public static AttributeList<MotoAttribute> Motos = new AttributeList<MotoAttribute>();
    public static ProductList Products = new ProductList();
    // Where the world ranking is loaded from: an address or a path relative to the game's folder.
    public static string RankingUrl;

    // The current scene's modes.
    public static ModeList Modes {
        get { return Scenes.Current.Modes; }
    }

    static GameConfig() {
        XElement root = XElement.Parse(((TextAsset)Resources.Load("GameConfig")).text);
        RankingUrl = (string)root.Attribute("rankingUrl");
        foreach (XElement e in root.Elements("Scene")) Scenes.Add(new SceneAttribute(Scenes.Count, e));
        foreach (XElement e in root.Elements("Moto")) Motos.Add(new MotoAttribute(e));
        foreach (XElement e in root.Elements("Product")) {
            ProductAttribute product = new ProductAttribute(e);
            Products[product.Type] = product;
        }
    }
}
