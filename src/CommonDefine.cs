/*
 * Works out the final gameplay numbers: enemy coin rewards, attack, critical, speed, mana, sword
 * wait time, reinforcement chance and ability durations. Each starts from a fixed base or a table
 * value and then adds relic points from RelicTable, skill levels from SkillTable, one of the
 * weapon's two enchantment slots (magType/magPoint pairs) and paid buffs held in
 * GameDefine.Define. Every method is static. UpdateEnergyTime is the only one that changes shared
 * state: it refills energy from elapsed real time and saves.
 */
using UnityEngine;

public class CommonDefine
{
    public CommonDefine()
    {
    }

    public static GameDefine.BigInteger GetEnemyHPPoint(int x)
    {
        return StaticData.StageInfoTable.Instance.GetEnemyHP(x);
    }

    public static GameDefine.BigInteger GetEnemyCoin(int x, int enemyCount, int magType1, int magPoint1, int magType2, int magPoint2)
    {
        GameDefine.BigInteger coin = (GameDefine.BigInteger)StaticData.StageInfoTable.Instance.GetEnemyCoin(x);
        // Integer division drops the remainder before the percent is applied, so a relic point of
        // 250 becomes 2.
        int point = StaticData.RelicTable.Instance.GetPoint(4) / 100;
        // Only one enchantment slot counts. If slot 1 has EnemyCoin, slot 2 is ignored even if it
        // also has EnemyCoin. The same rule holds for every magType check in this class.
        if (magType1 == (int)StaticData.iWeapon.eMagic.EnemyCoin)
        {
            point += magPoint1;
        }
        else if (magType2 == (int)StaticData.iWeapon.eMagic.EnemyCoin)
        {
            point += magPoint2;
        }
        if (point > 0)
        {
            // The bonus is a percentage of the table coin: 1000 coin with point 15 gives 1000 +
            // 150 = 1150.
            coin += (coin * point) / 100;
        }
        // The paid buff in slot 1 doubles the coin after the percent bonus, so 1150 becomes 2300.
        if (GameDefine.Define._paidBufLastTime.At(1) != 0L)
        {
            coin *= 2;
        }
        return coin;
    }

    public static void UpdateEnergyTime()
    {
        int energy = GameDefine.Define._energyPoint.Int;
        int lastMaxEnergyPoint = CommonDefine.GetLastMaxEnergyPoint();
        // A _materialTime of 0 means no refill timer is running, so energy at or above the cap is
        // never changed or saved here.
        if ((energy < lastMaxEnergyPoint) && (GameDefine.Define._materialTime != 0L))
        {
            long now = System.DateTime.Now.ToBinary();
            float lastEnergyTime = CommonDefine.GetLastEnergyTime();
            double totalSeconds = GameDefine.Define.Instance.DeltaTime(GameDefine.Define._materialTime, now).TotalSeconds;
            if (totalSeconds >= lastEnergyTime)
            {
                // Each full interval adds one energy point until the cap is reached. With a 60 s
                // interval, 150 s elapsed and energy 3 of 10, energy becomes 5 and 30 s remain.
                while (totalSeconds >= lastEnergyTime)
                {
                    totalSeconds -= lastEnergyTime;
                    energy++;
                    if (energy >= lastMaxEnergyPoint)
                    {
                        energy = lastMaxEnergyPoint;
                        break;
                    }
                }
                // The timer is moved back by the leftover seconds so partial progress carries into
                // the next interval. Once energy reaches the cap, the timer is cleared to 0, which
                // stops refills.
                GameDefine.Define._materialTime = (energy >= lastMaxEnergyPoint) ? 0L : System.DateTime.Now.AddSeconds(-totalSeconds).ToBinary();
                GameDefine.Define._energyPoint.Int = energy;
                GameDefine.Define.Instance.save_information("Bj", false);
            }
            // This save runs whenever the outer check passes, even when too little time has passed
            // to add energy.
            GameDefine.Define.Instance.save_information("Bh", false);
        }
    }

