/*
 * Writes and reads save slots as JSON files under the persistent data folder, one file per index,
 * serialising SaveData with JsonUtility.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// 存档管理
/// </summary>
public class SaveManager
{
    /// <summary>
    /// 获取存储数据文件路径
    /// </summary>
    string GetDataPath(int index)
    {
        // Index 2 gives persistentDataPath/SaveDatas/gamesave2.save; Save creates the SaveDatas
        // folder where it does not exist yet.
        return string.Format("{0}/SaveDatas/gamesave{1}.save", Application.persistentDataPath, index);
    }

    SaveData CreateSaveDataObject(int index)
    {
        SaveData saveData = new SaveData();
        saveData.SaveTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        return saveData;
    }
    public void Save(int index = 0)
    {
        SaveData saveData = CreateSaveDataObject(index);

        // JsonUtility writes only the public or SerializeField fields of the Serializable
        // SaveData, so SaveTime is the only field written.
        string json = JsonUtility.ToJson(saveData);
        string saveDataPath = GetDataPath(index);
        Directory.CreateDirectory(Path.GetDirectoryName(saveDataPath));
        // Overwrites any earlier save in the same slot.
        File.WriteAllText(saveDataPath, json);
    }

    //读取文件
    /// <param name="index">文件编号，区分存档文件</param>
    public SaveData Load(int index = 0)
    {
        string saveDataPath = GetDataPath(index);
        //判断文件是否存在
        if (File.Exists(saveDataPath))
        {
            string json = File.ReadAllText(saveDataPath);

            SaveData saveData = JsonUtility.FromJson<SaveData>(json);
            return saveData;
        }
        return null;
    }

    void SaveAsJSON(int index = 0)
    {
        SaveData saveData = CreateSaveDataObject(index);
        string json = JsonUtility.ToJson(saveData);
    }

    void LoadJSONData(string json)
    {
        SaveData saveData = JsonUtility.FromJson<SaveData>(json);
    }
}

/// <summary>
/// 需要存储的信息
/// </summary>
[System.Serializable]
public class SaveData
{
    /// <summary>
    /// 存储时间
    /// </summary>
    public string SaveTime;

}
