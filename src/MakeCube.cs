using UnityEngine;

/// <summary>
/// Builds the game's maze from TabDef, which CubeInitFile fills from mazedef.txt, and picks the
/// runner's start; DemoCube is its menu twin. Also opens the locked doors and starts the final
/// explosion for PlayScript.
/// </summary>
public class MakeCube : MonoBehaviour {

    private Quaternion quatAng;
    private GameObject[,] childCubeObj;
    static public int[,] TabDef;
    static public int[,] childCubeObjStatus;
    static public int[,] childCubeObjActive;
    static public float MasterX;
    static public float MasterZ;
    static public int MasterRot;
    static public int DefMaxX;
    static public int DefMaxY;
    GameObject CubeManager;
    float MasterStep = 3f;

    void Awake()
    {
        // All grids are 50 by 50, as in DemoCube.
        childCubeObj = new GameObject[50, 50];
        childCubeObjActive = new int[50, 50];
        childCubeObjStatus = new int[50, 50];
        TabDef = new int[50, 50];
        CubeManager = GameObject.Find("Scripts");
        // CubeInitFile fills TabDef and sets DefMaxX and DefMaxY from the file.
        CubeManager.SendMessage("CopyLevelBufferFile0", 0, SendMessageOptions.DontRequireReceiver);
    }

    // Use this for initialization
    void Start () {
        CreateCube(0);
        GetMasterLoc();
    }

    void CreateCube(int val)
    {
        int i, j;
        int tempdef;
        int itemdef;
        float CubeY;
        string AFile;

        for (j = 0; j < DefMaxY; j++)
        {
            for (i = 0; i < DefMaxX; i++)
            {
                // The high byte picks the cell type, the low digit the key or door number.
                tempdef = TabDef[i, j] >> 8;
                itemdef = TabDef[i, j] & 15;
                CubeY = MasterStep;
                switch (tempdef)
                {
                    case 87: case 85: case 86: case 84: case 88:    // W U V T X: wall
                        AFile = "Main0/cube_for0";
                        childCubeObjStatus[i, j] = 85;
                        break;
                    case 68: case 76: case 67: case 74:    // D L C J: locked door, shown on the map while 85
                        AFile = "Main0/cu_lock" + itemdef;
                        childCubeObjStatus[i, j] = 85;
                        break;
                    case 75:    // K: key
                        AFile = "Main0/fx1_key" + itemdef;
                        childCubeObjActive[i, j] = 1;
                        break;
                    case 66:    // B: bridge, low enough for the runner to pass over it
                        AFile = "Main0/cu_bridge";
                        CubeY = 0f;
                        break;
                    case 83:    // S: goal star
                        AFile = "Main0/pass_star";
                        break;
                    default:
                        continue;
                }
                // Grid x maps to world x and grid y to world z, 3 units apart.
                Vector3 TempPos = new Vector3(i * MasterStep, CubeY, j * MasterStep);
                quatAng.eulerAngles = new Vector3(0, 0, 0);
                childCubeObj[i, j] = Instantiate(Resources.Load(AFile), TempPos, quatAng) as GameObject;
                // A key is picked up by running through it.
                if (tempdef == 75) childCubeObj[i, j].collider.isTrigger = true;
            }
        }
    }

    void GetMasterLoc()
    {
        int i, j;
        int[] MasterCell = new int[50];
        int Pos = 0;

        // Every cell with high byte 77 is a start candidate, as in DemoCube.
        for (j = 0; j < DefMaxY; j++)
        {
            for (i = 0; i < DefMaxX; i++)
            {
                if (TabDef[i, j] >> 8 == 77)
                {
                    MasterCell[Pos] = (i << 8) + j;
                    Pos++;
                }
            }
        }

        int sel = MasterCell[Random.Range(0, Pos)];
        MasterX = (sel >> 8) * MasterStep;
        MasterZ = (sel & 255) * MasterStep;
        // '1', '2' and '3' give a quarter, half or three-quarter turn; any other value faces 0.
        int masrot = TabDef[sel >> 8, sel & 255] & 255;
        MasterRot = 0;
        if (masrot >= 49 && masrot <= 51) MasterRot = (masrot - 48) * 90;
    }

    void OpenLockDoor(int val)
    {
        int i, j;
        for (j = 0; j < DefMaxY; j++)
        {
            for (i = 0; i < DefMaxX; i++)
            {
                int tempdef = TabDef[i, j] >> 8;
                if ((tempdef == 68 || tempdef == 76 || tempdef == 67 || tempdef == 74) && (TabDef[i, j] & 15) == val && childCubeObjStatus[i, j] == 85)
                {
                    Destroy(childCubeObj[i, j]);
                    childCubeObjStatus[i, j] = 0;
                    // MapsProc drops the door's map icon.
                    CubeManager.SendMessage("RemoveDoorBox", (i << 8) + j, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    void ShowFinalExp(int val)
    {
        CubeManager.SendMessage("CreateFinalTime", string.Empty, SendMessageOptions.DontRequireReceiver);
    }
}