    public static float GetLastEnergyTime()
    {
        float time = 60f;
        int point = 0;
        point += StaticData.RelicTable.Instance.GetPoint(5);
        if (point > 0)
        {
            // The interval shrinks by a thousandth of a second per relic point: 1000 points gives
            // 59 s. No lower bound is applied.
            time -= point * 0.001f;
        }
        return time;
    }

    public static int GetLastMaxEnergyPoint()
    {
        int maxPoint = 10;
        int point = StaticData.RelicTable.Instance.GetPoint(7);
        if (point > 0)
        {
            maxPoint += point;
        }
        return maxPoint;
    }

    public static int GetLastMaxRepairCount()
    {
        return 3;
    }

    public static int GetLastAttProb(int magType1, int magPoint1, int magType2, int magPoint2)
    {
        int prob = StaticData.RelicTable.Instance.GetPoint(0) / 100;
        if (magType1 == (int)StaticData.iWeapon.eMagic.AttPoint)
        {
            prob += magPoint1;
        }
        else if (magType2 == (int)StaticData.iWeapon.eMagic.AttPoint)
        {
            prob += magPoint2;
        }
        return prob;
    }

    public static long GetLastAttPoint(long p, int magType1, int magPoint1, int magType2, int magPoint2)
    {
        int prob = CommonDefine.GetLastAttProb(magType1, magPoint1, magType2, magPoint2);
        if (prob > 0)
        {
            // The percent is applied to the incoming value and truncated: p 200 with prob 12 gives
            // 224. The paid buff in slot 0 then doubles it to 448.
            p += (long)(p * (prob * 0.01));
        }
        if (GameDefine.Define._paidBufLastTime.At(0) != 0L)
        {
            p *= 2L;
        }
        return p;
    }

    public static int GetLastCriticalProb(bool isEnableSkill, int magType1, int magPoint1, int magType2, int magPoint2)
    {
        int prob = 5;
        prob += StaticData.RelicTable.Instance.GetPoint(1) / 100;
        if (isEnableSkill)
        {
            // The point list is indexed by level minus one, so skill 3 must be at least level 1
            // whenever isEnableSkill is true.
            prob += StaticData.SkillTable.Instance.GetInfo[3].Point.At(StaticData.SkillTable.Instance.GetLv(3) - 1);
        }
        if (magType1 == (int)StaticData.iWeapon.eMagic.Critical)
        {
            prob += magPoint1;
        }
        else if (magType2 == (int)StaticData.iWeapon.eMagic.Critical)
        {
            prob += magPoint2;
        }
        return prob;
    }

    public static float GetLastCriticalDamagePoint(bool isSkillEnable, int magType1, int magPoint1, int magType2, int magPoint2)
    {
        float percent = 200f;
        // The relic point is divided as an int before it is added to the float, so fractions are
        // lost.
        percent += StaticData.RelicTable.Instance.GetPoint(2) / 100;
        if (isSkillEnable)
        {
            percent += StaticData.SkillTable.Instance.GetInfo[4].Point.At(StaticData.SkillTable.Instance.GetLv(4) - 1);
        }
        if (magType1 == (int)StaticData.iWeapon.eMagic.CriticalDmg)
        {
            percent += magPoint1;
        }
        else if (magType2 == (int)StaticData.iWeapon.eMagic.CriticalDmg)
        {
            percent += magPoint2;
        }
        // The sum is a percent turned into a multiplier: the 200 base with no bonuses returns 2.0.
        return (percent * 0.01f);
    }

    public static int GetLastSwordMoveSpeed(int magType1, int magPoint1, int magType2, int magPoint2)
    {
        int speed = 0;
        speed += StaticData.RelicTable.Instance.GetPoint(3) / 100;
        if (magType1 == (int)StaticData.iWeapon.eMagic.Speed)
        {
            speed += magPoint1;
        }
        else if (magType2 == (int)StaticData.iWeapon.eMagic.Speed)
        {
            speed += magPoint2;
        }
        return speed;
    }

