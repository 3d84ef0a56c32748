/*
 * Parses a table of T configs found under key ("config" unless a subclass overrides it) into a
 * dictionary, and also keeps the values as a list sorted by ascending id.
 */
using System.Collections.Generic;

public class SimpleConfigRoot<T> : NSConfigObject where T : NSConfigObject, new()
{
    public Dictionary<int,T> configs { get; private set; }
    public List<T> configList { get; private set; }

    protected virtual string key
    {
        get
        {
            return "config";
        }
    }

    public override void initializeByParameters(Dictionary<string, object> parameters)
    {
        base.initializeByParameters(parameters);
        configs = DictionaryConvert.objectDictValueByDict<T>(parameters, key);
        configList = DictionaryConvert.getValuesList(configs);
        configList.Sort((x, y) => { return x.id.CompareTo(y.id); });
    }
}
