/*
 * Maps the logging enums to the fixed strings that HDLogger sends to Google Analytics and places
 * in log-server URLs. Each Get overload turns one enum into a label. GetApi sorts LogValues into
 * the path group used by HDLogger.Value, so a LogValues member needs a case in both Get and GetApi
 * to be logged with both parts. A value with no case yields an empty string instead of throwing.
 * Changing a returned string changes what the server and Google Analytics record for that member.
 */
using System;

public class LogStringHelper
{
    /// <summary>
    /// The result is the Google Analytics event category and also the path segment after event/ on
    /// the log server. An empty result produces the path event/ with nothing after it.
    /// </summary>
    public static string Get(LogEventCategory category)
    {
        switch (category)
        {
            case LogEventCategory.BUFF:
                return "buff";
			case LogEventCategory.DEAD:
                    return "dead";
			case LogEventCategory.GEM:
                    return "gem";
			case LogEventCategory.PLAY_REWARD:
                    return "play_reward";
			case LogEventCategory.NO_ADS:
                    return "no_more_ads";
            case LogEventCategory.COUPON:
                return "coupon";
            // ERROR_REPORT is sent as the category "error".
            case LogEventCategory.ERROR_REPORT:
                return "error";
            default:
                return String.Empty;
        }
    }

    /// <summary>
    /// The result is the Google Analytics action and the middle part of the colon-joined server
    /// label.
    /// </summary>
    public static string Get(LogEventItem item)
    {
        switch (item)
        {
            case LogEventItem.BUFF_AUTOATTACK:
                    return "buff_attack";
			case LogEventItem.BUFF_AUTOHEAL:
                    return "buff_heal";
			case LogEventItem.BUFF_AUTOSKILL:
                    return "buff_skill";
			case LogEventItem.BUFF_GOLD2X:
                    return "buff_gold";
			case LogEventItem.BUFF_SPEED2X:
                    return "buff_speed";
			case LogEventItem.DEAD_WAVE:
                    return "deadwave";
			case LogEventItem.MAGIC_CHEST_OPEN:
                    return "magic_chest_open";
			case LogEventItem.PURCHASE_BUFF:
                    return "purchase_buff";
			case LogEventItem.PURCHASE_EQUIMENT_MATERIAL:
                    return "purchase_equipment_material";
			case LogEventItem.PURCHASE_EQUIPMENT:
                    return "purchase_equipment";
			case LogEventItem.PURCHASE_FAIRY:
                    return "purchase_fairy";
			case LogEventItem.PURCHASE_GOLD:
                    return "purchase_gold";
			case LogEventItem.PURCHASE_POTION:
                    return "purchase_potion";
			case LogEventItem.REVIVE:
                    return "revive";
            // NONE maps to the non-empty "default", so the middle label part is not blank. Only
            // unlisted members give an empty string.
            case LogEventItem.NONE:
                return "default";
            case LogEventItem.COUPON_SUCCEED:
                return "succeed";
            case LogEventItem.COUPON_FAILED:
                return "failed";
            default:
                return String.Empty;
        }



    }

    /// <summary>
    /// Only the Event overload that takes a LogEventDetail calls this; the string overload passes
    /// its detail through unmapped. The result is the Google Analytics label and the last part of
    /// the server label.
    /// </summary>
    public static string Get(LogEventDetail detail)
    {
        switch (detail)
        {
            case LogEventDetail.BUFF_AUTOATTACK:
                    return "buff_auto_attack";
			case LogEventDetail.BUFF_AUTOHEAL:
                    return "buff_auto_heal";
			case LogEventDetail.BUFF_AUTOSKILL:
                    return "buff_auto_skill";
			case LogEventDetail.BUFF_GOLD2X:
                    return "buff_gold_2x";
			case LogEventDetail.BUFF_SPEED2X:
                    return "buff_speed_2x";
			case LogEventDetail.BUFF_PURCHASE_ADS:
                    return "buff_purchase_ads";
			case LogEventDetail.BUFF_PURCHASE_GEM:
                    return "buff_purchase_gem";
			case LogEventDetail.EQUIPMENT_MATERIAL_ARMOR:
                    return "material_armor";
			case LogEventDetail.EQUIPMENT_MATERIAL_HELM:
                    return "material_helm";
			case LogEventDetail.EQUIPMENT_MATERIAL_SHIELD:
                    return "material_shield";
			case LogEventDetail.EQUIPMENT_MATERIAL_WEAPON:
                    return "material_weapon";
			case LogEventDetail.FAIRY_ATTACK_1:
                    return "fairy_attack_1";
			case LogEventDetail.FAIRY_ATTACK_2:
                    return "fairy_attack_2";
			case LogEventDetail.FAIRY_ATTACK_3:
                    return "fairy_attack_3";
			case LogEventDetail.FAIRY_ATTACK_4:
                    return "fairy_attack_4";
			case LogEventDetail.FAIRY_ATTACK_5:
                    return "fairy_attack_5";
			case LogEventDetail.FAIRY_HEAL_1:
                    return "fairy_heal_1";
			case LogEventDetail.FAIRY_HEAL_2:
                    return "fairy_heal_2";
			case LogEventDetail.FAIRY_HEAL_3:
                    return "fairy_heal_3";
			case LogEventDetail.FAIRY_HEAL_4:
                    return "fairy_heal_4";
			case LogEventDetail.FAIRY_HEAL_5:
                    return "fairy_heal_5";
		}

        // There is no default branch, so any member without a case falls out of the switch to this
        // empty result.
        return string.Empty;
    }

