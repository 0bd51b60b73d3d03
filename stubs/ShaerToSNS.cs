// Stand-in for the WeChat share SDK, which can't be had here: it logs the share with its picture id.
using UnityEngine;

public class ShaerToSNS {
    public static void ShareWeChat(string picId) {
        Debug.Log("share: WeChat picture " + picId);
    }
}
