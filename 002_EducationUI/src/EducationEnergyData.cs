/*
 * Holds the energy module's config and runtime types. EnergyConfigRoot parses an "energy" section
 * and an "add" section, and EnergyDataRoot builds an EnergyData and an EnergyAddData from either
 * saved dictionaries or the config defaults, passes each time tick to both, and saves both under
 * the same keys. EnergyData regenerates one unit per refreshTime seconds up to limitCount, while
 * direct additions may go above the limit up to a cap of 2000. EnergyAddData counts ad-based
 * energy gains against the configured number allowed, and that count returns to zero whenever its
 * refreshObject raises startEvent.
 */
using System.Collections.Generic;
using UnityEngine;


public struct ClaimRewardParameters
{
		public bool reward { get; private set; }

    /// <summary>
    /// default(ClaimRewardParameters) and a parameterless new leave reward false, which
    /// claimRewardByParameters treats as a cost; pass true or use Default to grant.
    /// </summary>
    public ClaimRewardParameters(bool reward = true)
    {
        this.reward = reward;
    }

    public static ClaimRewardParameters Default = new ClaimRewardParameters(true);
}

public class EnergyAddConfig : NSConfigObject
{
		public int count { get; private set; }

		public int adsCount { get; private set; }


		public override void initializeByParameters(System.Collections.Generic.Dictionary<string, object> parameters)
		{
				base.initializeByParameters(parameters);

				count = parameters.intValue("count");
				adsCount = parameters.intValue("adsCount");
		}
}

public class EnergyAddData : UnitSimpleData<EnergyAddConfig>
{
		/** 监听更新 */
		public event System.Action changeCountEvent;
		public UpdateTimeObject refreshObject { get; private set; }
		public int adsCount { get; private set; }
		public int remainAdsCount
		{
				// For example, with 5 ads configured and 2 used, 3 remain; the value goes negative
				// if more are used than configured.
				get { return config.adsCount - adsCount; }
		}

		public bool hasRemainAdsCount
		{
				get { return remainAdsCount > 0; }
		}

		//===========setup
		public override void initialize()
		{
				base.initialize();
				// The refresh timer is created and hooked up here, before any reload, because both
				// reload paths below use refreshObject.
				refreshObject = new UpdateTimeObject();
				refreshObject.name = "EnergyAddData.refreshObject";
				refreshObject.type = 0;
				refreshObject.refreshDay = 1;
				refreshObject.startEvent += startEvent;
		}

		//==========data
		protected override void reloadDataByConfig()
		{
				base.reloadDataByConfig();
				// A fresh start from config starts the timer and begins with no ads used.
				refreshObject.start(true);
				adsCount = 0;
		}

		protected override void reloadDataByData(System.Collections.Generic.Dictionary<string, object> parameters)
		{
				base.reloadDataByData(parameters);
				refreshObject.targetTime = parameters.intValue("refreshTime");
				adsCount = parameters.intValue("adsCount");
		}

		//========update
		public bool updateByNtpTime(int ntpTime)
		{
				return refreshObject.updateByNtpTime(ntpTime);
		}

		//==========save
		public override System.Collections.Generic.Dictionary<string, object> toCacheData()
		{
				// These keys match the ones read in reloadDataByData, and they are written into
				// the inherited cacheData before the base result is returned.
				cacheData["refreshTime"] = refreshObject.targetTime;
				cacheData["adsCount"] = adsCount;
				return base.toCacheData();
		}

		//========data
		public void addAdsCount(int cnt = 1)
		{
				adsCount += cnt;
				changeCountEvent?.Invoke();
		}

		//==========event
		public void startEvent()
		{
				// Raised by refreshObject when a new refresh period starts, which gives back the
				// full ad allowance.
				adsCount = 0;
				changeCountEvent?.Invoke();
		}
}

public class EnergyConfig : NSConfigObject
{
		public int baseValue { get; private set; }
		public int limit { get; private set; }

		public int refreshTime { get; private set; }

		//============
		public override void initializeByParameters(System.Collections.Generic.Dictionary<string, object> parameters)
		{
				base.initializeByParameters(parameters);

				baseValue = parameters.intValue("base");
				limit = parameters.intValue("limit");
				refreshTime = parameters.intValue("refreshTime");
		}
}

