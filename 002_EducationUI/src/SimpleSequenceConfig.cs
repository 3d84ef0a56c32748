/*
 * Reads two int lists, "sequence" and "random", from the config parameters and removes every zero
 * from both, so a list of only zeros ends up empty.
 */
using System.Collections.Generic;

public class SimpleSequenceConfig : NSConfigObject
{
    public List<int> sequence { get; private set; }
    public List<int> random { get; private set; }

    public override void initializeByParameters(Dictionary<string,object> parameters)
    {
        base.initializeByParameters(parameters);
        sequence = DictionaryConvert.intListValue(parameters, "sequence");
        sequence.RemoveAll((x) => { return x == 0; });
        random = DictionaryConvert.intListValue(parameters, "random");
        random.RemoveAll((x) => { return x == 0; });
    }
}
