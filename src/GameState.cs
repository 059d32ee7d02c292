/*
 * Four game phases: Loading at zero, then Paused, InPlay, GameOver.
 */
using Com.EvviLia.TableSoccer;
using Com.EvviLia.SharedAssets;

public enum GameState
{
	Loading,
	Paused,
	InPlay,
	GameOver
}
