/// <summary>
/// Game phases; by declaration order their values run from 0 (Wait) to 4 (GameOver).
/// </summary>
public enum GameState
{
	Wait,
	WaitConfirm,
	Ready,
	Playing,
	GameOver
}
