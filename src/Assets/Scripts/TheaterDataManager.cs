/*
 * Tracks which verse words of the three collection scenes have been collected, stored in
 * CustomPlayerPrefs, and decides which word a finished level hands out. Each word is a flag keyed
 * take_paper_boat_{collection}_{index}, where collections 0 to 2 stand for CollectionTheater1 to 3
 * and each has 14 indexes. A second flag per game mode and level records that the level has
 * already given a new word. Collection progress is always worked out by scanning these flags, so
 * the counts and key formats must match between takePaperBoat and the readers.
 */
using UnityEngine;
using System.Collections.Generic;


public class TheaterDataManager
{
    public const string KEY_TAKE_PAPER_BOAT = "take_paper_boat";
    public const string KEY_LEVEL_GET_NEW_WORD_COUNT = "level_get_new_word_count";
    /// <summary>
    /// Created on first use of the class; its constructor then rewrites the starting flags.
    /// </summary>
    public static TheaterDataManager instance = new TheaterDataManager();
    /// <summary>
    /// Number of word indexes scanned per collection, 0 to 13.
    /// </summary>
    public int theater1WordsCount = 14;
    public int theater2WordsCount = 14;
    public int theater3WordsCount = 14;

    public TheaterDataManager()
    {
        initVerseData();
    }

    /// <summary>
    /// Marks four indexes in each collection as collected on every construction. Each collection's
    /// collected list is therefore not empty, and 14 − 4 = 10 more words finish a collection.
    /// </summary>
    private void initVerseData()
    {
        //first words
        CustomPlayerPrefs.SetInt(KEY_TAKE_PAPER_BOAT + "_" + 0 + "_" + 0, 1);
        CustomPlayerPrefs.SetInt(KEY_TAKE_PAPER_BOAT + "_" + 0 + "_" + 6, 1);
        CustomPlayerPrefs.SetInt(KEY_TAKE_PAPER_BOAT + "_" + 0 + "_" + 9, 1);
        CustomPlayerPrefs.SetInt(KEY_TAKE_PAPER_BOAT + "_" + 0 + "_" + 12, 1);

        CustomPlayerPrefs.SetInt(KEY_TAKE_PAPER_BOAT + "_" + 1 + "_" + 5, 1);
        CustomPlayerPrefs.SetInt(KEY_TAKE_PAPER_BOAT + "_" + 1 + "_" + 1, 1);
        CustomPlayerPrefs.SetInt(KEY_TAKE_PAPER_BOAT + "_" + 1 + "_" + 7, 1);
        CustomPlayerPrefs.SetInt(KEY_TAKE_PAPER_BOAT + "_" + 1 + "_" + 8, 1);

        CustomPlayerPrefs.SetInt(KEY_TAKE_PAPER_BOAT + "_" + 2 + "_" + 9, 1);
        CustomPlayerPrefs.SetInt(KEY_TAKE_PAPER_BOAT + "_" + 2 + "_" + 4, 1);
        CustomPlayerPrefs.SetInt(KEY_TAKE_PAPER_BOAT + "_" + 2 + "_" + 10, 1);
        CustomPlayerPrefs.SetInt(KEY_TAKE_PAPER_BOAT + "_" + 2 + "_" + 2, 1);
    }

