using UnityEngine;

// On UIRoot: switches between the pages under it, and hands the back key to the page that hooked it last.
public class UISwitcher : MonoBehaviour {
    private static Transform root = null;
    private static GameObject current = null;

    void Awake() {
        root = transform;
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            UIPageBase.Back();
        }
    }

    // Shows the page named after the value and, unless told not to, hides the page that it showed before.
    public static void SwitchPage(UIPageName page, bool hideCurrent = true) {
        GameObject next = root.FindChild(page.ToString()).gameObject;
        if (hideCurrent && current != null && current != next) {
            current.SetActive(false);
        }
        current = next;
        next.SetActive(true);
    }
}
