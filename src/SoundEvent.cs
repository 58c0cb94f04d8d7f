/*
 * Sound event names, grouped as board and card movement, fight and outcome, menu, and play start.
 */
using System;

public class SoundEvent
{
    /// <summary>
    /// This is a different string from CHANGE_TURN below, so the two name separate events.
    /// </summary>
    public static String BOARD_TURN_CHANGE = "Board_Turn_change";
    public static String CARD_DECK_DRAW = "Card_Deck_draw";
    public static String CARD_HAND_OUT = "Card_hand_out";
    public static String CARD_BOARD_PLACED = "Card_board_placed";

    public static String ATTACK = "Attack";
    public static String DEFEND = "Defend";
    public static String ABILITY_LOSS = "Ability_loss";
    public static String ABILITY_MIRROR = "Ability_mirror";
    public static String CHANGE_TURN = "Change_turn";
    public static String VICTORY = "Victory";
    public static String DEFEAT = "Defeat";
    /// <summary>
    /// One effect layer per interaction force, named after InteractionFlag's WEAK, STRONG and ELEC.
    /// </summary>
    public static String FX_LAYERS_WEAK = "FX_layers_weak";
    public static String FX_LAYERS_STRONG = "FX_layers_strong";
    public static String FX_LAYERS_ELEC = "FX_layers_elec";

    public static String MENU_VALIDATE = "Menu_validate";
    public static String MENU_IN = "Menu_in";
    public static String MENU_BACK = "Menu_back";
    public static String MENU_WRONG = "Menu_wrong";
    public static String MENU_START = "Menu_start";

    public static String PLAY_START = "Play_start";
}
