/*
 * Builds a unit's configuration. UnitConfig takes its id from the key or an "id" field. Then, for
 * each UnitValueType returned by types, it creates a UnitValueConfig by class name and initializes
 * it from that type's sub-dictionary with the type's cost and effect codes. UnitValueType holds
 * those declarations, and UnitStatus lists numeric lock states.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitConfig : NSConfigObject
{
    public Dictionary<string, UnitValueConfig> values
    {
        get;
        private set;
    }

    /// <summary>
    /// The base returns null and initializeValues iterates over it, so a subclass must override
    /// types before either initialize runs.
    /// </summary>
    public virtual UnitValueType[] types {
        get {
            return null;
        }
    }

    public override void initialize(string key, Dictionary<string, object> parameters)
    {
        base.initialize(key, parameters);
        // The dictionary key is parsed as the integer id.
        this.id = ObjectConvert.toInt(key);
        initializeValues(parameters);
    }

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
        this.id = DictionaryConvert.intValue(parameters, "id");
        initializeValues(parameters);
    }

    void initializeValues(Dictionary<string, object> parameters) {
        // 数据 初始化
        this.values = new Dictionary<string, UnitValueConfig>();
        foreach(var item in this.types) {
            // Instances are created through DataUtils by the type's class name. Values are stored
            // under the type key, so a later type with the same key replaces an earlier one.
            UnitValueConfig value = SingletonData<DataUtils>.Instance.getObject<UnitValueConfig>(item.className);
            // The type's cost code becomes the cost calculation type and its effect code the
            // effect calculation type.
            value.initialize(DictionaryConvert.dictionaryValue<string, object>(parameters, item.key), item.cost, item.effect);
            this.values[item.key] = value;
        }
    }
}

public class UnitValueType {
    // 单位数量
    public const string Count = "count";
    // 单位速度
    public const string Speed = "speed";
    // 技能
    public const string Skill = "skill";
    // 生产数量
    public const string Produce = "produce";
    // 比率
    public const string Rate = "rate";
    // 产出
    public const string Output = "output";
    // 技能升级
    public const string SkillLvUp = "skillLvUp";
    // 成长
    public const string Growup = "growup";
    // 攻击力
    public const string Attack = "attack";
    // 生命
    public const string Health = "health";
    // 防御
    public const string Defense = "defense";
    // 恢復
    public const string Recovery = "recovery";
    // 辅助图标
    public const string Effect = "effect";
    // 技能芯片
    public const string Chip = "chip";

    public string key {
        get;
        private set;
    }
    public int cost {
        get;
        private set;
    }
    public int effect {
        get;
        private set;
    }
    public string className {
        get;
        private set;
    }
    public string dataClassName {
        get;
        private set;
    }

    /// <summary>
    /// dataClassName defaults to "UnitValueData" when not given.
    /// </summary>
    public UnitValueType(string key, int cost, int effect, string className, string dataClassName = "UnitValueData") {
        this.key = key;
        this.cost = cost;
        this.effect = effect;
        this.className = className;
        this.dataClassName = dataClassName;
    }
}

/// <summary>
/// Lock states run 0 to 3: None, Lock, Unlocking, Unlock.
/// </summary>
public class UnitStatus {
    public const int None = 0;
    public const int Lock = 1;
    public const int Unlocking = 2;
    public const int Unlock = 3;
}
