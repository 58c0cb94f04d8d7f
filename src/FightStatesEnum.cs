/// <summary>
/// Fight phases: waiting, each side's ability then attack, and the end.
/// </summary>
public enum FightStatesEnum { WAIT, LEFT_CARD_ABILITY, LEFT_CARD_ATTACK, RIGHT_CARD_ABILITY, RIGHT_CARD_ATTACK, END }
