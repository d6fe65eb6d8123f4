/*
 * Loads the skill table from a tab-separated file under StreamingAssets into a dictionary keyed by
 * ID, and hands out rows through one shared, lazily created instance. LoadData starts an
 * asynchronous read through the app's loader, and the callback fills the dictionary once the file
 * arrives. Lookups go through CheckData, so a query made before the rows arrive returns null and
 * starts the load instead.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class SkillConfigInfo : BaseTabConfigInfo
{
    private static SkillConfigInfo m_instance = null;
    public static SkillConfigInfo Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new SkillConfigInfo();
            }

            return m_instance;
        }
    }

    /// <summary>
    /// Set before the file is requested, so repeated LoadData calls issue only one read until
    /// UnloadData clears it.
    /// </summary>
    private bool m_loaded = false;
    readonly Dictionary<int, SkillConfig> m_datas = new Dictionary<int, SkillConfig>();
    public SkillConfig GetDataByID(int id)
    {
        if (!CheckData())
            return null;

        if (!m_datas.ContainsKey(id))
        {
            // An unknown ID 0 returns null without an error log.
            if (id != 0)
                Debug.LogError(string.Format("Skill表中不存在ID:{0}", id));
            return null;
        }

        return m_datas[id];
    }

    public Dictionary<int, SkillConfig> GetDatas()
    {
        if (!CheckData())
            return null;

        return m_datas;
    }

    bool CheckData()
    {
        // The read is asynchronous, so this call only starts it; the caller gets null now and must
        // ask again later.
        if (m_datas.Count == 0)
        {
            Debug.LogError("Skill表格未加载");
            LoadData();
            return false;
        }

        return true;
    }

    public void UnloadData()
    {
        m_datas.Clear();
        m_loaded = false;
    }

    public void LoadData()
    {
        if (m_loaded) return;

        m_loaded = true;
        if (m_datas.Count > 0) return;
        GameApp.Instance.SteamingAssetsLoader.Load(GamePathTool.GetStreamingAssetsPath("XMLConfig\\Txt\\Skill.txt"), (o) =>
        {
            WWW r = (WWW)o;
            string[] values = r.text.Split('\n');
            for (int i = 3; i < values.Length; i++)
            {
                string strLine = values[i].Replace("\t", string.Empty);
                strLine = strLine.Replace("\r", string.Empty);
                if (string.IsNullOrEmpty(strLine))
                    continue;
                string[] split = values[i].Split('\t');
                SkillConfig temp = new SkillConfig(getint(split[0]), getstring(split[1]), getstring(split[2]));
                if (m_datas.ContainsKey(temp.ID))
                {
                    Debug.LogError("Skill表ID重复,ID: " + temp.ID);
                    continue;
                }
                m_datas.Add(temp.ID, temp);
            }
        });
    }
}
