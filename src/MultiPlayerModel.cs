/// <summary>
/// The current match: both players' names and scores and whether the player won.
/// </summary>
public class MultiPlayerModel : TTUSingleton<MultiPlayerModel> {

	public class PlayerData {
		public string Name = string.Empty;
		public int Score;
	}

	private PlayerData _myData = new PlayerData();
	private PlayerData _hisData = new PlayerData();
	private bool _isWon;

	public bool IsConnected {
		get {
			return TTUSingleton<RealTimeService>.Instance.IsConnected;
		}
	}

	public bool IsWon {
		get {
			return _isWon;
		}
		set {
			_isWon = value;
		}
	}

	public PlayerData MyData {
		get {
			return _myData;
		}
	}

	public PlayerData HisData {
		get {
			return _hisData;
		}
	}
}
