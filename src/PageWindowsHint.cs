using UnityEngine;

/// <summary>
/// Hides its own object 2.5 seconds after each enable, so it can be shown again by re-enabling it.
/// </summary>
public class PageWindowsHint : MonoBehaviour {

    GameObject win;
    // Use this for initialization
    void Awake()
    {
        win = gameObject;
    }

    void OnEnable()
    {
        Invoke("CancelWin", 2.5f);
    }

    void CancelWin()
    {
        win.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
