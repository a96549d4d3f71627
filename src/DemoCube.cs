/*
 * Builds the background maze for the menu from the packed grid. Awake allocates 50 by 50 grids and
 * asks the object named "Scripts" to fill TabDef through CopyLevelBufferDemo. Start then fixes the
 * size at 18 by 19, places a cube prefab on every cell whose high byte is one of four codes, and
 * picks a random cell with high byte 77. That cell's world position and facing are published in
 * static fields.
 */
using UnityEngine;

public class DemoCube : MonoBehaviour {

    private Quaternion quatAng;
    private GameObject[,] childCubeObj;
    private GameObject[,] childExpObj;
    /// <summary>
    /// Static so the loader can fill it by class name; indexed [column, row], with the cell kind in
    /// the high byte and a parameter in the low byte.
    /// </summary>
    static public int[,] TabDef;
    static public int[,] childCubeObjStatus;
    static public int[,] childCubeObjActive;
    static public float[,] childCubeObjTime;
    private Vector3[,] childCubeObjOrgPos;
    static public float MasterX;
    static public float MasterZ;
    static public int MasterRot;
    static public int DefMaxX;
    static public int DefMaxY;
    GameObject CubeManager;
    /// <summary>
    /// World units between neighbouring cells; cubes are also lifted to this height.
    /// </summary>
    float MasterStep = 3f;

    void Awake()
    {
        childCubeObj = new GameObject[50, 50];
        childExpObj = new GameObject[50, 50];
        childCubeObjActive = new int[50, 50];
        childCubeObjStatus = new int[50, 50];
        childCubeObjTime = new float[50, 50];
        childCubeObjOrgPos = new Vector3[50, 50];
        TabDef = new int[50, 50];
        CubeManager = GameObject.Find("Scripts");
        // Sent in Awake so the grid is packed before Start reads it; with no receiver the call is
        // ignored and TabDef stays all zeros.
        CubeManager.SendMessage("CopyLevelBufferDemo", 0, SendMessageOptions.DontRequireReceiver);
    }

    // Use this for initialization
    void Start () {
        // These sizes are fixed here, because CopyLevelBufferDemo does not set them.
        DefMaxX =18;
        DefMaxY =19;

        CreateCube(0);
        GetMasterLoc();
    }
	
	// Update is called once per frame
	void Update () {
    }




    void CreateCube(int val)
    {
        int i, j;
        float CubeX;
        float CubeY;

        int tempdef;

        for (j = 0; j < DefMaxY; j++)
        {
            for (i = 0; i < DefMaxX; i++)
            {
                // Cell (2, 5) maps to x = 6 and z = 15, with y = MasterStep.
                CubeX = i * MasterStep;
                CubeY = j * MasterStep;

                tempdef = TabDef[i, j] >> 8;

                //Cube
                {
                    // Cells with any other high byte get no cube, and their status stays 0.
                    if(tempdef == 87 || tempdef == 68 || tempdef == 76 || tempdef == 88)
                    {
                        Vector3 TempPos = new Vector3(CubeX, MasterStep, CubeY);
                        Object CubeClone = Resources.Load("Main0/cube_for0");
                        quatAng.eulerAngles = new Vector3(0, 0, 0);
                        childCubeObj[i, j] = Instantiate(CubeClone, TempPos, quatAng) as GameObject;
                        quatAng.eulerAngles = new Vector3(0, 0, 0);
                        childCubeObjStatus[i, j] = 85;
                    }
                }
            }
        }
    }

    void GetMasterLoc()
    {
        int i, j;
        // These locals hide the static MasterX and MasterZ, so the results are written through
        // DemoCube. below.
        int [] MasterDef = new int [50];
        int [] MasterX = new int[50];
        int [] MasterZ = new int[50];
        int masrot;

        int Pos;

        Pos = 0;
        for (j = 0; j < DefMaxY; j++)
        {
            for (i = 0; i < DefMaxX; i++)
            {
                if (TabDef[i, j] >> 8 == 77)
                {
                    MasterDef[Pos] = TabDef[i, j] & 255;
                    MasterX[Pos] = i;
                    MasterZ[Pos] = j;
                    Pos++;
                }
            }
        }

        // Range with int arguments excludes the upper bound, so sel lies in 0..Pos-1; with no
        // candidate it is 0, giving position (0, 0) and rotation 0.
        int sel = UnityEngine.Random.Range(0, Pos);
        DemoCube.MasterX = MasterX[sel] * MasterStep;
        DemoCube.MasterZ = MasterZ[sel] * MasterStep;
        DemoCube.MasterRot = 0;
        masrot = MasterDef[sel] & 255;
        // The low byte picks the facing: 49 gives 90, 50 gives 180 and 51 gives 270 degrees; any
        // other value leaves 0.
        if (masrot == 49) DemoCube.MasterRot = 90;
        if (masrot == 50) DemoCube.MasterRot = 180;
        if (masrot == 51) DemoCube.MasterRot = 270;
    }

}
