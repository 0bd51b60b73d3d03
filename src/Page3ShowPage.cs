using UnityEngine;

public class Page3ShowPage : MonoBehaviour {
    // Shows the tip window with the text; the window closes itself.
    public static void ShowTip(string text) {
        GameObject tip = GameObject.Find("UIRoot").transform.FindChild("PageWindowsHint").gameObject;
        tip.transform.FindChild("Label").GetComponent<UILabel>().text = text;
        tip.SetActive(true);
    }
}
