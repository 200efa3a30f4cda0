/*
 * Serializable progress record of one level: unlock and completion flags plus enter and finish
 * counts. Its LevelContent is looked up by LevelId on each access. InitData copies the default
 * unlock from content and zeroes progress. The nested comparer sorts records by ascending level
 * number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LevelData
{
    public int LevelId;
    public bool Unlock;
    public bool Finished;

    public int EnterTimes;
    public int FinishTimes;

    public LevelContent LevelContent
    {
        get
        {
           return UtilsTools.FindLevelContent(LevelId);
        }
    }

    public LevelData()
    {
    }

    public void InitData(LevelContent content)
    {
        this.LevelId = content.Id;
        this.Unlock = content.DefualtUnlock;
        this.Finished = false;

        this.EnterTimes = 0;
        this.FinishTimes = 0;
    }


    public class ComparerByLevelNum : IComparer<LevelData>
    {
        public ComparerByLevelNum()
        { }

        public int Compare(LevelData a, LevelData b)
        {
            // Each comparison performs two content lookups.
            return a.LevelContent.LevelNum.CompareTo(b.LevelContent.LevelNum);

        }
    }
}
