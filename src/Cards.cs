/*
 * Singleton component exposing one GameObject used as the card renderer.
 */
using UnityEngine;

public class Cards : Singleton<Cards>
{
    public GameObject CardRenderer;
}
