/*
 * Game phases, with BuyFullVersionController switching between Playing and Paused.
 */
using UnityEngine;

public enum GameState
{
    Intro,
    GameTitle,
    Playing,
    Paused
}
