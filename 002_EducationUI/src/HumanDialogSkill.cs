using System.Collections.Generic;

/// <summary>
/// Makes a human say one of its "dialogs" (a list of lines in the skill's parameters or config) every
/// interval seconds; with no lines it stays silent.
/// </summary>
public class HumanDialogSkill : SkillInterval
{
    List<string> _dialogs;

    public override void initialize(Dictionary<string, object> parameters)
    {
        interval = 5;
        base.initialize(parameters);
        this.parameters.TryGetValue("dialogs", out object dialogs);
        _dialogs = dialogs as List<string> ?? new List<string>();
    }

    protected override void onInterval()
    {
        if (unit is Human human && _dialogs.Count > 0)
        {
            human.playDialogText(_dialogs[IntConvert.toCCRandomIndex(_dialogs.Count)]);
        }
    }
}
