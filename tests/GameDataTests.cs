/*
 * Checks that a flushed save survives a new Host, and what GetProduct returns for an emerald need.
 */
using Xunit;

public class GameDataTests : GameTest {
    [Fact]
    public void SavedDataOutlivesARestart() {
        Run("call PlayerGameStatusSys SetInt Gold 50", "call PlayerGameStatusSys Flush");
        host = new Host();
        // The path is set again after the new Host, so that the reads go to the folder that the
        // first host flushed to.
        UnityEngine.Application.persistentDataPath = dataPath;
        Assert.Equal("50", Run("call PlayerGameStatusSys GetInt Gold").Trim());
    }

    [Fact]
    public void GetProductGivesTheCheapestEmeraldPackThatIsEnoughOrNull() {
        Assert.Equal(ProductType.Product2, GameConfig.Products.GetProduct(0, 6).Type);
        // Product7 gives 30 emeralds for less, but it is no emerald pack.
        Assert.Equal(ProductType.Product4, GameConfig.Products.GetProduct(0, 30).Type);
        Assert.Null(GameConfig.Products.GetProduct(0, 111));
    }
}
