/*
 * Keeps player data that lasts across sessions (credits, high score, tutorial flag, games played,
 * experience, level) in the prefs wrapper, plus the current round's score and colour in memory.
 * Setting Score also updates HighScore and the new-high-score flag, so callers set it before
 * reading IsNewHighScore. The first NewGame stamps a start time that holds back interstitials for
 * three minutes, and TragetExperience turns a level into a cumulative experience threshold.
 */
using UnityEngine;
using System;
using System.Globalization;

public class SinglePlayerModel : DORMEZOSingleton<SinglePlayerModel> {

	protected void Awake() {
		base.Awake();
	}
	
	public void NewGame(){
		// Only the first game stores the time, since the key then stays in the prefs.
		if(!HasInitialStartGameTime){
			InitialStartGameTime = DateTime.Now;
		}
		Score = 0;
	}

	private bool HasInitialStartGameTime 
	{
		get {
			return DORMEZOPlayerPrefsWrapperSc.HasKey("InitialStartGameTime");
		}
	}

	private DateTime InitialStartGameTime {
		get {
			// Both read and write use the invariant culture, so the stored string parses the same
			// under any device locale.
			return DateTime.Parse(DORMEZOPlayerPrefsWrapperSc.GetValue("InitialStartGameTime", "0"), CultureInfo.InvariantCulture);
		}
		set {
			DORMEZOPlayerPrefsWrapperSc.SetValue("InitialStartGameTime", value.ToString(CultureInfo.InvariantCulture));
		}
	}

	public bool CanShowInterstitials 
	{
		get {
			TimeSpan sinceInitial = DateTime.Now.Subtract(InitialStartGameTime);
            Debug.Log("SinglePlayerModel.CanShowInterstitials " + sinceInitial.TotalMinutes);
			// False for the first three minutes after the first game started.
			return sinceInitial.TotalMinutes > 3;
		}
	}


    public int Credits
	{
		get {
            return DORMEZOPlayerPrefsWrapperSc.GetValue("Credits", 0);
		}
		set {
			DORMEZOPlayerPrefsWrapperSc.SetValue("Credits", value);
		}
	}

	public int HighScore 
	{
		get {
			return DORMEZOPlayerPrefsWrapperSc.GetValue("HighScore", 0);
		}
		set {
			DORMEZOPlayerPrefsWrapperSc.SetValue ("HighScore", value);
		}
	}

	public bool DidTutorial 
	{
		get {
			return DORMEZOPlayerPrefsWrapperSc.GetValue ("DidTutorial", false);
		}
		set {
			DORMEZOPlayerPrefsWrapperSc.SetValue("DidTutorial", value);
		}
	}

	public int NumOfGamesPlayed 
	{
		get {
			return DORMEZOPlayerPrefsWrapperSc.GetValue ("NumOfGamesPlayed", 0);
		}
		set {
			DORMEZOPlayerPrefsWrapperSc.SetValue("NumOfGamesPlayed", value);
		}
	}
	
	private int _score;
	public int Score 
	{
		get {
			return _score;
		}
		set {
			_score = value;
			// Reset on every set, so the flag reflects only the latest score; a score equal to the
			// high score does not count as new.
			_isNewHighScore = false;
			if(_score > HighScore){
				HighScore = _score;
				_isNewHighScore = true;
			}
		}
	}

	private bool _isNewHighScore;
	public bool IsNewHighScore 
	{
		get {
			return _isNewHighScore;
		}
	}

	public bool CanShowHiScoreShare 
	{
		get {
			return IsNewHighScore && NumOfGamesPlayed > 10;
		}
	}

	private Color _gameColor = Color.red;
	public Color GameColor 
	{
		get {
			return _gameColor;
		}
		set {
			// Alpha is forced to 1 so the stored colour is opaque.
			value.a = 1;
			_gameColor = value;
		}
	}

	public bool IsInitialCountinue
	{
		get {
			return DORMEZOPlayerPrefsWrapperSc.GetValue("IsInitialCountinue", true);
		}
		set {
			DORMEZOPlayerPrefsWrapperSc.SetValue("IsInitialCountinue", value);
		}
	}

    public int Experience
    {
        get
        {
            return DORMEZOPlayerPrefsWrapperSc.GetValue("Experience", 0);
        }
        set
        {
            DORMEZOPlayerPrefsWrapperSc.SetValue("Experience", value);
        }
    }

    public int Level
    {
        get
        {
            return DORMEZOPlayerPrefsWrapperSc.GetValue("Level", 0);
        }
        set
        {
            DORMEZOPlayerPrefsWrapperSc.SetValue("Level", value);
        }
    }

    public int MinCurrentLvlXp
    {
        get
        {
            // At Level 0 this is TragetExperience(-1), whose loop never runs, giving 0.
            return TragetExperience(Level - 1);
        }
    }

    public int MaxCurrentLvlXp
    {
        get
        {
            return TragetExperience(Level);
        }
    }

    public int TragetExperience(int level)
    {
        int targetXp = 0;
        // Sums deltas for levels 0 through level inclusive: level 0 needs 1000, level 1 4000,
        // level 2 10000, level 3 20000, then 10000 more per level.
        for (int i = 0; i <= level; i++)
        {
            targetXp += DeltaExperience(i);
        }
        return targetXp;
    }

    private int DeltaExperience(int level)
    {
        switch (level)
        {
            case 0:
                return 1000;
            case 1:
                return 3000;
            case 2:
                return 6000;
            default:
                return 10000;
        }
    }
}
