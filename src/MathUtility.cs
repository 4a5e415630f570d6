/*
 * Works out the damage and result of one attack between two units, and draws up to three weighted
 * random skill offers for a unit. CalculateCombat starts from the attacker's DAMAGE and applies
 * modifiers in this order: anger bonus, the target's two per-mille reductions, the crit roll, the
 * shield, and the overall multiplier. Each reduction takes off r/(1000+r) of the damage, so 1000
 * halves it. GetRandomSkillBase builds a weighted pool from the skill config and draws from it by
 * roulette without replacement.
 */
using System.Collections.Generic;

using UnityEngine;

public class MathUtility
{
	/// <summary>
	/// 战斗
	/// </summary>
	/// <param name="self">自身</param>
	/// <param name="target">目标</param>
	/// <param name="modulus">倍数</param>
	/// <param name="tempDamage">损伤值</param>
	/// <returns></returns>
	public static ECombatResult CalculateCombat(Unit self, Unit target, int modulus, out int tempDamage)
	{
		// 临时值
		tempDamage = 0;

		// 攻击结果：一般
		ECombatResult combatResult = ECombatResult.NORMAL;

		// 基础伤害值
		int damage = self.GetAttrib(EPA.DAMAGE);

		// 加上伤害值
		tempDamage += damage;

		// 怒气伤害加成
		if (self.ContainsSkill(ESkillType.FenNu))
		{
			// The anger table is keyed by the health value times 100, floored; a HealthValue of
			// 0.37 looks up entry 37.
			int index = Mathf.FloorToInt(self.UnitNameBox.HealthValue * 100);
			AngerBase angerBase = Singleton<AngerBaseManager>.Instance.GetItem(index);
			if (angerBase != null)
			{
				// Percentum is per-mille: 250 on 100 damage adds floor(100 × 0.25) = 25.
				tempDamage += Mathf.FloorToInt(tempDamage * (angerBase.Percentum * 0.001f));
			}
			else
			{
				// A missing table entry is only logged, and the damage carries on without the
				// anger bonus.
				Debug.LogErrorFormat("MathUtility: 找不到AngerBaseManager ID[{0}]", index);
			}
		}

		// 减伤
		int factorDamageReduc = target.GetAttrib(EPA.DAMAGE_REDUCTION);

		// 累加
		tempDamage -= Mathf.FloorToInt(tempDamage * (factorDamageReduc / (1000f + factorDamageReduc)));

		// 破甲伤害
		int factorDamageRelief = target.GetAttrib(EPA.DAMAGE_RELIEF);

		// 累加
		tempDamage -= Mathf.FloorToInt(tempDamage * (factorDamageRelief / (1000f + factorDamageRelief)));

		// 触发暴击
		if (Random.Range(0, 1000) < self.GetAttrib(EPA.CRITICAL))
		{
			// Random.Range(0, 1000) gives an int from 0 to 999, so CRITICAL 250 crits 25% of the
			// time and 1000 or more always crits; Max keeps a negative CRITICAL_DAMAGE from
			// lowering damage.
			combatResult = ECombatResult.CRITICAL;

			// 触发了暴击
			int factorCriticalDamage = self.GetAttrib(EPA.CRITICAL_DAMAGE);

			// 暴击伤害
			factorCriticalDamage = Mathf.FloorToInt(tempDamage * factorCriticalDamage * 0.001f);

			// 累加
			tempDamage += Mathf.Max(factorCriticalDamage, 0);
		}

		// 触发举盾
		if (target.ContainsSkill(ESkillType.JuDun) && !target.Animator.GetBool("Move"))
		{
			// 使用“举盾”减免伤害
			tempDamage = Mathf.FloorToInt(tempDamage * (Singleton<MixBaseManager>.Instance.GetAllItem()[0].ForShield * 0.001f));
		}

		// 总倍数
		tempDamage = Mathf.FloorToInt(tempDamage * modulus * 0.001f);

		// 保底1点伤害
		tempDamage = Mathf.Max(tempDamage, 1);

		// 只有本机计算吸血和反伤
		if (self.IsMine)
		{
			// 吸血
			int factorVampire = Mathf.FloorToInt(tempDamage * (self.GetAttrib(EPA.VAMPIRE) * 0.001f));

			// 恢复
			if (factorVampire > 0)
			{
				// Leech is the attacker's VAMPIRE per mille of the final damage, already floored
				// to at least 1; 200 on 50 damage heals 10.
				self.AddHP(factorVampire);

				// 播放恢复特效
				Transform fx = PoolPrefabHelper.SpawnPrefab("FX_XiXue", self.Transform.position, self.Transform.rotation, self.Transform);
				PoolPrefabHelper.DespawnPrefab(fx, 3);

				// 弹出恢复伤害
				if (self.UnitNameBox != null)
					self.UnitNameBox.OnInfoPopup(EInfoPopupType.PLAYER_RECOVERY, factorVampire);
			}

			// 反弹
			int factorInjuryRebound = Mathf.FloorToInt(tempDamage * (target.GetAttrib(EPA.INJURY_REBOUND) * 0.001f));

			// 受伤
			if (factorInjuryRebound > 0)
			{
				// Rebound uses the target's INJURY_REBOUND per mille of the final damage, dealt to
				// the attacker as a negative AddHP.
				self.AddHP(-factorInjuryRebound);

				// 弹出反弹伤害
				if (self.UnitNameBox != null)
					self.UnitNameBox.OnInfoPopup(EInfoPopupType.PLAYER_DAMAGE, factorInjuryRebound);
			}
		}

		// Only NORMAL or CRITICAL is returned; the damage itself leaves through the out parameter.
		return combatResult;
	}

