using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Local Storage makes it able to save data locally for Telletia in one way or another. This script also has language setup included and a volume slider input handler, in case I miss something later on.
/// </summary>
public class LocalStorage : MonoBehaviour
{
    public delegate void VoidAction();

    /// <summary>
    /// Static copies of the inspector assets, assigned in Awake so any script can reach them.
    /// </summary>
    public static LanguageData languageData;
    public static LanguageDataCreative languageDataCreative;
    public LanguageData setLanguageData;
    public LanguageDataCreative setLanguageDataCreative;

    public static VoidAction onLanguageChanged;

    public static GameData data = new GameData();
    public static string userKey = string.Empty;
    public static string file = "data.dat";

    public static BinaryFormatter formatter = null;
    public static FileStream saveFile = null;

    // Use this for initialization
    void Awake()
    {
        languageData = setLanguageData;
        languageDataCreative = setLanguageDataCreative;

        // Loads before the language check so that a saved choice wins.
        LoadData();

        // -1 means no language has been chosen. French systems get 1 and all others get 0. Saving
        // makes this happen only once per save file.
        if(data.selectedLanguageIndex == -1)
        {
            if(Application.systemLanguage == SystemLanguage.French)
            {
                data.selectedLanguageIndex = 1;
            } else
            {
                data.selectedLanguageIndex = 0;
            }

            SaveData(data);
        }
    }

    public static void SaveData(GameData saveData)
    {
        formatter = new BinaryFormatter();
        // The path joins userKey and file, so changing userKey switches to a different save file.
        // Each save writes the whole GameData.
        saveFile = File.Open(Application.persistentDataPath + "/" + userKey + "_" + file, FileMode.OpenOrCreate);
        formatter.Serialize(saveFile, saveData);
        saveFile.Close();
    }

    public static void LoadData()
    {
        if (File.Exists(Application.persistentDataPath + "/" + userKey + "_" + file))
        {
            saveFile = File.Open(Application.persistentDataPath + "/" + userKey + "_" + file, FileMode.Open);
            formatter = new BinaryFormatter();

            try
            {
                // An empty file is skipped and the current data is kept.
                if(saveFile != null && saveFile.Length > 0)
                {
                    data = (GameData)formatter.Deserialize(saveFile);

                    AudioListener.volume = data.volume;
                }
            }
            catch (SerializationException)
            {
                // An unreadable save file counts as none; the next save writes over it.
            }
            finally
            {
                saveFile.Close();
            }
        }
    }

    public static void UpdateVolumeFromSlider(float value)
    {
        // Clamped to 0–1, the range AudioListener.volume uses.
        data.volume = Mathf.Clamp(value, 0, 1);

        AudioListener.volume = data.volume;

        SaveData(data);
    }

    /// <summary>
    /// Switches language depending on the current language
    /// </summary>
    public void _SwitchLanguage()
    {
        // Instance wrapper so UI events in the inspector can call the static method.
        SwitchLanguage();
    }

    /// <summary>
    /// Switches language depending on the current language
    /// </summary>
    public static void SwitchLanguage()
    {
        // Toggles between 0 and 1. Any other index switches to 0.
        if (LocalStorage.data.selectedLanguageIndex == 0)
        {
            SetLanguage(1);
        }
        else
        {
            SetLanguage(0);
        }
    }

    /// <summary>
    /// Sets the language to be used
    /// </summary>
    /// <param name="languageId">the language id/index in the data saving</param>
    public static void SetLanguage(int languageId)
    {
        data.selectedLanguageIndex = languageId;
        SaveData(data);

        // Listeners run after the new index has been saved.
        if (onLanguageChanged != null)
        {
            onLanguageChanged();
        }
    }

    public static void IncreasePlayCount()
    {
        data.playAmount++;
        SaveData(data);
    }

    /// <summary>
    /// Logs out the current user, removes the token and forces the application to go into the login page scene
    /// </summary>
    public static void LogOut()
    {
        data.token = string.Empty;
        // Saved before the scene change so the cleared token persists.
        SaveData(data);
        SceneManager.LoadScene("LoginScene");
    }
}