    /// <summary>
    /// Counts finished collections; with three of them, this is true until all three are finished.
    /// </summary>
    public bool needShowPaperBoat()
    {
        int finishCount = 0;
        foreach (Theater.TheaterType type in System.Enum.GetValues(typeof(Theater.TheaterType)))
        {
            if (type == Theater.TheaterType.EnterTheater)
                continue;
            if (isCollectionFinish(type))
            {
                finishCount++;
            }
        }
        switch (finishCount)
        {
            case 0:
                return true;
            case 1:
                return true;
            case 2:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Records that this level in this mode has given its word and flags the word's index in its
    /// collection. Any type other than the three collections falls back to collection 0.
    /// </summary>
    public void takePaperBoat(Map.GameMode mode, int level, Theater.TheaterType type, int index)
    {
        switch (mode)
        {
            case Map.GameMode.easy:
                // Mode keys 0, 1 and 2 stand for easy, common and hard, the same as in
                // isThisLevelShouldGetNewWord.
                CustomPlayerPrefs.SetInt(KEY_LEVEL_GET_NEW_WORD_COUNT + "_" + 0 + "_" + level, 1);
                break;
            case Map.GameMode.common:
                CustomPlayerPrefs.SetInt(KEY_LEVEL_GET_NEW_WORD_COUNT + "_" + 1 + "_" + level, 1);
                break;
            case Map.GameMode.hard:
                CustomPlayerPrefs.SetInt(KEY_LEVEL_GET_NEW_WORD_COUNT + "_" + 2 + "_" + level, 1);
                break;
        }

        int typeKey = 0;
        switch (type)
        {
            case Theater.TheaterType.CollectionTheater1:
                typeKey = 0;
                break;
            case Theater.TheaterType.CollectionTheater2:
                typeKey = 1;
                break;
            case Theater.TheaterType.CollectionTheater3:
                typeKey = 2;

                break;
        }
        CustomPlayerPrefs.SetInt(KEY_TAKE_PAPER_BOAT + "_" + typeKey + "_" + index, 1);
    }

    /// <summary>
    /// Returns a word index in the current collection, or -1. While some collection is unfinished
    /// and the word interstitial is ready, a 20% roll returns -1 first. Otherwise, a level that may
    /// still give a new word picks an uncollected index: half the time while levels remain, and
    /// always once all levels are finished. Every other case picks an index already collected.
    /// </summary>
    public int paperBoatIndexInTheater(Map.GameMode mode, int level)
    {
        if(!isAllCollectionFinish() && MoPubAdsManager.instance.isInterstitialValid(AdsHelper.IADForWord))
        {
            float rate = UnityEngine.Random.Range(0f, 1f);
            if(rate<0.2f)
            {
                return -1;
            }
        }
        
        if (isThisLevelShouldGetNewWord(mode, level))
        {
            Log.i("isThisLevelShouldGetNewWord");
            if (GameDataManager.instance.isAllLevelFinish())
            {
                // Once every level is finished, the level flag no longer matters, because
                // isThisLevelShouldGetNewWord already returned true.
                List<int> list = getNonFinishCollectList(getCurrentTheaterType());
                return list[Random.Range(0, list.Count)];
            }
            else
            {
                // The roll lies in [0, 1]; above 0.5 gives an uncollected word, so about half the
                // rolls do.
                float rate = Random.Range(0f, 1f);
                Log.i("chance " + rate);
                if (rate > 0.5f)
                {
                    List<int> list = getNonFinishCollectList(getCurrentTheaterType());
                    return list[Random.Range(0, list.Count)];
                }
                else {
                    List<int> list = getFinishCollectList(getCurrentTheaterType());
                    return list[Random.Range(0, list.Count)];
               }
            }
        }
        else
        {
            Log.i("NotThisLevelShouldGetNewWord");
            List<int> list = getFinishCollectList(getCurrentTheaterType());
            return list[Random.Range(0, list.Count)];
        }
    }

    /// <summary>
    /// True once all levels are finished. Otherwise true until takePaperBoat sets this mode and
    /// level's flag, and false for a mode outside the three cases.
    /// </summary>
    public bool isThisLevelShouldGetNewWord(Map.GameMode mode, int level)
    {
        if (GameDataManager.instance.isAllLevelFinish())
        {
            return true;
        }
        else
        {
            switch (mode)
            {
                case Map.GameMode.easy:
                    return CustomPlayerPrefs.GetInt(KEY_LEVEL_GET_NEW_WORD_COUNT + "_" + 0 + "_" + level, 0) == 0;
                case Map.GameMode.common:
                    return CustomPlayerPrefs.GetInt(KEY_LEVEL_GET_NEW_WORD_COUNT + "_" + 1 + "_" + level, 0) == 0;
                case Map.GameMode.hard:
                    return CustomPlayerPrefs.GetInt(KEY_LEVEL_GET_NEW_WORD_COUNT + "_" + 2 + "_" + level, 0) == 0;
            }
            return false;
        }
    }

    //进入图书馆后，3个合集都有部分完成时，从哪个合集中获取新的诗词（完成时的）
    public Theater.TheaterType getCurrentTheaterType()
    {
        // The number of finished collections, not which ones they are, selects the result: 0 gives
        // collection 1, 1 gives collection 2, 2 gives collection 3, and 3 falls back to collection
        // 1. If only collection 2 is finished, the count is 1, so collection 2 is still returned.
        int finishCount = 0;
        foreach (Theater.TheaterType type in System.Enum.GetValues(typeof(Theater.TheaterType)))
        {
            if (type == Theater.TheaterType.EnterTheater)
                continue;
            if (isCollectionFinish(type))
            {
                finishCount++;
            }
        }
        switch (finishCount)
        {
            case 0:
                return Theater.TheaterType.CollectionTheater1;
            case 1:
                return Theater.TheaterType.CollectionTheater2;
            case 2:
                return Theater.TheaterType.CollectionTheater3;
        }
        return Theater.TheaterType.CollectionTheater1;
    }

    public bool isAllCollectionFinish()
    {
        // Starts true and is ANDed with each collection's state; the intro type is skipped.
        bool isCollection3Finish = true;
        foreach (Theater.TheaterType type in System.Enum.GetValues(typeof(Theater.TheaterType)))
        {
            if (type == Theater.TheaterType.EnterTheater)
                continue;
            isCollection3Finish = isCollection3Finish && isCollectionFinish(type);
        }
        return isCollection3Finish;
    }

    //判断某类型诗词是否已经收集完成
    public bool isCollectionFinish(Theater.TheaterType type)
    {
        // For EnterTheater, size stays 0, so zero collected equals zero and the result is true.
        int size = 0;
        int typeIndex = -1;
        switch (type)
        {
            case Theater.TheaterType.CollectionTheater1:
                size = theater1WordsCount;
                typeIndex = 0;
                break;
            case Theater.TheaterType.CollectionTheater2:
                size = theater2WordsCount;
                typeIndex = 1;
                break;
            case Theater.TheaterType.CollectionTheater3:
                size = theater3WordsCount;
                typeIndex = 2;
                break;
        }
        int collectedWordsCount = 0;
        for (int i = 0; i < size; i++)
        {
            // A word counts only when its flag is exactly 1.
            if (CustomPlayerPrefs.GetInt(KEY_TAKE_PAPER_BOAT + "_" + typeIndex + "_" + i) == 1)
            {
                collectedWordsCount++;
            }
        }

        return collectedWordsCount == size;
    }

    //获取诗词合集（某类型）已收集过的诗词列表
    public List<int> getFinishCollectList(Theater.TheaterType type)
    {
        int size = 0;
        List<int> list = new List<int>();
        int typeIndex = -1;
        switch (type)
        {
            case Theater.TheaterType.CollectionTheater1:
                size = theater1WordsCount;
                typeIndex = 0;
                break;
            case Theater.TheaterType.CollectionTheater2:
                size = theater2WordsCount;
                typeIndex = 1;
                break;
            case Theater.TheaterType.CollectionTheater3:
                size = theater3WordsCount;
                typeIndex = 2;
                break;
        }
        // Indexes come back in ascending order.
        for (int i = 0; i < size; i++)
        {
            if (CustomPlayerPrefs.GetInt(KEY_TAKE_PAPER_BOAT + "_" + typeIndex + "_" + i) == 1)
            {
                list.Add(i);
            }
        }
        return list;
    }

    //获取诗词合集（某类型）还未收集过的诗词列表
    public List<int> getNonFinishCollectList(Theater.TheaterType type)
    {
        int size = 0;
        List<int> list = new List<int>();
        int typeIndex = -1;
        switch (type)
        {
            case Theater.TheaterType.CollectionTheater1:
                size = theater1WordsCount;
                typeIndex = 0;
                break;
            case Theater.TheaterType.CollectionTheater2:
                size = theater2WordsCount;
                typeIndex = 1;
                break;
            case Theater.TheaterType.CollectionTheater3:
                size = theater3WordsCount;
                typeIndex = 2;
                break;
        }
        for (int i = 0; i < size; i++)
        {
            // Only flags that read 0 count as uncollected.
            if (CustomPlayerPrefs.GetInt(KEY_TAKE_PAPER_BOAT + "_" + typeIndex + "_" + i) == 0)
            {
                list.Add(i);
            }
        }
        return list;
    }
}
