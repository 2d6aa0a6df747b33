/*
 * Gives each panel a fixed integer; values 10 to 20 are all battle panels, while 1 to 9 also holds
 * BattleMain.
 */
using UnityEngine;

public enum PanelStack {
    /// <summary>
    /// Zero is the enum's default value, so an unset field reads as None.
    /// </summary>
    None = 0,

    LoginMain = 1,
    BattleMain = 2,
    LoginShop = 3,
    LoginExit = 4,
    LoginLoading = 5,
    LoginRate = 6,
    LoginSkillUpgrade = 7,
    LoginSelectLang = 8,
    LoginToast = 9,

    BattleDialogue = 10,
    BattlePause = 11,
    BattleShop = 12,
    BattleExit = 13,
    BattleDie = 14,
    BattleLoading = 15,
    BattleRate = 16,
    BattleSkillUpgrade = 17,
    BattleRankUpgrade = 18,
    BattleToast = 19,
    BattlePassReward = 20,
}
