using System.Collections.Generic;
using UnityEngine;

// The showroom's motos, one object a moto, made once; the models are blank placeholders.
public class LoadResourcesMoto {
    private static List<GameObject> motos = null;

    public static List<GameObject> GetAllMoto() {
        if (motos == null) {
            motos = new List<GameObject>();
            for (int i = 0; i < GameConfig.Motos.Count; i++) {
                motos.Add(new GameObject(GameConfig.Motos[i].NameKey));
            }
        }
        return motos;
    }

    public static void SetShow(bool show) {
        foreach (GameObject moto in GetAllMoto()) {
            moto.SetActive(show);
        }
    }
}
