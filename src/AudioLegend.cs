/*
 * Names five audio cues, numbered implicitly from Music at zero.
 */
using Com.EvviLia.TableSoccer;
using Com.EvviLia.SharedAssets;
using UnityEngine;

public enum AudioLegend
{
    Music,
    StartGame,
    Penalty,
    GameOver,
    Goal
}
