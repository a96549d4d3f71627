/*
 * Draws a top-down map overlay in front of the camera named "MapsCamera". ShowMaps clears the old
 * markers and places a wall, special or door marker for each matching cell of MakeCube.TabDef,
 * plus a player marker for the "Master" object's cell. Update then moves that player marker to the
 * Master's current cell every 0.3 seconds. RemoveDoorBox destroys a single cell's marker. The
 * methods share the childObj grid and the CamPos captured by ShowMaps, so the player marker only
 * moves after ShowMaps has run.
 */
using UnityEngine;

public class MapsProc : MonoBehaviour
{
    Vector3 CamPos;
    float FrameWidth, FrameHeight;
    private Quaternion quatAng = new Quaternion(); 
    /// <summary>
    /// Marker objects indexed [x, y] by grid cell; the 50 by 50 size means DefMaxX and DefMaxY must
    /// not exceed 50.
    /// </summary>
    private GameObject[,] childObj;
	private GameObject PlayerObj;
	private GameObject MasterManager;
	/// <summary>
	/// World units per maze cell; a Master position divided by this gives its cell index.
	/// </summary>
	private float MasterStep = 3;
	/// <summary>
	/// Seconds left until the player marker is next snapped to the Master's cell.
	/// </summary>
	private float PlayerFixedTime;
	private float FrameScale=3;
	
