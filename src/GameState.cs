/// <summary>
/// Whether a run is going on.
/// </summary>
public enum GameState {
	gameRunning, gameStopped
}
