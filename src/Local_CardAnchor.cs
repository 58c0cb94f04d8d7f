/*
 * Flags, through IsOccupied, whether a card slot holds a card.
 */
using UnityEngine;

public class Local_CardAnchor : MonoBehaviour {

    public bool IsOccupied;

    
}
