using UnityEngine;

// The test-drive offer page.
public class GameOverTestDrive : MonoBehaviour {
    // The gold of the failed race, to show.
    private static int goldSum = 0;

    public static void setGoldSum(int gold) {
        goldSum = gold;
    }
}
