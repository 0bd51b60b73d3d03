using UnityEngine;

public class ComponentFactory {
    // The scene's one component of that type, made on first use.
    public static T Get<T>() where T : Component {
        T component = UnityEngine.Object.FindObjectOfType<T>();
        return component != null ? component : new GameObject(typeof(T).Name).AddComponent<T>();
    }
}