    /// <summary>
    /// The result becomes the label query parameter in HDLogger.Value and is paired with the path
    /// group from GetApi.
    /// </summary>
    public static string Get(LogValues item)
    {
        switch (item)
        {
            case  LogValues.CHARACTER_UPGRADE_ATTACK:
                return "char_up_att";
            case LogValues.CHARACTER_UPGRADE_BREATH:
                return "char_up_brth";
            case LogValues.CHARACTER_UPGRADE_DEFENCE:
                return "char_up_def";
            case LogValues.CHARACTER_UPGRADE_HEAL:
                return "char_up_heal";
            case LogValues.CHARACTER_UPGRADE_HP:
                return "char_up_hp";
            case LogValues.CHARACTER_UPGRADE_CRITICAL:
                return "char_up_crit";
            case LogValues.MAX_WAVE:
                return "max_wave";
            case LogValues.SKILL_UPGRADE_AOE:
                return "skil_up_aoe";
            case LogValues.SKILL_UPGRADE_ATTACKSPEED:
                return "skil_up_attspeed";
            case LogValues.SKILL_UPGRADE_BREATH:
                return "skil_up_brth";
            case LogValues.SKILL_UPGRADE_CRITICAL_DAMAGE:
                return "skll_up_critdmg";
            case LogValues.SKILL_UPGRADE_CRITICAL_RATE:
                return "skil_up_critrate";
            case LogValues.SKILL_UPGRADE_DAMAGE:
                return "skil_up_dmg";
            case LogValues.SKILL_UPGRADE_DEFENCE:
                return "skil_up_def";
            case LogValues.SKILL_UPGRADE_FREEZE:
                return "skil_up_frz";
            case LogValues.SKILL_UPGRADE_GOLD:
                return "skil_up_gold";
            case LogValues.SKILL_UPGRADE_SMASH:
                return "skil_up_smash";
			// LogValues.GEM is a different member from LogEventCategory.GEM, and each is mapped by
			// its own overload.
			case LogValues.GEM:
					return "gem_remain";
			case LogValues.EQUIPMENT_WEAPON_LEVEL:
					return "weapon_level";
			case LogValues.EQUIPMENT_SHIELD_LEVEL:
					return "shield_level";
			case LogValues.EQUIPMENT_ARMOR_LEVEL:
					return "armor_level";
			case LogValues.EQUIPMENT_HELM_LEVEL:
					return "helm_level";
			// Unlisted members break out of the switch and reach the empty return below.
			default:
				break;
        }

        return string.Empty;
    }

    /// <summary>
    /// Sorts the LogValues members into the path segment after value/. The six character upgrades
    /// give "char", the ten skill upgrades "skill" and the four equipment levels "equip". MAX_WAVE
    /// gives "wave" and GEM gives "gem".
    /// </summary>
    public static string GetApi(LogValues item)
    {
        switch (item)
        {
            case LogValues.CHARACTER_UPGRADE_ATTACK:
                return "char";
            case LogValues.CHARACTER_UPGRADE_BREATH:
                return "char";
            case LogValues.CHARACTER_UPGRADE_DEFENCE:
                return "char";
            case LogValues.CHARACTER_UPGRADE_HEAL:
                return "char";
            case LogValues.CHARACTER_UPGRADE_HP:
                return "char";
            case LogValues.CHARACTER_UPGRADE_CRITICAL:
                return "char";
            case LogValues.MAX_WAVE:
                return "wave";
            case LogValues.SKILL_UPGRADE_AOE:
                return "skill";
            case LogValues.SKILL_UPGRADE_ATTACKSPEED:
                return "skill";
            case LogValues.SKILL_UPGRADE_BREATH:
                return "skill";
            case LogValues.SKILL_UPGRADE_CRITICAL_DAMAGE:
                return "skill";
            case LogValues.SKILL_UPGRADE_CRITICAL_RATE:
                return "skill";
            case LogValues.SKILL_UPGRADE_DAMAGE:
                return "skill";
            case LogValues.SKILL_UPGRADE_DEFENCE:
                return "skill";
            case LogValues.SKILL_UPGRADE_FREEZE:
                return "skill";
            case LogValues.SKILL_UPGRADE_GOLD:
                return "skill";
            case LogValues.SKILL_UPGRADE_SMASH:
                return "skill";
            case LogValues.GEM:
                return "gem";
            case LogValues.EQUIPMENT_WEAPON_LEVEL:
                return "equip";
            case LogValues.EQUIPMENT_SHIELD_LEVEL:
                return "equip";
            case LogValues.EQUIPMENT_ARMOR_LEVEL:
                return "equip";
            case LogValues.EQUIPMENT_HELM_LEVEL:
                return "equip";
            // A member that Get maps but this switch does not is still sent, with an empty segment
            // between value/ and the query string.
            default:
                return string.Empty;
        }
    }
}