public class EnergyConfigRoot : NSConfigObject
{
		public EnergyConfig energy { get; private set; }
		public EnergyAddConfig add { get; private set; }

		//=============  
		public override void initializeByParameters(System.Collections.Generic.Dictionary<string, object> parameters)
		{
				base.initializeByParameters(parameters);
				energy = new EnergyConfig();
				// Each sub-config reads its own nested dictionary, so the root config must have
				// both "energy" and "add" sections.
				energy.initializeByParameters(parameters.dictionaryValue("energy"));

				add = new EnergyAddConfig();
				add.initializeByParameters(parameters.dictionaryValue("add"));
		}
}

public class EnergyData : UnitSimpleData<EnergyConfig>
{
    /** 自动增长 */
    public event System.Action onRefreshUpdateEvent;

    /** 自动增长结束 */
    public event System.Action onRefreshOverEvent;

    /** 监听数量改变*/
    public event System.Action onChangeCountEvent;

    /** 资源到达上限 */
    public System.Action resourceReachLimitEvent;

    public NumberObject countObject { get; private set; }
		public int currentCount
		{
				get { return countObject.getInt(); }
				set { countObject.setInt(value); }
		}

		public int refreshTargetTime { get; private set; }

		public int refreshRemainTime { get; private set; }

		public int limitCount { get; private set; }

		public int refreshTime { get { return config.refreshTime; } }

		/** 检查是否足够 */
		public bool isCountEnough(int count = 1)
		{
				return currentCount >= count;
		}

		/** 当前进度*/
		public string process
		{
				get { return string.Format("{0}/{1}", currentCount, limitCount); }
		}

		/** 数量上限 */
		public int maxLimit
		{
				get { return 2000; }
		}

		//==========setup
		public override void initialize()
		{
				base.initialize();
				countObject = new NumberObject();
				// Energy is kept in a NumberObject, and currentCount reads and writes it as an
				// int.
				countObject.initialize(1);
		}

		//==========data
		protected override void reloadDataByData(System.Collections.Generic.Dictionary<string, object> parameters)
		{
				base.reloadDataByData(parameters);
				currentCount = parameters.intValue("currentCount");

				// Saved counts above the hard cap of 2000 are clamped when loaded.
				currentCount = Mathf.Min(currentCount, maxLimit);

				refreshTargetTime = parameters.intValue("refreshTargetTime");
				limitCount = parameters.intValue("limitCount", config.limit);
		}

		protected override void reloadDataByConfig()
		{
				base.reloadDataByConfig();

				currentCount = config.baseValue;
				refreshTargetTime = 0;
				limitCount = config.limit;
		}

		//=========数量
		/** 开始检查上限 */
		public void startLimit(int limit)
		{
				updateLimit(limit);
		}

		/** 更新上限 */
		public void updateLimit(int limit)
		{
				if (limitCount == limit)
				{
						return;
				}
				// Raising the limit always adds at least the increase, and any change fills the
				// count up to at least the new limit. For example, going from 10 to 12 with 3
				// energy gives add = max(2, 9) = 9, so 12; going from 12 to 10 with 12 energy
				// gives max(-2, 0) = 0, so nothing is taken away.
				int previousLimit = limitCount;
				limitCount = limit;
				int add = limitCount - previousLimit;
				add = Mathf.Max(add, Mathf.Max(0, limitCount - currentCount));
				addCount(add);
		}

		/** 添加能量数量 */
		public void addCount(int count)
		{
				currentCount += count;
				// Direct additions may go above limitCount but never above maxLimit; reaching the
				// cap raises resourceReachLimitEvent.
				if (currentCount > maxLimit)
				{
						currentCount = maxLimit;
						resourceReachLimitEvent?.Invoke();
				}
				onChangeCountEvent?.Invoke();
		}

		/** 扣除数量 */
		public bool expendCount(int count)
		{
				// Fails without any change when energy is 0 or too low; a request for 0 with
				// energy left succeeds and still raises the change event.
				if (currentCount == 0 || currentCount < count)
				{
						return false;
				}
				currentCount -= count;
				onChangeCountEvent?.Invoke();

				return true;
		}

