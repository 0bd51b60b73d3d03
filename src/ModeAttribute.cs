using System;
using System.Xml.Linq;

public class ModeAttribute {
    public ModeType Type;
    public int FinishCondition;
    // Seconds; 0 when the mode has no time limit.
    public int TimeLimit;
    // The stage's gold reward.
    public int NewResult;
    // The box values won by each place, first to third.
    public int[][] GoldBox;

    public ModeAttribute(XElement e) {
        Type = (ModeType)Enum.Parse(typeof(ModeType), (string)e.Attribute("type"));
        FinishCondition = (int)e.Attribute("finish");
        TimeLimit = (int)e.Attribute("timeLimit");
        NewResult = (int)e.Attribute("newResult");
        string[] places = ((string)e.Attribute("goldBox")).Split('|');
        GoldBox = new int[places.Length][];
        for (int i = 0; i < places.Length; i++) GoldBox[i] = Array.ConvertAll(places[i].Split(' '), int.Parse);
    }
}
