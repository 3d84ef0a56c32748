/*
 * Holds the skills a unit is running and passes each update phase, and each hurt or cure, to every
 * one of them. Every loop walks _skills.ToArray rather than the list itself. All removals go
 * through removeSkills, which also stops each skill it drops. New skills are made from a type name
 * and take their config from the dictionary given to the constructor.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The skills a unit is running: started by type name and tag, stepped in each phase, removed by tag.
/// </summary>
public class SkillManager
{
    readonly Dictionary<string, SkillConfigObject> _configs;
    readonly ExtendList<Skill> _skills = new ExtendList<Skill>();

    public Unit unit { get; set; }

    public SkillManager(Dictionary<string, SkillConfigObject> configs)
    {
        _configs = configs;
    }

    /// <summary>
    /// Starts a skill of class type under tag. A skill already running under tag is kept, or, with
    /// needReset, stopped and replaced.
    /// </summary>
    public Skill triggerSkillInterval(string type, string tag, bool needReset, Dictionary<string, object> parameters, float delay, bool needRemove)
    {
        // Only the first skill with this tag is checked. Tags are compared with ==, so a null tag
        // matches an earlier skill whose tag is also null.
        Skill old = _skills.Find(s => s.tag == tag);
        if (old != null)
        {
            if (!needReset)
            {
                return old;
            }
            removeSkills(s => s == old);
        }
        Skill skill = DataUtils.Instance.getObject<Skill>(type);
        skill.tag = tag;
        skill.needRemove = needRemove;
        // With no config for the type, TryGetValue writes null into skill.config. initialize then
        // falls back to an empty dictionary when parameters is null too. When _configs itself is
        // null, the field keeps its initial value.
        _configs?.TryGetValue(type, out skill.config);
        if (skill is SkillInterval interval)
        {
            // Set before initialize and startWithUnit, because SkillInterval's update waits delay
            // seconds before its first tick.
            interval.delay = delay;
        }
        skill.initialize(parameters);
        _skills.Add(skill);
        // Gets the manager's current unit, which is null after stop until unit is set again.
        skill.startWithUnit(unit);
        return skill;
    }

    public void update(float dt)
    {
        foreach (Skill skill in _skills.ToArray)
        {
            skill.update(dt);
            // Only skills flagged needRemove are dropped once done; any other skill stays until it
            // is removed by tag or all skills are removed.
            if (skill.needRemove && skill.isDone())
            {
                removeSkills(s => s == skill);
            }
        }
    }

    public void fixedUpdate(float dt)
    {
        foreach (Skill skill in _skills.ToArray)
        {
            skill.fixedUpdate(dt);
        }
    }

    public void midUpdate(float dt)
    {
        foreach (Skill skill in _skills.ToArray)
        {
            skill.midUpdate(dt);
        }
    }

    public void hurt(float count)
    {
        foreach (Skill skill in _skills.ToArray)
        {
            skill.hurt(count);
        }
    }

    public void cure(float count)
    {
        foreach (Skill skill in _skills.ToArray)
        {
            skill.cure(count);
        }
    }

    public void removeSkillByTag(string tag)
    {
        removeSkills(s => s.tag == tag);
    }

    public void removeSkillsByTags(HashSet<string> tags)
    {
        removeSkills(s => tags.Contains(s.tag));
    }

    public void removeSkillByPrefix(string prefix)
    {
        removeSkills(s => s.tag != null && s.tag.StartsWith(prefix, StringComparison.Ordinal));
    }

    public void removeAllSkills()
    {
        removeSkills(s => true);
    }

    public void stop()
    {
        removeAllSkills();
        unit = null;
    }

    void removeSkills(Predicate<Skill> match)
    {
        foreach (Skill skill in _skills.ToArray)
        {
            if (match(skill))
            {
                // Removed from the list before stop runs, so the skill is already out of the
                // manager when its stop is called.
                _skills.Remove(skill);
                skill.stop();
            }
        }
    }
}
