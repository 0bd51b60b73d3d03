// A scene's modes.
public class ModeList : AttributeList<ModeAttribute> {
    public ModeType CurrentType {
        get { return Current.Type; }
    }
}
