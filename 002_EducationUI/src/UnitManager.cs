/*
 * Owns all game units, one list per group, and one reuse stack per group. Units are made only
 * through createUnit or createUnitByStack, which takes a pooled unit when its stack has one.
 * update, midUpdate, lateUpdate and fixedUpdate tick every unit of every group. lateUpdate also
 * carries out deferred actions: units flagged to push go back to their pool, and units flagged for
 * deletion are deleted and dropped from their list. getUnitId hands out increasing ids from 1
 * after startUnitId.
 */
using System.Collections;
using System.Collections.Generic;
using EducationUI;
using UnityEngine;

// 定义一个分组，而不是定义enum，可以随时增加
public static class UnitGroup
{
    public const int Human = 0;
    public const int Hero = 1;
    public const int Building = 2;
    public const int Room = 3;

    //要注意这个! 不是count! 这个对应的是unit的group数组大小
    public const int Max = 4;

    /// <summary>
    /// createUnit uses these when no class name is given; every group from 0 to Max - 1 needs a
    /// key, or the lookup throws.
    /// </summary>
    public static Dictionary<int, string> ClassNames = new Dictionary<int, string>
    {
        { Human, nameof(Human) },
        { Building, nameof(Building) },
        { Hero, "Hero" },
        { Room, "Room" }
    };

    /// <summary>
    /// Per-group pool settings; the constructor reads them with objectValue to build each group's
    /// stack.
    /// </summary>
    public static Dictionary<int, UnitStackConfig> StackConfigs = new Dictionary<int, UnitStackConfig>
    {
        { Human, new UnitStackConfig(nameof(Human), null) },
        { Building, new UnitStackConfig(nameof(Building), null) },
        { Hero, new UnitStackConfig("Hero", null) },
        { Room, new UnitStackConfig("Room", null) }
    };
}

public class UnitManager
{
    public Dictionary<int, UnitStackObject> unitStacks { get; private set; }
    private ExtendList<Unit>[] _units; // 多Mgr管理，暂且用数组来管理0-1000这样的enum
    public int unitId { get; private set; }
    public EducationNode mainNode;
    
    // group根据被管理的Units数量同时建立 有些时期 不一定都会用到

    public UnitManager()
    {
        UnitIgnoreLayer.IgnoreLayer();
        
        _units = new ExtendList<Unit>[UnitGroup.Max];
        unitStacks = new Dictionary<int, UnitStackObject>();

        for (var i = 0; i < UnitGroup.Max; i++)
        {
            _units[i] = new ExtendList<Unit>();
            // One stack per group, keyed by the same group number that indexes _units.
            unitStacks[i] = new UnitStackObject(UnitGroup.StackConfigs.objectValue(i));
        }
    }

    public void preload()
    {
    }

    public void start()
    {
    }
    
    public void stop()
    {
        deleteAllUnits();
        mainNode = null;
    }

    public void startUnitId()
    {
        unitId = 0;
    }

    public int getUnitId()
    {
        // Increments before returning, so the first id after startUnitId is 1.
        unitId++;
        return unitId;
    }
    
    public void stopUnitId()
    {
        unitId = 0;
    }

    public Human creatHuman(HumanConfig humanConfig)
    {
        // Parameters go in a dictionary from DataUtils; humans get their config under "config",
        // buildings their data under "data".
        var dataDict = SingletonData<DataUtils>.Instance.popDict();
        dataDict["config"] = humanConfig;
        return (Human)createUnit(UnitGroup.Human, dataDict);
    }

    public Building creatBuilding(BuildingInstanceData data)
    {
        var dataDict = SingletonData<DataUtils>.Instance.popDict();
        dataDict["data"] = data;
        return (Building)createUnit(UnitGroup.Building, dataDict);
    }
    
    public Room creatRoom()
    {
        var dataDict = SingletonData<DataUtils>.Instance.popDict();
        return (Room)createUnit(UnitGroup.Room, dataDict);
    }

    /// <summary>
    /// 激活的Unit
    /// </summary>
    /// <param name="group"></param>
    /// <returns></returns>
    public IEnumerable<Unit> activeUnits(int group)
    {
        foreach (var unit in _units[group].ToArray)
        {
            if (!unit.enable) continue;
            yield return unit;
        }
    }

    public void update(float dt)
    {
        foreach (var list in _units)
        {
            foreach (var unit in list.ToArray)
            {
                unit.update(dt);
            }
        }
    }
    
    public void midUpdate(float dt)
    {
        foreach (var list in _units)
        {
            foreach (var unit in list.ToArray)
            {
                unit.midUpdate(dt);
            }
        }
    }

