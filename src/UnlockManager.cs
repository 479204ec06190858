/*
 * PlayerPrefs-backed progress and unlock store, reached through a lazily created singleton. It
 * keeps level numbers, purchase flags, timed 24-hour unlocks saved as DateTime tick strings, and
 * play counters. currentLv is a static field that is read from and written to PlayerPrefs only by
 * Init and SaveCurrentlv. The purchase flags checked here use the same IAP ID keys that
 * StoreManager.SetButtonState writes. Most setters call PlayerPrefs.Save right away.
 */
using System;
using UnityEngine;

public class UnlockManager
{
    private static UnlockManager m_instance;

    /// <summary>
    /// Defaults to 1 until Init loads the saved value.
    /// </summary>
    public static int currentLv = 1;
    /// <summary>
    /// Created on first access, with no locking.
    /// </summary>
    public static UnlockManager instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new UnlockManager();
            }
            return m_instance;
        }
    }

    public void Init()
    {
        currentLv = PlayerPrefs.GetInt("CurrentLv", 1);
    }

    public void SaveCurrentlv()
    {
        PlayerPrefs.SetInt("CurrentLv", currentLv);
        PlayerPrefs.Save();
    }


    public int GetUnlockMapLevel()
    {
        return PlayerPrefs.GetInt("UnlockMapLevel", 1);
    }

    /// <summary>
    /// The stored level only ever goes up. With 3 stored, a value of 2 changes nothing and a value
    /// of 5 stores 5.
    /// </summary>
    public void SetUnlockMapLevel(int value)
    {
        if (GetUnlockMapLevel() < value)
        {
            PlayerPrefs.SetInt("UnlockMapLevel", value);
            PlayerPrefs.Save();
        }
    }

    public void SaveAllLevelFinished()
    {
        PlayerPrefs.SetInt("allLevelFinished", 1);
        PlayerPrefs.Save();
    }

    public int GetAllLevelFinished()
    {
        return PlayerPrefs.GetInt("allLevelFinished", 0);
    }
    /// <summary>
    /// Sets the map level, the current level and the all-finished flag back to their first-run
    /// values, including the static currentLv.
    /// </summary>
    public void ResetMapLevel()
    {
        PlayerPrefs.SetInt("UnlockMapLevel", 1);
        PlayerPrefs.SetInt("CurrentLv", 1);
        PlayerPrefs.SetInt("allLevelFinished", 0);

        PlayerPrefs.Save();

        currentLv = 1;
    }

    /// <summary>
    /// True with the full pack, or with the decoration flag, the levels flag and ads removed
    /// together.
    /// </summary>
    public bool GetUnlockFullVersion()
    {
        if (PlayerPrefs.GetInt(GameConfigs.GetIAPID("IAPID_ALL"), 0) == 1)
        {
            return true;
        }
        else
        {
            if (PlayerPrefs.GetInt(GameConfigs.GetIAPID("IAPID_DECORATION"), 0) == 1
                 && PlayerPrefs.GetInt("IAPID_LEVELS", 0) == 1 && PluginManager.Instance.IsAdRemovedByIAP)
            {
                return true;
            }
        }
        return false;
    }

    public void SaveUnlockFullVersion()
    {
        PlayerPrefs.SetInt(GameConfigs.GetIAPID("IAPID_ALL"), 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// True with the full pack or the decoration purchase alone.
    /// </summary>
    public bool GetUnlockAllContent()
    {
        if (PlayerPrefs.GetInt(GameConfigs.GetIAPID("IAPID_ALL"), 0) == 1)
        {
            return true;
        }
        else
        {
            if (PlayerPrefs.GetInt(GameConfigs.GetIAPID("IAPID_DECORATION"), 0) == 1)
            {
                return true;
            }
        }
        return false;
    }

    public void SaveUnlockAllContent()
    {
        PlayerPrefs.SetInt(GameConfigs.GetIAPID("IAPID_DECORATION"), 1);
        PlayerPrefs.Save();
    }

    public bool GetUnlockAllLevel()
    {
        if (PlayerPrefs.GetInt(GameConfigs.GetIAPID("IAPID_ALL"), 0) == 1)
        {
            return true;
        }
        else
        {
            if (PlayerPrefs.GetInt("IAPID_LEVELS", 0) == 1)
            {
                return true;
            }
        }

        return false;
    }

    public void SaveUnlockAllLevel()
    {
        PlayerPrefs.SetInt("IAPID_LEVELS", 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Either purchase-based unlock wins. Otherwise the scene needs a positive int stored under its
    /// own id, as SaveMapSceneUnlocked writes.
    /// </summary>
    public bool GetMapSceneUnlockStatus(string id)
    {
        if (GetUnlockFullVersion())
        {
            return true;
        }
        if (GetUnlockAllLevel())
        {
            return true;
        }
        return PlayerPrefs.GetInt(id, 0) > 0;
    }

    public void SaveMapSceneUnlocked(string id)
    {
        PlayerPrefs.SetInt(id, 1);
        PlayerPrefs.Save();
    }


    /// <summary>
    /// The checks run in order: full pack, then the purchase matching the icon's LockType, then a
    /// timed unlock stored under icon.id. A timed unlock lasts 24 hours from the tick count saved
    /// by SaveSideIconUnlock.
    /// </summary>
    public bool GetSideIconUnlockStatus(LockIcon icon)
    {
        if (PlayerPrefs.GetInt(GameConfigs.GetIAPID("IAPID_ALL"), 0) == 1)
        {
            return true;
        }
        if (icon.type == LockType.Decorations && PlayerPrefs.GetInt(GameConfigs.GetIAPID("IAPID_DECORATION"), 0) == 1)
        {
            return true;
        }
        if (icon.type == LockType.Levels && PlayerPrefs.GetInt(GameConfigs.GetIAPID("IAPID_LEVELS"), 0) == 1)
        {
            return true;
        }
        if (!string.IsNullOrEmpty(icon.id) && PlayerPrefs.HasKey(icon.id))
        {
            // A stored string that is not a number makes Convert.ToInt64 throw a FormatException.
            long lastTime = Convert.ToInt64(PlayerPrefs.GetString(icon.id));
            // Ticks are 100 ns units, so multiplying by 1e-7 gives seconds and dividing by 3600
            // gives hours. For example, 432,000,000,000 ticks is 43,200 s, which is 12 hours and
            // still unlocked.
            float hoursPassed = (DateTime.Now.Ticks - lastTime) * 1e-07f / 3600;
            if (hoursPassed < 24)
                return true;
        }
        return false;
    }
    public void SaveSideIconUnlock(LockIcon icon)
    {
        if (!string.IsNullOrEmpty(icon.id))
        {
            Debug.Log("Save ID" + icon.id);
            // Saves the current local time as ticks, which starts a new 24-hour window.
            PlayerPrefs.SetString(icon.id, DateTime.Now.Ticks.ToString());
            PlayerPrefs.Save();
        }
    }

    public void SaveById(string id)
    {
        if (!string.IsNullOrEmpty(id))
        {
            PlayerPrefs.SetString(id, DateTime.Now.Ticks.ToString());
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// Works the same way as GetSideIconUnlockStatus, but any levels purchase unlocks every tool
    /// whatever its type.
    /// </summary>
    public bool GetToolUnlockStatus(LockIcon icon)
    {
        if (PlayerPrefs.GetInt(GameConfigs.GetIAPID("IAPID_ALL"), 0) == 1)
        {
            return true;
        }
        if (PlayerPrefs.GetInt("IAPID_LEVELS", 0) == 1)
        {
            return true;
        }
        if (!string.IsNullOrEmpty(icon.id) && PlayerPrefs.HasKey(icon.id))
        {
            long lastTime = Convert.ToInt64(PlayerPrefs.GetString(icon.id));
            float hoursPassed = (DateTime.Now.Ticks - lastTime) * 1e-07f / 3600;
            if (hoursPassed < 24)
                return true;
        }
        return false;
    }

    public void SaveToolUnlock(LockIcon icon)
    {
        if (!string.IsNullOrEmpty(icon.id))
        {
            PlayerPrefs.SetString(icon.id, DateTime.Now.Ticks.ToString());
            PlayerPrefs.Save();
        }
    }
    public void SaveRateused()
    {
        PlayerPrefs.SetInt("rate_us", 1);
        PlayerPrefs.Save();
    }
    public bool GetRateused()
    {
        return PlayerPrefs.GetInt("rate_us", 0) == 1;
    }
    /// <summary>
    /// Reads the current count, adds 1 and saves it, so the first call stores 1.
    /// </summary>
    public void SaveLvCompleteCount()
    {
        PlayerPrefs.SetInt("lv_complete_count", GetLvCompleteCount() + 1);
        PlayerPrefs.Save();
    }

    public void ResetLvCompleteCount()
    {
        PlayerPrefs.SetInt("lv_complete_count", 0);
        PlayerPrefs.Save();
    }
    public int GetLvCompleteCount()
    {
        return PlayerPrefs.GetInt("lv_complete_count", 0);
    }
    public void SaveLvInCount()
    {
        PlayerPrefs.SetInt("lv_in", GetLvInCount() + 1);
        PlayerPrefs.Save();
    }

    public int GetLvInCount()
    {
        return PlayerPrefs.GetInt("lv_in", 0);
    }
}
