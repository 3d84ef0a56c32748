// 生产属性
public class UnitPropertyObject
{
    // 基础生产速度
    public MultiplyObjectByDouble baseRateValue;

    /// <summary>
    /// Only the base-rate layer feeds the result, so every key set through setBaseRate scales
    /// production speed the same way.
    /// </summary>
    public double baseRateResult => baseRateValue.result;
    
    // 生产速度
    public float result => (float) baseRateResult;
    
    
    public UnitPropertyObject()
    {
        // Starts at a neutral 1; the rates set on it are multiplied together.
        baseRateValue = new MultiplyObjectByDouble(1d, UnitCalculate.Mul);
    }
    
    public void setBaseRate(string key, double value, bool byAdd = false)
    {
        baseRateValue.set(key, value, byAdd);
    }

    public double getBaseRate(string key)
    {
        return baseRateValue.get(key);
    }
    
    public void clear()
    {
        baseRateValue.clear();
    }
}
