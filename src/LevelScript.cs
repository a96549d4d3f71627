using UnityEngine;

/// <summary>
/// The level choice (scene Level): one button a level, from the first to the next one to play,
/// each with its record time; a click starts that level in MainGame.
/// </summary>
public class LevelScript : MonoBehaviour {

    static public int SelLevel;
    static public int SelThemes;
    // The number of levels of each theme; there is one theme.
    static public int[] MaxLevel = { 100 };
    static public int[] RunMaxLevel = new int[1];
    static public float[] RecordTime = new float[100];

    private GUIStyle gsLevel = new GUIStyle();
    int SelFunction;

    void Start () {
        // What PlayScript.WriteRecord saves: the next level to play and each level's best time.
        RunMaxLevel[0] = PlayerPrefs.GetInt("RunMaxLevel0");
        for (int i = 0; i < MaxLevel[SelThemes]; i++)
        {
            RecordTime[i] = PlayerPrefs.GetFloat("RecordTime_" + i);
        }
    }

    // The scene is loaded here, never in a GUI pass.
    void Update () {
        if (SelFunction == 1)
        {
            SelFunction = 0;
            Application.LoadLevel("MainGame");
        }
    }

    void OnGUI () {
        for (int i = 0; i <= RunMaxLevel[0] && i < MaxLevel[SelThemes]; i++)
        {
            string Record = string.Empty;
            if (RecordTime[i] > 0) Record = "  " + RecordTime[i].ToString("0.00") + " s";
            if (GUI.Button(new Rect(Screen.width * 0.25f, 100 + i * 80, Screen.width * 0.5f, 70), "Level " + (i + 1) + Record, gsLevel))
            {
                SelLevel = i;
                SelFunction = 1;
            }
        }
    }
}