	/// <summary>
	/// 随机获取拥有技能
	/// </summary>
	/// <param name="player"></param>
	/// <returns></returns>
	public static SkillBase[] GetRandomSkillBase(Unit player)
	{
		// Slots that no draw fills stay null, as happens when fewer than three skills qualify.
		SkillBase[] array = new SkillBase[3];

		// 如果玩家空则返回空
		if (player == null)
		{
			// A null player gives null, not an empty array, so callers must check for both.
			return null;
		}

		// 获取随机数
		int random = 0;
		int total = 0;

		// 获取全部的技能配置
		SkillBase[] sbArray = Singleton<SkillBaseManager>.Instance.GetAllItem();

		// 记录被选中的技能
		List<SkillBase> select = new List<SkillBase>();
		// The first config entry for each ID wins. A skill the player already holds at or above
		// that entry's Level is left out.
		foreach (SkillBase sb in sbArray)
		{
			// 滤掉重复
			if (select.Exists(x => x.ID == sb.ID))
			{
				continue;
			}

			// 判断玩家是否拥有
			if (player.ContainsSkill(sb.ID) && player.SkillPackage.Items[sb.ID].Level >= sb.Level)
			{
				// SkillPackage.Items is only indexed after ContainsSkill succeeds, thanks to the
				// short-circuit &&.
				continue;
			}

			// 相加随机获取值
			total += sb.Random;

			// 添加该技能
			select.Add(sb);
		}

		// 获取随机值
		random = UnityEngine.Random.Range(0, total);

		// 选择技能
		for (int i = 0; i < 3; i++)
		{
			// 幸运转盘
			foreach (SkillBase sb in select)
			{
				// With weights 5, 3, 2 (total 10) and a roll of 6: 6-5=1, then 1-3=-2, so the
				// second skill is picked.
				random -= sb.Random;
				if (random < 0)
				{
					// 设置数据
					array[i] = sb;

					// 刷新状态
					total -= sb.Random;
					// The total shrinks by the picked weight before rerolling. The break right
					// after Remove leaves the foreach, so changing the list never disturbs its
					// enumeration.
					random = UnityEngine.Random.Range(0, total);

					// 移除该技能
					select.Remove(sb);

					// 不能重复被选中
					break;
				}
			}
		}

		// The array always has three slots; some may be null.
		return array;
	}
}