		//=============refresh
		private void refreshUpdate()
		{
				onRefreshUpdateEvent?.Invoke();
		}

		private void refreshOver()
		{
				// Clears the timer, so the next tick treats refreshTargetTime 0 as "no refresh
				// running".
				refreshRemainTime = 0;
				refreshTargetTime = 0;
				onRefreshUpdateEvent?.Invoke();
				onRefreshOverEvent?.Invoke();
		}

		//=============
		/** 根据时间更新是否充能了 */
		public bool updateByNtpTime(int ntpTime)
		{
				bool changed = false;
				// A target of 0 means no timer is running: at or above the limit nothing happens,
				// otherwise a timer is started one refreshTime from now.
				if (refreshTargetTime == 0)
				{
						if (currentCount >= limitCount)
						{
								return false;
						}
						refreshTargetTime = ntpTime + refreshTime;
						changed = true;
				}
				else if (currentCount >= limitCount)
				{
						refreshOver();
						return true;
				}
				if (ntpTime >= refreshTargetTime)
				{
						// One unit is added for reaching the target, plus one for each full
						// refreshTime after it. For example, with refreshTime 300, a target of
						// 1000, ntp time 1700, 2 energy and a limit of 10: elapsed is 700, so 2 + 1 + 2
						// = 5. The leftover 100 seconds give a remaining time of 200 and a new
						// target of 1900.
						int addCount = 1;
						int elapsed = ntpTime - refreshTargetTime;
						int fullPeriods = elapsed / refreshTime;
						currentCount = Mathf.Min(limitCount, currentCount + addCount + fullPeriods);
						refreshOver();
						if (currentCount < limitCount)
						{
								elapsed = elapsed - refreshTime * fullPeriods;
								refreshRemainTime = refreshTime - elapsed;
								refreshTargetTime = ntpTime + refreshRemainTime;
								refreshUpdate();
						}
						changed = true;
				}
				else
				{
						// Target not yet reached: only the countdown is updated and refreshUpdate
						// fires, and the result stays false unless a timer was just started.
						refreshRemainTime = refreshTargetTime - ntpTime;
						refreshUpdate();
				}
				return changed;
		}

		//==========save
		public override System.Collections.Generic.Dictionary<string, object> toCacheData()
		{
				cacheData["currentCount"] = currentCount;
				cacheData["refreshTargetTime"] = refreshTargetTime;
				cacheData["limitCount"] = limitCount;
				return base.toCacheData();
		}
}

public class EnergyDataRoot : UnitSimpleData<EnergyConfigRoot>, IUpdateTimeObject
{
    public EnergyData energy { get; private set; }
    public EnergyAddData add { get; private set; }

    //=================set
    protected override void reloadDataByData(System.Collections.Generic.Dictionary<string, object> parameters)
    {
        base.reloadDataByData(parameters);
        energy = new EnergyData();
        energy.reloadData(parameters.dictionaryValue("energy"), config.energy);
        add = new EnergyAddData();
        add.reloadData(parameters.dictionaryValue("add"), config.add);
    }

    protected override void reloadDataByConfig()
    {
        base.reloadDataByConfig();
        energy = new EnergyData();
        energy.reloadByConfig(config.energy);
        add = new EnergyAddData();
        add.reloadByConfig(config.add);
    }

    //===================子类
    protected override void updateValue()
    {
        base.updateValue();
        // Registers this root for time updates, which then come in through updateByNtpTime.
        Global.Instance.addUpdateTime(this, DataHandler<EnergyDataHandler>.Instance);
    }

    public bool updateByNtpTime(int ntpTime)
    {
        bool changed = false;
        // The non-short-circuit |= makes sure both children get the tick even when the first one
        // reports a change.
        changed |= energy.updateByNtpTime(ntpTime);
        changed |= add.updateByNtpTime(ntpTime);
        return changed;
    }

    public override System.Collections.Generic.Dictionary<string, object> toCacheData()
    {
        // Either child may not exist before a reload, so only existing ones are saved.
        if (energy != null)
        {
            cacheData["energy"] = energy.toCacheData();
        }
        if (add != null)
        {
            cacheData["add"] = add.toCacheData();
        }
        return base.toCacheData();
    }
}
