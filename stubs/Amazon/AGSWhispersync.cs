// Stand-in for Amazon GameCircle's Whispersync: one in-memory game data map of lowest numbers.
using System.Collections.Generic;

public class AGSWhispersyncClient
{
    static readonly AGSGameDataMap data = new AGSGameDataMap();

    public static AGSGameDataMap GetGameData() { return data; }
}

public class AGSGameDataMap
{
    readonly Dictionary<string, AGSSyncableNumber> lowest = new Dictionary<string, AGSSyncableNumber>();

    public AGSSyncableNumber GetLowestNumber(string name)
    {
        AGSSyncableNumber n;
        if (!lowest.TryGetValue(name, out n)) lowest[name] = n = new AGSSyncableNumber();
        return n;
    }
}

// Keeps the lowest value it was set to.
public class AGSSyncableNumber
{
    bool isSet;
    double value;

    public bool IsSet() { return isSet; }
    public double AsDouble() { return value; }

    public void Set(double number)
    {
        if (!isSet || number < value) value = number;
        isSet = true;
    }
}
