/*
 * Reads a whitespace-separated level table from a Unity text resource once into a shared static
 * list. Callers then map an experience amount to a list position, or a position to the experience
 * needed for the next level, and either lookup loads the table first if needed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public class PlayerLevelManager
{
    public class Level
    {
        public int totalExp;
        public int expToNextLevel;
        public int level = 1;
    }

    public static List<Level> levelsData = new List<Level>();

    static bool isLoad = false;

    public static void LoadData()
    {
        if (isLoad) return;

        var internalLevelsData = Resources.Load("LevelTable") as TextAsset;
        var reader = new StringReader(internalLevelsData.text);
        var lineLeveName = reader.ReadLine();

        // Parsing stops at the first empty line, and each line must hold three integers (level,
        // total, next) or int.Parse throws.
        while (!string.IsNullOrEmpty(lineLeveName))
        {
            var numbers = lineLeveName.Split(' ').Select(part => int.Parse(part)).ToArray();
            var level = new Level();
            level.level = numbers[0];
            level.totalExp = numbers[1];
            level.expToNextLevel = numbers[2];
            levelsData.Add(level);
            lineLeveName = reader.ReadLine();
        }

        isLoad = true;
    }

    public static int GetLevel(int experience)
    {
        if (!isLoad)
        {
            Debug.LogWarning("Levels not preloaded - loaded");
            LoadData();
        }

        // The result is the index of the first row whose totalExp reaches experience: with totals
        // 0, 100, 250 and experience 150 it returns 2, and past the last row it returns Count.
        int level = 0;

        while (level < levelsData.Count)
        {
            if (levelsData[level].totalExp >= experience) break;
            level++;
        }

        return level;
    }

    public static int GetExperineceNecesaryForNextLevel(int level)
    {
        if (!isLoad)
        {
            Debug.LogWarning("Levels not preloaded - loaded");
            LoadData();
        }

        // level is a list index here, not compared with the rows' level field.
        return levelsData[level].expToNextLevel;
    }
}
