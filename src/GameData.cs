/*
 * Process-wide singleton holding level progress and the audio switch, mirrored to PlayerPrefs.
 * loadDatas must run before the getters reflect saved values. Each setter updates memory first,
 * then writes and saves its key at once. Level completion is stored as one string of 0/1 flags,
 * each followed by '-'.
 */
using UnityEngine;

public class GameData {

    public int CurrentLevelId = 1;
    public int ToCompleteId = 0;
	private const string FirstRunKey = "okddf45fg12xc1v5g2asd2df3bg1cxv3asd1asdc";
    private const string AudioSwitchKey = "r7c417ew5f26a1b6fgd458s2a1df5as6d5f454rv";
    private const string MaxAvailableKey = "dfkjksdfj454dgd14545dfg21d5f45dg1ds5gas5";
    private const string CompleteInfoKey = "df478g456df4g56d4sf8ghds5v14a5sd8f4ds845";
    private const string CharacterPositionKey = "df45f4gsdfg14tr125u5kiol4iol255a1cdc12xc";

    private const string CharacterName = "NerdyGirl";

    private bool m_FirstRunApp = false;
    private bool m_AudioOn = true;
    private int m_maxAvailableId = 1;
    /// <summary>
    /// One slot per level, indexed by levelId - 1, so valid level ids are 1 to 6.
    /// </summary>
    private int[] m_LevelsCompleteInfo = new int[6];

    public bool AudioOn
    {
        get { return m_AudioOn; }
    }

    public int MaxAvailableId
    {
        get { return m_maxAvailableId; }
    }

    public bool FirstRunApp
    {
        get { return m_FirstRunApp; }
    }

	private GameData(){
	}

    private static GameData m_instance =null;
	public static GameData Instance{
		get{
            if (m_instance == null)
                m_instance = new GameData();
			return m_instance;
		}
	}

    public void loadDatas(){
        m_AudioOn = PlayerPrefs.GetInt(AudioSwitchKey, 1) == 1;
        // The default when nothing is saved is 0, while the field starts at 1 before loading.
        m_maxAvailableId = PlayerPrefs.GetInt(MaxAvailableKey, 0);
        string completeInfoStr = PlayerPrefs.GetString(CompleteInfoKey, string.Empty);
        initCompleteInfo(completeInfoStr);

    }

    /// <summary>
    /// Clears all flags, then parses the saved string. The trailing '-' leaves an empty last part,
    /// which is skipped. For example, "1-0-1-0-0-0-" splits into seven parts and marks levels 1 and
    /// 3 complete; parts beyond the sixth are ignored.
    /// </summary>
    private void initCompleteInfo(string completeInfoStr)
    {
        Debug.Log("get completeInfo--------->" + completeInfoStr);
        for (int i = 0; i < m_LevelsCompleteInfo.Length; i++)
        {
            m_LevelsCompleteInfo[i] = 0;
        }
        string[] infoArray = completeInfoStr.Split('-');
        for (int i = 0; i < infoArray.Length; i++)
        {
            if (i < m_LevelsCompleteInfo.Length && infoArray[i] != null && !infoArray[i].Equals(string.Empty))
            {
                m_LevelsCompleteInfo[i] = int.Parse(infoArray[i]);
            }
        }
    }

    /// <summary>
    /// Reads the stored key, not m_FirstRunApp. A value of 0, or no key at all, means first run,
    /// and this stays true until setFirstRun(false) or initGameData is called.
    /// </summary>
    public bool isFirstRun()
    {
        return PlayerPrefs.GetInt(FirstRunKey, 0) == 0;
    }

    public void setFirstRun(bool first) {
        int value = first ? 0 : 1;
        PlayerPrefs.SetInt(FirstRunKey, value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Marks the current session as a first run in memory, while saving that later launches are
    /// not.
    /// </summary>
    public void initGameData()
    {
        m_FirstRunApp = true;
        setFirstRun(false);
    }

    public void setAudioOn(bool isOn) {
        m_AudioOn = isOn;
        int value = isOn ? 1 : 0;
        PlayerPrefs.SetInt(AudioSwitchKey, value);
        PlayerPrefs.Save();
    }

    public bool isLevelComplete(int levelId) {
        if (levelId <= m_LevelsCompleteInfo.Length)
        {
            return m_LevelsCompleteInfo[levelId - 1] > 0;
        }
        return false;
    }

    /// <summary>
    /// Any positive isComplete counts as complete, and the whole array is rewritten as 0/1 flags.
    /// Completing level 2 from scratch saves "0-1-0-0-0-0-". Ids above 6 are ignored.
    /// </summary>
    public void completeLevel(int levelId, int isComplete) {
        if (levelId > m_LevelsCompleteInfo.Length)
            return;
        m_LevelsCompleteInfo[levelId - 1] = isComplete;
        string infoStr = string.Empty;
        for (int i = 0; i < m_LevelsCompleteInfo.Length; i++) {
            if (m_LevelsCompleteInfo[i] > 0)
                infoStr += "1-";
            else
                infoStr += "0-";
        }
        Debug.Log("construct completeInfo--------->" + infoStr);
        PlayerPrefs.SetString(CompleteInfoKey, infoStr);
        PlayerPrefs.Save();
    }

    public void setMaxAvailableId(int levelId)
    {
        if (levelId < 0)
            return;
        m_maxAvailableId = levelId;
        PlayerPrefs.SetInt(MaxAvailableKey, levelId);
        PlayerPrefs.Save();
    }
}
