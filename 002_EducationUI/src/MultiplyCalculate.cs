/*
 * Keyed accumulators that fold named contributions into one result, for double, float, int and
 * bool values. Every set or clear rebuilds result from the base value over all current entries, so
 * result is current after each change. Numbers combine by addition or multiplication and bools by
 * OR or AND, chosen by an UnitCalculate code at construction. A code matching neither branch
 * leaves result at the base value.
 */
using System.Collections.Generic;

public class MultiplyObjectByDouble {
    /// <summary>
    /// One entry per key: setting a key again replaces its contribution rather than stacking a
    /// second one.
    /// </summary>
    Dictionary<string, double> _entries;

    // 结果
    public double result;

    // 基础值
    double _baseValue;

    int _calculate;

    /// <summary>
    /// Defaults are base 1 with multiplication. For example, entries 2 and 1.5 give 1 × 2 × 1.5 =
    /// 3. With Add and base 0, entries 2 and 3 give 5.
    /// </summary>
    public MultiplyObjectByDouble(double baseValue = 1, int calculate = UnitCalculate.Mul) {
        _baseValue = baseValue;
        _calculate = calculate;
        _entries = new Dictionary<string, double>();
        reset();
    }

    public void set(string key, double value, bool byAdd = false) {
        // With byAdd the new value is added to the stored one, and a missing key counts as 0. For
        // example, a stored 2 and set(k, 3, true) leave 5.
        _entries[key] = value + (byAdd ? get(key) : 0);
        reset();
    }

    /// <summary>
    /// A missing key yields 0.
    /// </summary>
    public double get(string key) {
        double value = 0;
        _entries.TryGetValue(key, out value);
        return value;
    }

    /// <summary>
    /// The result is recomputed from scratch, so each change costs one pass over all entries.
    /// </summary>
    void reset() {
        this.result = _baseValue;

        foreach(var pair in _entries) {
            if(_calculate == UnitCalculate.Add) {
                result += pair.Value;
            }
            else if(_calculate == UnitCalculate.Mul) {
                result *= pair.Value;
            }
        }
    }

    /// <summary>
    /// Clearing leaves result equal to the base value.
    /// </summary>
    public void clear() {
        _entries.Clear();
        reset();
    }
}

public class MultiplyObjectByFloat {
    Dictionary<string, float> _entries;
    public float result;
    float _baseValue;
    int _calculate;

    /// <summary>
    /// The float variant behaves like the double one.
    /// </summary>
    public MultiplyObjectByFloat(float baseValue = 1, int calculate = UnitCalculate.Mul) {
        _baseValue = baseValue;
        _calculate = calculate;
        _entries = new Dictionary<string, float>();
        reset();
    }

    public void set(string key, float value, bool byAdd = false) {
        _entries[key] = value + (byAdd ? get(key) : 0);
        reset();
    }

    public float get(string key) {
        float value = 0;
        _entries.TryGetValue(key, out value);
        return value;
    }

    void reset() {
        this.result = _baseValue;

        foreach(var pair in _entries) {
            if(_calculate == UnitCalculate.Add) {
                result += pair.Value;
            }
            else if(_calculate == UnitCalculate.Mul) {
                result *= pair.Value;
            }
        }
    }

    public void clear() {
        _entries.Clear();
        reset();
    }
}

public class MultiplyObjectByInt {
    Dictionary<string, int> _entries;
    public int result;
    int _baseValue;
    int _calculate;

    public MultiplyObjectByInt(int baseValue = 1, int calculate = UnitCalculate.Mul) {
        _baseValue = baseValue;
        _calculate = calculate;
        _entries = new Dictionary<string, int>();
        reset();
    }

    /// <summary>
    /// The int variant has no byAdd, get or clear.
    /// </summary>
    public void set(string key, int value) {
        _entries[key] = value;
        reset();
    }

    void reset() {
        this.result = _baseValue;

        foreach(var pair in _entries) {
            if(_calculate == UnitCalculate.Add) {
                result += pair.Value;
            }
            else if(_calculate == UnitCalculate.Mul) {
                result *= pair.Value;
            }
        }
    }
}

public class MultiplyObjectByBool {
    Dictionary<string, bool> _entries;
    public bool result;
    bool _baseValue;
    int _calculate;

    /// <summary>
    /// Defaults are base false with OR, so any true entry makes result true. With AND and base
    /// false, result stays false whatever the entries are.
    /// </summary>
    public MultiplyObjectByBool(bool baseValue = false, int calculate = UnitCalculate.Or) {
        _baseValue = baseValue;
        _calculate = calculate;
        _entries = new Dictionary<string, bool>();
        reset();
    }

    public void set(string key, bool value) {
        _entries[key] = value;
        reset();
    }

    void reset() {
        this.result = _baseValue;

        foreach(var pair in _entries) {
            if(_calculate == UnitCalculate.Or) {
                result |= pair.Value;
            }
            else if(_calculate == UnitCalculate.And) {
                result &= pair.Value;
            }
        }
    }
}
