/*
 * Loads spawn odds from the NewBlockList data file on first use and picks a new block value by
 * weighted random choice. Each row maps a current maximum value to weights for values 2, 4, 8 and
 * so on; the table is static and built once.
 */
using System;
using System.Collections.Generic;
using SyreVik.Util;
using UnityEngine;

/*
 * Only read the data of the file <NewBlockList> once
 */
public class NewBlockListLoader
{
    private class NewBlockData
    {
        public int Key;
        public int TotalWeight;
        public List<int> Values = new List<int>();
        public List<int> Weights = new List<int>();
    }
        
    private static Dictionary<int, NewBlockData> sNewBlockTable;

    private static void Init()
    {
        if (sNewBlockTable == null) {
            sNewBlockTable = new Dictionary<int,NewBlockData>();
            var rows = FileReader.GetDataFromFile("NewBlockList");
            foreach (List<string> row in rows) {
                NewBlockData newData = new NewBlockData();
                newData.Key = int.Parse(row[1]);
                // Column 1 is the key. Weights start at column 2 and stop at the row's end or the
                // first empty cell; they are stored as running totals, and the n-th weight belongs
                // to value 2^n.
                for (int i = 2; row.Count > i && row[i].Length > 0; i++) {
                    newData.Values.Add(Mathf.RoundToInt(Mathf.Pow(2, newData.Values.Count+1)));
                    int weight = int.Parse(row[i]);
                    newData.TotalWeight += weight;
                    newData.Weights.Add(newData.TotalWeight);
                }
                // A repeated key in the file makes Add throw.
                sNewBlockTable.Add(newData.Key, newData);
            }
        }
    }

    public static int GetNewBlockValue(int currentMaxValue)
    {
        Init();
        // Every max value the board can reach needs a row; a missing key throws.
        var target = sNewBlockTable[currentMaxValue];
        // Range with ints excludes the top, so the seed runs 0 to TotalWeight-1; e.g. weights 9
        // and 1 give totals 9 and 10, and the seed is 0 to 9.
        int randomSeed = UnityEngine.Random.Range(0, target.TotalWeight);
        for (int i = 0; i < target.Weights.Count; i++) {
            if (randomSeed < target.Weights[i]) {
                return target.Values[i];
            }
        }

        // Reached when TotalWeight is zero, for example a row with no weights or only zeros; the
        // method then falls back to 2.
        WelviraLog.LogError("Invalid data");
        return 2;
    }
}
