using System.Collections.Generic;
using UnityEngine;

// A page that the back key closes while it is open.
public class UIPageBase : MonoBehaviour {
    private static List<UIPageBase> hooked = new List<UIPageBase>();

    protected void hookBackKey() {
        hooked.Remove(this);
        hooked.Add(this);
    }

    protected void unhookBackKey() {
        hooked.Remove(this);
    }

    protected virtual bool OnBack() {
        return false;
    }

    // The back key goes to the page that hooked it last.
    public static void Back() {
        if (hooked.Count > 0) {
            hooked[hooked.Count - 1].OnBack();
        }
    }
}
