/// <summary>
/// String constants naming tags, each value equal to its field name, with comments giving the
/// meaning: animation, display control, activation, locus, time, operation, interaction, birth
/// phase, mixed display and skill.
/// </summary>
public sealed class Tag
{
    public const string Animate = "Animate";                // 动画
    public const string Display = "Display";                // 显示控制
    public const string Activate = "Activate";              // 激活
    public const string Locus = "Locus";                    // 轨迹
    public const string Time = "Time";                      // 时间
    public const string Operate = "Operate";                // 操作
    public const string Interact = "Interact";              // 交互
    public const string Born = "Born";                      // 出生阶段
    public const string MixDisplay = "MixDisplay";          // 组合状态携带
    public const string HumanSkill = "HumanSkill";                // 技能交流
}
