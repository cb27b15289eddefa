/// <summary>
/// The windows EventManager.ShowGamePanel can ask for; BackButton closes the current one.
/// </summary>
public enum GamePanelType {
	BackButton,
	ContinueGame,
	Pause,
	GameEnd,
	PreGameMP,
	MultiplayerGameOver,
	Leaderboard,
	Language,
	Multiplayer,
	HiScoreShare
}
