/*
 * Unity tag names for finding objects by tag, as PngReader does for Player objects with
 * FindGameObjectsWithTag.
 */
using System;

public class Tags
{
    public static String BOARD = "Board";
    public static String PLAYER = "Player";
    public static String HANDVIEW = "HandView";
    public static String DECK = "Deck";
    public static String LOCALHAND = "LocalHand";
    public static String OTHERHAND = "OtherHand";
    public static String TRANSFORMATION = "Transformation";
    public static String FIGHT = "Fight";
}
