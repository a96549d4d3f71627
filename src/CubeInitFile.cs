/*
 * Reads the maze text file "mazedef.txt" into a row buffer and packs it into integer grids.
 * LoadData keeps each line longer than ten characters, trims quotes, spaces, commas and plus signs
 * from its ends, and stops at a line starting with 'z'. PackLevel then turns each pair of
 * characters into one cell, with the first character in the high byte and the second in the low
 * byte. CopyLevelBufferFile0 fills MakeCube.TabDef and publishes its size, while
 * CopyLevelBufferDemo fills DemoCube.TabDef and MenuAniProc.TabDef.
 */
using UnityEngine;
using System.IO;

public class CubeInitFile : MonoBehaviour {

    int TabMaxY;
    int TabMaxX;

    /// <summary>
    /// LoadData fills this with cleaned rows in file order, and PackLevel reads it back.
    /// </summary>
    string[] TabDef0 = new string[80];

    void Awake()
    {
    }

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	}


    void CopyLevelBufferFile0()
    {
        Debug.Log("Start load file");

        LoadData();
        // With fewer than three rows, the target grids and sizes keep whatever they held before.
        if (TabMaxY < 3)
        {
            return;
        }
        // This turns the row count into the index of the last row, which PackLevel counts down
        // from, so DefMaxY adds the one back.
        TabMaxY--;

        // Each cell takes two characters, so a 36-character row gives 18 columns; the width comes
        // from the first row only.
        TabMaxX = TabDef0[0].Length / 2;
        MakeCube.DefMaxY = TabMaxY + 1;
        MakeCube.DefMaxX = TabMaxX;
        Debug.Log("Lavel Max =" + MakeCube.DefMaxX + " " + MakeCube.DefMaxY);
        PackLevel(MakeCube.TabDef);
        return;
    }

    /// <summary>
    /// The menu's background maze: the same file, packed the same way, into DemoCube.TabDef and
    /// MenuAniProc.TabDef where each is allocated.
    /// </summary>
    void CopyLevelBufferDemo(int val)
    {
        LoadData();
        if (TabMaxY < 3)
        {
            return;
        }
        TabMaxY--;
        TabMaxX = TabDef0[0].Length / 2;
        if (DemoCube.TabDef != null) PackLevel(DemoCube.TabDef);
        if (MenuAniProc.TabDef != null) PackLevel(MenuAniProc.TabDef);
    }

    void PackLevel(int[,] TabDef)
    {
        int i, j;
        string TempStr = null;
        int bPos;
        // Rows are stored bottom-up: the last kept line of the file becomes row 0 (bPos), and the
        // first line gets the highest row.
        for (j = TabMaxY, bPos = 0; j >= 0; j--, bPos++)
        {
            TempStr = TabDef0[j];
            Debug.Log("Lavel str =" + TempStr);
            for (i = 0; i < TabMaxX; i++)
            {
                // For example, characters with codes 65 and 66 pack to 65 * 256 + 66 = 16706.
                TabDef[i, bPos] = (TempStr[i * 2] << 8) + TempStr[i * 2 + 1];
            }
        }
    }

    void SaveData()
    {
        using (BinaryWriter writer = new BinaryWriter(File.OpenWrite("mazedef.txt")))
        {
            writer.Write("test");
            writer.Close();
        }
    }

    void LoadData()
    {
        int i = 0;
        FileInfo TheFile = new FileInfo("mazedef.txt");
        using StreamReader TheReader = TheFile.OpenText();

        // Trim removes these characters only at the ends of a line, never in the middle.
        char[] delete0 = { '"', ' ', ',', '+' };

        i = 0;
        string TheLine;
        do
        {
            TheLine = TheReader.ReadLine();
            if (TheLine == null)
                break;
            // Lines of ten characters or fewer are dropped without being stored.
            if (TheLine.Length > 10)
            {
                string TheLine2 = TheLine.Trim(delete0);
                // A line of stripped characters alone is skipped as well.
                if (TheLine2.Length == 0)
                    continue;
                if (TheLine2[0] == 'z')
                    break;
                TabDef0[i] = TheLine2;
                Debug.Log(i + " " + TabDef0[i]);
                i++;
            }
        }
        while (TheLine != null);
        // This is a count here; the callers turn it into a last index.
        TabMaxY = i;
    }
}
