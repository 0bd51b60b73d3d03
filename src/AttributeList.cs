using System.Collections.Generic;

// A configured list with the player's current choice in it.
public class AttributeList<T> : List<T> {
    public int CurrentIndex = 0;

    public T Current {
        get { return this[CurrentIndex]; }
    }
}