    // 大部分游戏会把物理移动，动画控制等放在lateUpdate，所以delete操作也定义在此，lateUpdate之后会处理Unit的push操作
    // delete走统一逻辑，delete标记之后的下一帧放入unstack队列
    public void lateUpdate(float dt)
    {
        foreach (var list in _units)
        {
            foreach (var unit in list.ToArray)
            {
                unit.lateUpdate(dt);
            }
        }

        // This second pass runs after every unit's lateUpdate, so flags set during this frame's
        // lateUpdate are handled in the same frame.
        foreach (var list in _units)
        {
            var needClean = false;
            foreach (var unit in list.ToArray)
            {
                // A unit flagged both to push and to delete is pushed first, then deleted.
                if (unit.pushLater)
                {
                    // 放入空闲队列
                    unit.push(false);
                }
                
                if (unit.deleteLater)
                {
                    unit.deleteNow();
                    needClean = true;
                }
            }
            
            // Deleted units are removed in one RemoveAll pass after the loop instead of while it
            // iterates.
            if (needClean)
            {
                list.RemoveAll(x => x.deleteLater);
            }
        }
    }

    public void fixedUpdate(float dt)
    {
        foreach (var list in _units)
        {
            foreach (var unit in list.ToArray)
            {
                unit.fixedUpdate(dt);
            }
        }
    }

    /// <summary>
    /// 返回到占用池子
    /// </summary>
    /// <returns></returns>
    public void pushUnits(int group)
    {
        foreach (var unit in _units[group].ToArray)
        {
            if (!unit.enable) continue;
            unit.push(false);
        }
    }

    public void pushAllUnits()
    {
        // Groups are pushed from highest to lowest, so rooms go first and humans last.
        for (var group = _units.Length - 1; group >=0; --group)
        {
            pushUnits(group);
        }
    }
    
    /// <summary>
    /// With group 2, this pushes groups 3, 1 and 0 and leaves buildings alone.
    /// </summary>
    public void pushAllUnitsWithout(int group)
    {
        for (var i = _units.Length - 1; i >=0; --i)
        {
            if (i == group)
                continue;
            
            pushUnits(i);
        }
    }

    /// <summary>
    /// Deletes each unit at once, unlike the deferred deleteLater path, then empties the group's
    /// list.
    /// </summary>
    public void deleteUnits(int group)
    {
        var list = _units[group];
        foreach (var unit in list.ToArray)
        {
            unit.deleteNow();
        }
        
        list.Clear();
    }
    
    public void deleteAllUnits()
    {
        for (var group = _units.Length - 1; group >=0; --group)
        {
            deleteUnits(group);
        }
    }

    public void pauseAllUnits()
    {
        for (var group = _units.Length - 1; group >= 0; --group)
        {
            foreach (var unit in _units[group].ToArray)
            {
                unit.pause();
            }
        }
    }
    
    public void resumeAllUnits()
    {
        for (var group = _units.Length - 1; group >= 0; --group)
        {
            foreach (var unit in _units[group].ToArray)
            {
                unit.resume();
            }
        }
    }

    // 那么有Unit模块，动画模块反过来管理UI，不就足够了？
    // 如果不无限制的引用会乱，所以尽量只通过Unit访问

    // 由ObjectMgr实例化Unit，外部不允许直接new
    private Unit createUnit(int group, Dictionary<string, object> parameters = null, string className = null)
    {
        // Uses the group's default class name unless one is given; the new unit is always added to
        // its group's list.
        var unit = Unit.getUnit(mainNode, group, className == null ? UnitGroup.ClassNames[group] : className, parameters);
        _units[group].Add(unit);
        return unit;
    }

    /// <summary>
    /// stackObj defaults to the group's own stack. When the stack has a unit, the first one is
    /// reused: it gets the current mainNode and the new parameters and is taken off the stack, but
    /// it is not added to _units again. When the stack is empty, a new unit is made with the
    /// stack's class name.
    /// </summary>
    public Unit createUnitByStack(int group, Dictionary<string, object> parameters, UnitStackObject stackObj = null)
    {
        Unit unit = null;
        var stack = stackObj == null ? unitStacks[group] : stackObj;
        if (stack.stack.Count == 0)
        {
            unit = createUnit(group, parameters, stack.config.className);
        }
        else
        {
            unit = stack.stack[0];
            unit.mainNode = mainNode;
            unit.pop(parameters);
            stack.stack.RemoveAt(0);
        }
        return unit;
    }
}
