/*
 * Declares integer ids for text entries, used with the ELLanguageConfig base that this class
 * extends. The ids are grouped by range: 1 and 2 for version labels, 200s and 300s for menus, 400s
 * for game screens, and 500s for tutorials and pop-ups.
 */
using UnityEngine;

public class LanguageSettings : ELLanguageConfig<LanguageSettings>
{
    /// <summary>
    /// Ids for the texts that label the free-with-ads and paid-no-ads versions.
    /// </summary>
    public const int CONST_TEXT_MENU_FREE_WITH_ADS_VERSION = 1;
    public const int CONST_TEXT_MENU_PAID_NO_ADS_VERSION = 2;

    /// <summary>
    /// Menu texts start at 200. Ids must not repeat within this class, or two entries would resolve
    /// to the same text, so new ids go into the gaps between groups.
    /// </summary>
    public const int CONST_TEXT_MENU_COMPLEATE = 200;
    public const int CONST_TEXT_MENU_NOT_SOLVED = 201;
    public const int CONST_TEXT_MENU_TODO = 202;
    public const int CONST_TEXT_MENU_LETTERS_MAX = 203;
    public const int CONST_TEXT_MENU_COMING_SOON = 204;
    public const int CONST_TEXT_MENU_COINS_EARNED = 205;
    public const int CONST_TEXT_MENU_INFINITE = 206;
    public const int CONST_TEXT_MENU_RATE_IT_NO_COINS = 210;
    public const int CONST_TEXT_MENU_RATE_IT_COINS = 211;

    public const int CONST_TEXT_MENU_DAILY_REWARD_START = 220;
    public const int CONST_TEXT_MENU_DAILY_REWARD_END = 221;
    public const int CONST_TEXT_MENU_FORCE_NEW_VERSION = 230;

    public const int CONST_TEXT_MENU_INVITE_TITLE = 240;
    public const int CONST_TEXT_MENU_INVITE_PRIZE_LEFT = 241;
    public const int CONST_TEXT_MENU_INVITE_PRIZE_RIGHT = 242;

    public const int CONST_TEXT_MENU_REMOVE_ADS = 300;

    /// <summary>
    /// Local push texts sit at 350 and 360, apart from the other menu groups.
    /// </summary>
    public const int CONST_TEXT_MENU_LOCAL_PUSH_0 = 350;
    public const int CONST_TEXT_MENU_DAILY_REWARD_LOCAL_PUSH_0 = 360;

    /// <summary>
    /// Game-screen texts use the 400 range, grouped by tens per screen or event.
    /// </summary>
    public const int CONST_TEXT_GAME_TIMER = 400;
    public const int CONST_TEXT_GAME_ROUND = 401;
    public const int CONST_TEXT_GAME_INTRO_0 = 410;
    public const int CONST_TEXT_GAME_INTRO_1 = 411;

    /// <summary>
    /// The three SPECIAL ids take consecutive values from 421 to 423, right after the normal
    /// completion text at 420.
    /// </summary>
    public const int CONST_TEXT_GAME_LEVEL_SUCCESS_COMPLETE_NORMAL = 420;
    public const int CONST_TEXT_GAME_LEVEL_SUCCESS_COMPLETE_SPECIAL_0 = 421;
    public const int CONST_TEXT_GAME_LEVEL_SUCCESS_COMPLETE_SPECIAL_1 = 422;
    public const int CONST_TEXT_GAME_LEVEL_SUCCESS_COMPLETE_SPECIAL_2 = 423;

    public const int CONST_TEXT_GAME_PACK_SUCCESS_COMPLETE = 430;
    
    public const int CONST_TEXT_GAME_WORLD_SUCCESS = 440;

    public const int CONST_TEXT_GAME_WORLD_RANCH_SUCCESS = 450;
    public const int CONST_TEXT_GAME_WISHING_WELL_POP_UP_MESSAGE_TEXT = 460;
    public const int CONST_TEXT_GAME_SHOP_PROMPT_FREE_WITH_ADS_TEXT = 470;
    public const int CONST_TEXT_GAME_SHOP_PROMPT_PAID_NO_ADS_TEXT = 471;
    public const int CONST_TEXT_GAME_END_OF_GAME_MESSAGE_TEXT = 480;

    
    /// <summary>
    /// Tutorial texts use the 500 range: menu tutorial lines at 500 to 502, and in-game prompts at
    /// 510 and 520.
    /// </summary>
    public const int CONST_TEXT_MENU_TUTORIAL_HELP_ME = 500;
    public const int CONST_TEXT_MENU_TUTORIAL_LETS_GO = 501;
    public const int CONST_TEXT_MENU_TUTORIAL_WE_DID_IT = 502;
    public const int CONST_TEXT_GAME_TUTORIAL_SWIPE = 510;
    public const int CONST_TEXT_GAME_TUTORIAL_HINT = 520;

    /// <summary>
    /// Pop-up texts for removing ads and for the special offer continue the 500 range at 540 and
    /// 550.
    /// </summary>
    public const int CONST_TEXT_REMOVE_ADS_POP_UP = 540;
    public const int CONST_TEXT_SPECIAL_OFFER_POP_UP = 550;        

    /// <summary>
    /// Only forwards to the base implementation and adds nothing of its own.
    /// </summary>
    public override void LoadSettingsCompleted()
    {
        base.LoadSettingsCompleted();
    }
}