    public static long GetLastDefPoint(long p, int magType1, int magPoint1, int magType2, int magPoint2)
    {
        int prob = 0;
        if (prob > 0)
        {
            p += (long)(p * (prob * 0.01));
        }
        return p;
    }

    public static int GetLastMaxManaPoint()
    {
        int maxPoint = 50;
        int point = StaticData.RelicTable.Instance.GetPoint(9);
        if (point > 0)
        {
            maxPoint += point;
        }
        return maxPoint;
    }

    public static float GetLastManaRestoreProb()
    {
        float prob = 10f;
        int point = StaticData.RelicTable.Instance.GetPoint(10);
        if (point > 0)
        {
            prob += point * 0.01f;
        }
        return prob;
    }

    public static float GetLastSwordWaitTime()
    {
        float time = 3f;
        int point = StaticData.RelicTable.Instance.GetPoint(8);
        if (point > 0)
        {
            // Each relic point removes a thousandth of a second: 500 points gives 2.5 s.
            time -= point * 0.001f;
        }
        return time;
    }

    public static float GetLastReinforceProb(int index)
    {
        float prob = 0f;
        float step = 2f;
        int reinforceFailCount = StaticData.iWeapon.GetReinforceFailCount(index);
        // Each failed reinforce attempt adds a growing step (2, 3, 4, …), so 3 failures give 9.
        // The cap of 65 applies only to this running total; the bonuses added below can push the
        // result past it.
        for (int i = 0; i < reinforceFailCount; i++)
        {
            prob += step;
            step++;
            if (prob >= 65f)
            {
                prob = 65f;
            }
        }
        int idnr = StaticData.iWeapon.GetIdnr(index);
        if (idnr < GameDefine.Define._weaponOpenLv.Int)
        {
            // Weapons whose idnr is below the open level gain 5 per level of difference: idnr 3
            // with open level 5 adds 10.
            prob += (GameDefine.Define._weaponOpenLv.Int - idnr) * 5;
        }
        int point = StaticData.RelicTable.Instance.GetPoint(11);
        if (point > 0)
        {
            // Relic points count as hundredths of a percent here, not whole percents as they do in
            // the coin and attack methods.
            prob += point * 0.01f;
        }
        return prob;
    }

    public static int GetLastDiscountReinforceCost()
    {
        return (StaticData.RelicTable.Instance.GetPoint(6) / 100);
    }

    public static float GetLastMaterialDoubleHitProb()
    {
        float prob = 5f;
        int point = StaticData.RelicTable.Instance.GetPoint(12);
        if (point > 0)
        {
            prob += point * 0.01f;
        }
        return prob;
    }

    public static float GetLastAbilityKeeptime(StaticData.iWeapon.eMagic type, int magType1, int magPoint1, int magType2, int magPoint2)
    {
        float time = 20f;
        int point = 0;
        // The type argument decides which enchantment extends this duration, and the first
        // matching slot wins, as with the fixed types elsewhere in this class.
        if (magType1 == ((int)type))
        {
            point += magPoint1;
        }
        else if (magType2 == ((int)type))
        {
            point += magPoint2;
        }
        if (point > 0)
        {
            // The base is extended by a percentage: point 50 turns 20 s into 30 s.
            time += time * (point * 0.01f);
        }
        return time;
    }

    public static int GetLastLightningStormProb(int attCount, int magType1, int magPoint1, int magType2, int magPoint2)
    {
        int prob = 0;
        if (attCount >= 20)
        {
            // The chance is nonzero only on multiples of 10 from 20 upward: attCount 20 gives 10,
            // 30 gives 20, and 25 gives 0.
            if ((attCount % 10) == 0)
            {
                prob += (attCount - 20) + 10;
            }
        }
        return prob;
    }

    public static int GetLastMeteoProb(int attCount, int magType1, int magPoint1, int magType2, int magPoint2)
    {
        int prob = 0;
        if (attCount >= 20)
        {
            // Same formula as the lightning storm chance: attCount 40 gives 30.
            if ((attCount % 10) == 0)
            {
                prob += (attCount - 20) + 10;
            }
        }
        return prob;
    }
}
