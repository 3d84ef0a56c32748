/*
 * Parses unit value settings from dictionaries and computes level-dependent costs and effects.
 * UnitBaseRangeConfig is a min–max range, and a rate picks a point in it. UnitBaseConfig keeps
 * range lists for a base value and a base extra, plus a rate and a per-level extra list, and turns
 * a level offset into a growth term by its calculation type. UnitValueConfig builds one
 * UnitBaseConfig per effect key plus a cost config, and measures levels from its own starting
 * level. UnitBaseRangeData carries chosen range indices and rates and can write them into a cache
 * dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnitBaseRangeConfig : NSWeightObject {
    public double min {
        get;
        private set;
    }

    public double max {
        get;
        private set;
    }

    public double diff {
        get;
        private set;
    }

    public double value(float rate) {
        // Linear interpolation: rate 0 gives min and rate 1 gives max. For example, min 10, max 20
        // and rate 0.25 give 12.5. Rates outside 0..1 extrapolate.
        return diff * rate + min;
    }

    public override void initialize(Dictionary<string, object> parameters) {
        base.initialize(parameters);
        min = DictionaryConvert.doubleValue(parameters, "min");
        max = DictionaryConvert.doubleValue(parameters, "max");
        diff = max - min;
    }

    public void initializeByData(double min, double max) {
        this.min = min;
        this.max = max;
        this.diff = this.max - this.min;
        // A range built from plain data gets a fixed weight of 10.
        this.weight = 10;
    }
}

public class UnitBaseRangeData {
    // 基础值指标
    public int baseIndex {
        get;
        private set;
    }

    // 基础值比率
    public float baseRate {
        get;
        private set;
    }

    // 基础额外值指标
    public int baseExtraIndex {
        get;
        private set;
    }

    // 基础额外值比率
    public float baseExtraRate {
        get;
        private set;
    }

    /// <summary>
    /// One dictionary instance is reused. toCacheData overwrites its four keys and returns the same
    /// object, so an earlier returned reference changes too.
    /// </summary>
    public Dictionary<string, object> cacheData {
        get;
        private set;
    }

    public UnitBaseRangeData() {
        cacheData = new Dictionary<string, object>();
    }

    public void initializeByData(Dictionary<string, object> parameters) {
        baseIndex = DictionaryConvert.intValue(parameters, "baseIndex");
        baseRate = DictionaryConvert.floatValue(parameters, "baseRate");
        baseExtraIndex = DictionaryConvert.intValue(parameters, "baseExtraIndex");
        baseExtraRate = DictionaryConvert.floatValue(parameters, "baseExtraRate");
    }

    public void initialize(int baseIndex, float baseRate, int baseExtraIndex, float baseExtraRate) {
        this.baseIndex = baseIndex;
        this.baseRate = baseRate;
        this.baseExtraIndex = baseExtraIndex;
        this.baseExtraRate = baseExtraRate;
    }

    public void setBase(int baseIndex, float baseRate) {
        this.baseIndex = baseIndex;
        this.baseRate = baseRate;
    }

    public Dictionary<string, object> toCacheData() {
        cacheData["baseIndex"] = baseIndex;
        cacheData["baseRate"] = baseRate;
        cacheData["baseExtraIndex"] = baseExtraIndex;
        cacheData["baseExtraRate"] = baseExtraRate;
        return cacheData;
    }
}

public class UnitBaseConfig
{
    /// <summary>
    /// 计算方式 上面分类
    /// 比如 加法 或者 乘法 或者 指数类型
    /// </summary>
    public int calType;
    
    /// <summary>
    /// 基础值
    /// </summary>
    public double baseValue {
        get {
            // Uses the first range at rate 1, which is that range's max.
            return getBaseValue(0, 1);
        }
    }

    /// <summary>
    /// 获取等级对应的基础值
    /// </summary>
    public double getBaseValue(int index, float rate) {
        // The index is clamped to the last range. With 3 ranges, index 5 reads range 2.
        return baseValues[Mathf.Min(index, baseValues.Count - 1)].value(rate);
    }

    /// <summary>
    /// 基础值列表
    /// </summary>
    /// <value></value>
    public List<UnitBaseRangeConfig> baseValues {
        get;
        private set;
    }

    /// <summary>
    /// 基础额外值
    /// </summary>
    public double baseExtra {
        get {
            return getBaseExtra(0, 1);
        }
    }

    /// <summary>
    /// 获取等级对应的基础额外值
    /// </summary>
    public double getBaseExtra(int index, float rate) {
        return baseExtras[Mathf.Min(index, baseExtras.Count - 1)].value(rate);
    }

    /// <summary>
    /// 基础额外值列表
    /// </summary>
    /// <value></value>
    public List<UnitBaseRangeConfig> baseExtras {
        get;
        private set;
    }

    /// <summary>
    /// 比率值
    /// </summary>
    /// <value></value>
    public double rateValue {
        get;
        private set;
    }

    /// <summary>
    /// 额外列表
    /// </summary>
    /// <value></value>
    public List<double> extraValue {
        get;
        private set;
    }

    /// <summary>
    /// 第一个额外值
    /// </summary>
    /// <value></value>
    public double firstExtraValue {
        // The constructor guarantees at least one entry, so index 0 exists.
        get {
            return extraValue[0];
        }
    }

    public int maxBaseIndex {
        get;
        private set;
    }

    public double maxBaseValue {
        get;
        private set;
    }

    public double minBaseValue {
        get;
        private set;
    }

    public int maxBaseExtraIndex {
        get;
        private set;
    }

    public double maxBaseExtra {
        get;
        private set;
    }

    public double minBaseExtra {
        get;
        private set;
    }

    /// <summary>
    /// "base" may be a list of range objects or a single number. A single number becomes a
    /// zero-width range, so baseValues always holds at least one range.
    /// </summary>
    public UnitBaseConfig(Dictionary<string, object> parameters, int calType = UnitCalculate.EffectAddMultiply) {
        // 加载基础参数
        baseValues = DictionaryConvert.objectListValue<UnitBaseRangeConfig>(parameters, "base");
        if(baseValues.Count == 0) {
            double value = DictionaryConvert.doubleValue(parameters, "base");
            UnitBaseRangeConfig range = new UnitBaseRangeConfig();
            range.initializeByData(value, value);
            baseValues.Add(range);
        }
        // Scans for the largest max and the smallest min. The strict comparison keeps the earliest
        // index on ties. For example, ranges [1,5], [2,5] and [0,3] give max 5 at index 0 and min
        // 0.
        maxBaseValue = double.MinValue;
        minBaseValue = double.MaxValue;
        maxBaseIndex = 0;
        
        int i = 0;
        foreach(var item in baseValues) {
            if(item.max > maxBaseValue) {
                maxBaseValue = item.max;
                maxBaseIndex = i;
            }
            minBaseValue = Mathd.Min(minBaseValue, item.min);
            i++;   
        }

        baseExtras = DictionaryConvert.objectListValue<UnitBaseRangeConfig>(parameters, "baseExtra");
        if(baseExtras.Count == 0) {
            // A scalar baseExtra falls back to 1 here, unlike base.
            double value = DictionaryConvert.doubleValue(parameters, "baseExtra", 1);
            UnitBaseRangeConfig range = new UnitBaseRangeConfig();
            range.initializeByData(value, value);
            baseExtras.Add(range);
        }
        maxBaseExtra = double.MinValue;
        minBaseExtra = double.MaxValue;
        maxBaseExtraIndex = 0;

        i = 0;
        foreach(var item in baseExtras) {
            if(item.max > maxBaseExtra) {
                maxBaseExtra = item.max;
                maxBaseExtraIndex = i;
            }
            minBaseExtra = Mathd.Min(minBaseExtra, item.min);
            i++;   
        }

        // 加载额外参数
        rateValue = DictionaryConvert.doubleValue(parameters, "rate", 1);
        extraValue = DictionaryConvert.doubleListValue(parameters, "extra");
        if(extraValue.Count == 0) {
            extraValue.Add(DictionaryConvert.doubleValue(parameters, "extra"));
        }
        this.calType = calType;
    }

    /// <summary>
    /// Turns a level offset into growth. AddMultiply sums the first level entries and repeats the
    /// last entry for levels past the list: extras [1,2,3] at level 5 give 1+2+3+3×2 = 12.
    /// MultiplyPow multiplies instead: [2,3] at level 4 gives 2×3×3² = 54. Both yield their
    /// identity, 0 or 1, for level 0 or below. The two Extra types read the single entry at level,
    /// clamped to the last.
    /// </summary>
    public double getExtraValue(int level) {
        if(this.calType == UnitCalculate.EffectAddMultiply) {
            double v = 0;
            for(int i = 0, n = Mathf.Min(this.extraValue.Count, level); i < n; i++) {
                v += this.extraValue[i];
            }
            if(level > this.extraValue.Count) {
                v += this.extraValue[this.extraValue.Count - 1] * (level - this.extraValue.Count);
            }
            return v;
        }
        else if(this.calType == UnitCalculate.EffectMultiplyPow) {
            double v = 1;
            for(int i = 0, n = Mathf.Min(this.extraValue.Count, level); i < n; i++) {
                v *= this.extraValue[i];
            }
            if(level > this.extraValue.Count) {
                v *= Mathd.Pow(this.extraValue[this.extraValue.Count - 1], (level - this.extraValue.Count));
            }
            return v;
        }
        else if(this.calType == UnitCalculate.EffectMultiplyPowExtra) {
            return this.extraValue[Mathf.Min(this.extraValue.Count - 1, level)];
        }
        else if(calType == UnitCalculate.EffectAddNExtra) {
            return this.extraValue[Mathf.Min(this.extraValue.Count - 1, level)];
        }
        // Any other code, including UnitCostConfig's default CostContainsBuy, returns 0.
        return 0;
    }
}

public class UnitCostConfig : UnitBaseConfig {
    public Dictionary<int, int> userLevel {
        get;
        private set;
    }

    /// <summary>
    /// userLevel keys and values are converted to int. A missing section leaves the map empty.
    /// </summary>
    public UnitCostConfig(Dictionary<string, object> parameters, int calType = UnitCalculate.CostContainsBuy) : base(parameters, calType) {
        this.userLevel = new Dictionary<int, int>();

        var userLevels = DictionaryConvert.dictionaryValue<string, object>(parameters, "userLevel");
        if(userLevels != null) {
            foreach(var pair in userLevels) {
                this.userLevel[ObjectConvert.toInt(pair.Key)] = ObjectConvert.toInt(pair.Value);
            }
        }
    }
}

public class UnitValueConfig : NSObject {
    public virtual string[] effectKeys {
        get {
            return UnitValueConfig.EffectKeys;
        }
    }

    public Dictionary<string, UnitBaseConfig> effects {
        get;
        private set;
    }

    public UnitCostConfig cost {
        get;
        private set;
    }

    public UnitBaseConfig effect {
        get;
        private set;
    }

    public int level {
        get;
        private set;
    }

    public int maxLevel {
        get;
        private set;
    }

    /// <summary>
    /// Only keys listed by effectKeys and present in parameters get a config, and effect is the one
    /// stored under "effect". level, default 1, is the start that level offsets are measured from.
    /// maxLevel defaults to int.MaxValue.
    /// </summary>
    public virtual void initialize(Dictionary<string, object> parameters, int costType = UnitCalculate.EffectMultiplyPow, int effectType = UnitCalculate.EffectAddMultiply)
    {
        this.effects = new Dictionary<string, UnitBaseConfig>();
        foreach(var key in this.effectKeys) {
            object effectParameters = null;
            if(parameters.TryGetValue(key, out effectParameters)) {
                this.effects[key] = new UnitBaseConfig(ObjectConvert.toDictionary(effectParameters), effectType);
            }
        }
        this.effect = DictionaryConvert.objectValue(this.effects, "effect");

        this.cost = new UnitCostConfig(DictionaryConvert.dictionaryValue<string, object>(parameters, "cost"), costType);
        this.maxLevel = DictionaryConvert.intValue(parameters, "maxLevel", int.MaxValue);
        this.level = DictionaryConvert.intValue(parameters, "level", 1);
    }

    public double getCost(int level) {
        if(this.cost.calType == UnitCalculate.EffectMultiplyPow) {
            // Power cost is base × baseExtra × growth × rate. For example, base 100, baseExtra 1,
            // rate 1 and extras [2] at three levels above start give 100 × 2³ = 800.
            return cost.baseValue * cost.baseExtra * this.cost.getExtraValue(level - this.level) * cost.rateValue;
        }
        else if(this.cost.calType == UnitCalculate.EffectAddMultiply) {
            // At the starting level the offset is 0, so growth is 0 here and 1 in the power
            // branch, leaving the plain base cost.
            return cost.baseValue + this.cost.getExtraValue(level - this.level);
        }
        // Cost types other than power and additive return 0.
        return 0;
    }

    public double getEffect(int level) {
        return getEffect(level, effect);
    }

    public double getEffect(int level, UnitBaseConfig eftCon, UnitBaseRangeData rangeData = null) {
        // Without rangeData the first range's max is used. Otherwise the chosen index and rate
        // pick a point in a range.
        double baseValue = (rangeData == null) ? eftCon.baseValue : eftCon.getBaseValue(rangeData.baseIndex, rangeData.baseRate);
        double baseExtra = (rangeData == null) ? eftCon.baseExtra : eftCon.getBaseExtra(rangeData.baseExtraIndex, rangeData.baseExtraRate);
        return getEffectByValue(level, eftCon, baseValue, baseExtra);
    }

    public double getEffectByValue(int level, UnitBaseConfig eftCon, double baseValue, double baseExtra) {
        if(eftCon.calType == UnitCalculate.EffectAddMultiply) {
            return baseValue + eftCon.getExtraValue(level - this.level);
        }
        else if(eftCon.calType == UnitCalculate.EffectMultiplyPow) {
            return baseValue * eftCon.getExtraValue(level - this.level);
        }
        else if(eftCon.calType == UnitCalculate.EffectMultiplyPowExtra) {
            // Applies v = extra × v + baseExtra once per level, starting from the base value. With
            // start 1, extras [2], base 10 and baseExtra 1, v is 21 at the start, 43 at level 2
            // and 87 at level 3. Indices past the list clamp to the last extra.
            var startLevel = this.level;
            var v = eftCon.getExtraValue(0) * baseValue + baseExtra;
            for(int i = startLevel + 1; i <= level; i++) {
                v = eftCon.getExtraValue(i - 1) * v + baseExtra;
            }
            return v;
        }
        else if(eftCon.calType == UnitCalculate.EffectAddNExtra) {
            // Uses the absolute level, not the offset from the start. For example, base 5 with
            // extra 2 at level 3 gives 11.
            return baseValue + eftCon.getExtraValue(0) * level;
        }
        return 0;
    }

    public double getMaxEffect(int level, UnitBaseConfig eftCon) {
        // Uses the extremes found by the constructor scan, so these bound what any range choice
        // can yield.
        return getEffectByValue(level, eftCon, eftCon.maxBaseValue, eftCon.maxBaseExtra);
    }

    public double getMinEffect(int level, UnitBaseConfig eftCon) {
        return getEffectByValue(level, eftCon, eftCon.minBaseValue, eftCon.minBaseExtra);
    }

    public double getTotalCostByLevel(int level) {
        double value = 0;
        // Sums the costs of levels from the start up to level − 1, the cost of reaching level. For
        // example, from start 1 to level 3 it adds getCost(1) and getCost(2). A target at or below
        // the start gives 0.
        for(var i = this.level; i < level; i++) {
            value += getCost(i);
        }
        return value;
    }

    public double getTotalEffectByLevel(int level, UnitBaseConfig eftCon, UnitBaseRangeData rangeData = null) {
        double value = 0;
        for(var i = this.level; i < level; i++) {
            value += getEffect(i, eftCon, rangeData);
        }
        return value;
    }

    /// <summary>
    /// Default effect keys list only "effect". Subclasses can override effectKeys to load more.
    /// </summary>
    static string[] EffectKeys = new string[]{"effect"};
}
