/*
 * Serializable record of a player's integer progress fields plus four integer lists, each created
 * empty so a newly constructed instance never holds null lists.
 */
using System.Collections.Generic;

[System.Serializable]
public class UserData
{
    public int m_CurrentLevel;
    public int m_Star;
    public int m_Diamond;
    public int m_UsingBall;
    public int m_RewardProgress;
    public int m_DailyGiftDay;
    public int m_DailyGiftCount;
    public int m_UserRate;
    public int m_StarterPack;

    public List<int> m_LevelStars = new List<int>();
    public List<int> m_BoostAmount = new List<int>();
    public List<int> m_BallUnlocked = new List<int>();
    public List<int> m_OffersState = new List<int>();
}
