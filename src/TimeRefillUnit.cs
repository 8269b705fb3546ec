using System;
using UnityEngine;

/// <summary>
/// Gains one unit per m_SecondsPerUnit of clock time up to m_MaxVlue. The value and the time the
/// next unit counts from are saved under key + "_value" and key + "_time" (DateTime ticks), so it
/// runs on while the game is closed.
/// </summary>
public class TimeRefillUnit
{
    public int m_CurrentValue;
    public int m_MaxVlue;
    private int m_SecondsPerUnit;
    private int m_StartValue;
    private string m_Key;
    private DateTime m_LastTime;

    public TimeRefillUnit(int secondsPerUnit, int maxValue, int startValue, string key)
    {
        m_SecondsPerUnit = secondsPerUnit;
        m_MaxVlue = maxValue;
        m_StartValue = startValue;
        m_Key = key;
    }

    public void Load()
    {
        m_CurrentValue = PlayerPrefs.GetInt(m_Key + "_value", m_StartValue);
        string time = PlayerPrefs.GetString(m_Key + "_time", "");
        m_LastTime = time == "" ? DateTime.Now : new DateTime(long.Parse(time));
        Update();
    }

    public void Reset()
    {
        m_CurrentValue = m_StartValue;
        m_LastTime = DateTime.Now;
        Save();
    }

    public void Update()
    {
        if (m_CurrentValue >= m_MaxVlue)
        {
            return;
        }
        int units = (int)((DateTime.Now - m_LastTime).TotalSeconds / m_SecondsPerUnit);
        if (units > 0)
        {
            m_CurrentValue = Math.Min(m_CurrentValue + units, m_MaxVlue);
            m_LastTime = m_LastTime.AddSeconds((double)units * m_SecondsPerUnit);
            Save();
        }
    }

    public string GetTimeToNextAdd(int parts, string fullText)
    {
        if (m_CurrentValue >= m_MaxVlue)
        {
            return fullText;
        }
        int left = Math.Max(0, (int)(m_SecondsPerUnit - (DateTime.Now - m_LastTime).TotalSeconds));
        string text = "";
        for (int i = 0; i < parts; i++)
        {
            int field = i == parts - 1 ? left : left % 60;
            text = i == 0 ? field.ToString("00") : field.ToString("00") + ":" + text;
            left /= 60;
        }
        return text;
    }

    void Save()
    {
        PlayerPrefs.SetInt(m_Key + "_value", m_CurrentValue);
        PlayerPrefs.SetString(m_Key + "_time", m_LastTime.Ticks.ToString());
    }
}
