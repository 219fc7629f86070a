/*
 * Gives a bot object life and damage skills. Their levels come from step tables, looked up by the
 * average of each data-holding player's strongest smoothed ship balance.
 */
using System.Linq;
using UnityEngine;

public class BotSkillBalance : MonoBehaviour {
    public Vector2[] lifeBalance;
    public Vector2[] damageBalance;

    public void AddSkills(GameObject go) {
        var playersData = BattleRoom.instance.battlePlayers.Where(p => p.HasData()).Select(p=>p.data).ToArray();
        float balanceSum = playersData.Sum(p => p.ships.Max(s => ShipUtils.GetSmoothShipBalance(s.shipInfo, s.skillsLevel)));
        var balance = Mathf.RoundToInt(balanceSum / playersData.Length);
        Skill.CreateSkill(go.transform, ASkill.Life, 0, GetBalance(lifeBalance, balance));
        Skill.CreateSkill(go.transform, ASkill.Damage, 0, GetBalance(damageBalance, balance));
    }

    /// <summary>
    /// Entries must be in ascending x order. Returns the y of the last entry whose x is not above
    /// balance, or 0 if there is none. Example: entries (0,1), (50,2) and (100,3) with a balance of
    /// 70 give 2.
    /// </summary>
    private float GetBalance(Vector2[] entries, float balance) {
        var result = 0f;
        foreach (var entry in entries) {
            if (entry.x > balance) {
                break;
            }
            result = entry.y;
        }
        return result;
    }
}
