/*
 * Loads a resource's count, image url and cap from config, then looks up the shared object config
 * under the "resource" type for this entry's id.
 */
using System.Collections.Generic;

public class ResourceConfig : NSConfigObject
{
    #region
    public double count { get; private set; }
    public string url { get; private set; }
    public double limit { get; private set; }
    public ObjectConfig objectConfig { get; private set; }
    #endregion

    #region 操作
    public override void initializeByParameters(Dictionary<string, object> parameters)
    {
        base.initializeByParameters(parameters);

        count = parameters.doubleValue("count");
        url = parameters.stringValue("url");
        limit = parameters.doubleValue("limit");

        objectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig("resource", id);
    }
    #endregion
}
