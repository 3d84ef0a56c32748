/// <summary>
/// Integer codes selecting how values combine: cost modes, effect growth modes (additive, power and
/// their extended variants) and the plain Add, Mul, Or, And, Max and Time operators. Codes 1
/// through 12 are all distinct.
/// </summary>
public class UnitCalculate {

    // 花费计算器
    public const int CostContainsBuy = 1;
    public const int CostIgnoreBuy = 2;

    // 加成类型 = 加法
    public const int EffectAddMultiply = 3;

    // 加成类型 = 幂
    public const int EffectMultiplyPow = 4;

    // 加成类型 = 幂的改进版
    public const int EffectMultiplyPowExtra = 11;

    // 加成类型 = 加成的改进加法版
    public const int EffectAddNExtra = 12;

    public const int Add = 5;
    public const int Mul = 6;
    public const int Or = 7;
    public const int And = 8;
    public const int Max = 9;
    public const int Time = 10;
}