	// Use this for initialization
	void Start ()
	{
		//Need to scale size when map size was small
		MasterManager=GameObject.Find("Master");
		if(MakeCube.DefMaxY<=18) 
		{	FrameWidth=8;FrameHeight=8;FrameScale=2.35f+1;}
		else if(MakeCube.DefMaxY<=20) 
		{	FrameWidth=5.5f;FrameHeight=5.5f;FrameScale=1.35f+1;}
		else					   
		{	FrameWidth=4.5f;FrameHeight=4.5f;FrameScale=1.2f+1;}
		
		
        childObj = new GameObject[50, 50]; // define image , it can create because max cube is 50	
		PlayerFixedTime=0.3f;

		FrameWidth = 4.5f;
		FrameHeight = 4.5f;
		FrameScale = 2.2f;
		
	}
    void Update()
    {
        // When the countdown crosses zero the marker jumps to the Master's current cell and the
        // countdown restarts, so the marker moves in 0.3-second steps rather than smoothly.
        if (PlayerFixedTime > 0)
        {
            PlayerFixedTime -= Time.deltaTime;
            if (PlayerFixedTime <= 0)
            {   
                if (PlayerObj != null)
                {
                    float PosX, PosZ;
                    Vector3 MasterPos;
                    int intPos1, intPos2;

                    MasterPos = MasterManager.transform.position;

                    PosX = MasterPos.x;
                    PosZ = MasterPos.z;

                    // Adding half a cell before the truncating divide rounds to the nearest cell:
                    // Master x = 7.0 gives 8.5 / 3 = 2.83, so cell 2, while x = 8.0 gives 9.5 / 3
                    // = 3.17, so cell 3.
                    PosX += MasterStep/2;
                    PosZ += MasterStep/2;

                    intPos1 = (int)(PosX / MasterStep);
                    intPos2 = (int)(PosZ / MasterStep);
                    PosX = CalcPosX(intPos1);
                    PosZ = CalcPosZ(intPos1, intPos2);
                    // Height 11 keeps the moving marker one unit above the cell markers, which are
                    // placed at 10.
                    Vector3 pos = new Vector3(CamPos.x + PosX, 11, CamPos.z + PosZ);
                    PlayerObj.transform.position = pos;
                }

                PlayerFixedTime = 0.3f;
            }
        }

    }
    /// <summary>
    /// Centres the grid on the map camera: (x - DefMaxX / 2 + 0.5) * FrameWidth. With DefMaxX 18
    /// and FrameWidth 4.5, cell 0 gives -38.25 and cell 17 gives 38.25.
    /// </summary>
    private float CalcPosX(int x)
    { float val;

        val = x;
        val -= MakeCube.DefMaxX / 2f;
        val = val * FrameWidth;
        val += FrameWidth * 0.5f;
        return val;
    }
    /// <summary>
    /// Same centring along the other map axis, using y, DefMaxY and FrameHeight.
    /// </summary>
    private float CalcPosZ(int x,int y)
    {	float val;
    	
    	val=y;
    	val -= MakeCube.DefMaxY / 2f;
    	val=val*FrameHeight;
    	val+=FrameHeight*0.5f;
    	return val;
    }
    /// <summary>
    /// val packs the x index above the low byte and y in the low byte, so 0x0305 removes the marker
    /// of cell (3, 5).
    /// </summary>
    void RemoveDoorBox(int val)
    {	int val1,val2;

    val1 = val >> 8;val2=val & 0xff;
        Debug.Log(" remove "+val1+" "+val2);
        if (childObj[val1, val2] != null)	
        Destroy(childObj[val1, val2]);
    }
	void ShowMaps(int val)
    {   int	x;
        int y,MapVal;
        float PosX, PosZ;
        Vector3 posTmp;
        Object Prefab1 = null;
        // Everything is cleared first so repeated calls do not stack markers; a val of 0 stops
        // after clearing, which leaves the map empty.
        for (y = 0; y < MakeCube.DefMaxY; y++)
        {
            for (x = 0; x < MakeCube.DefMaxX; x++)
            {
                if (childObj[x, y] != null)
                    Destroy(childObj[x, y]);
            }
        }
        if (PlayerObj != null)
            Destroy(PlayerObj);
        if (val == 0) return;

        // get camera position
        CamPos = GameObject.Find("MapsCamera").camera.transform.position;

        for (y = 0; y < MakeCube.DefMaxY; y++)
        {
            for (x = 0; x < MakeCube.DefMaxX; x++)
            {   bool bShowFlag;
                // The tile kind is the high byte of each TabDef entry; bShowFlag keeps a cell that
                // matches no code from reusing the Prefab1 chosen for an earlier cell.
                MapVal = MakeCube.TabDef[x, y]>>8;
                bShowFlag=false;
                if(MapVal==87||MapVal==85||MapVal==86||MapVal==84)
                {
                    Prefab1 = Resources.Load("MapsHint/pm_hmaps_wall");bShowFlag=true;
                }
                //red specical
                if(MapVal==66)
                {
                    Prefab1 = Resources.Load("MapsHint/pm_hmaps_spec");bShowFlag=true;
                }
                if (MapVal == 68||MapVal==76||MapVal==67||MapVal==74)
                {
					// Door-type cells get a marker only when their entry in
					// MakeCube.childCubeObjStatus is 85.
					if(MakeCube.childCubeObjStatus[x,y]==85)
					{	
						Prefab1 = Resources.Load("MapsHint/pm_hmaps_door");bShowFlag=true;
					}
                }
                if(bShowFlag)
                {
                    PosX = CalcPosX(x);
                    PosZ = CalcPosZ(x,y);
                    posTmp = new Vector3(CamPos.x + PosX, 10, CamPos.z + PosZ);
                    // Markers are created with a 270-degree rotation about X, and the shared
                    // quaternion is set back to identity afterwards.
                    quatAng.eulerAngles = new Vector3(270, 0, 0);
                    childObj[x, y] = Instantiate(Prefab1, posTmp, quatAng) as GameObject;
                    quatAng.eulerAngles = new Vector3(0, 0, 0);
                    childObj[x, y].transform.localScale = new Vector3(FrameScale, FrameScale, FrameScale);
                }
            }
        }
        //Player Image

        Vector3 MasterPos;
        int intPos1, intPos2;

        MasterPos = GameObject.Find("Master").transform.position;

        PosX = MasterPos.x;
        PosZ = MasterPos.z;

        PosX += MasterStep/2;
        PosZ += MasterStep/2;

        intPos1 = (int)(PosX / MasterStep);
        intPos2 = (int)(PosZ / MasterStep);
        PosX = CalcPosX(intPos1);
        PosZ = CalcPosZ(intPos1, intPos2);
        posTmp = new Vector3(CamPos.x + PosX, 10, CamPos.z + PosZ);
        Prefab1 = Resources.Load("MapsHint/pm_hmaps_mast");

        quatAng.eulerAngles = new Vector3(270, 0, 0);
        PlayerObj= Instantiate(Prefab1, posTmp, quatAng) as GameObject;
        quatAng.eulerAngles = new Vector3(0, 0, 0);
        PlayerObj.transform.localScale = new Vector3(FrameScale, FrameScale, FrameScale);


    }
}
