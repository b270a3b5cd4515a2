using UnityEngine;

/// <summary>
/// The player's saved progress: language, unlocked levels, best times and medals, kept in
/// PlayerPrefs so it outlasts a restart.
/// </summary>
public class Progress {
    public enum Language { Danish, English }

    private const string LANGUAGEKEY = "Language";
    private const string UNLOCKEDLEVELKEY = "UnlockedLevel";
    private const string TIMEKEY = "Time";
    private const string MEDALKEY = "Medal";

    private static Progress instance;

    public static Progress Instance() {
        if (instance == null) {
            instance = new Progress();
        }
        return instance;
    }

    public void SetLanguage(Language language) {
        PlayerPrefs.SetInt(LANGUAGEKEY, (int)language);
    }

    public Language SelectedLanguage() {
        return (Language)PlayerPrefs.GetInt(LANGUAGEKEY, (int)Language.English);
    }

    /// <summary>
    /// Levels up to this one become playable; an unlocked level stays unlocked.
    /// </summary>
    public void UnlockLevel(int level) {
        if (level > PlayerPrefs.GetInt(UNLOCKEDLEVELKEY, 1)) {
            PlayerPrefs.SetInt(UNLOCKEDLEVELKEY, level);
        }
    }

    /// <summary>
    /// Keeps the best (lowest) completion time of the level.
    /// </summary>
    public void SaveTime(int level, float seconds) {
        string key = TIMEKEY + level;
        if (seconds < PlayerPrefs.GetFloat(key, float.MaxValue)) {
            PlayerPrefs.SetFloat(key, seconds);
        }
    }

    /// <summary>
    /// Keeps the best medal of the level: 1 bronze, 2 silver, 3 gold.
    /// </summary>
    public void UnlockMedal(int level, int medal) {
        string key = MEDALKEY + level;
        if (medal > PlayerPrefs.GetInt(key, 0)) {
            PlayerPrefs.SetInt(key, medal);
        }
    }
}
