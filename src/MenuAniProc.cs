/*
 * Builds a decorative maze for the menu scene and keeps it turning. Start asks the "Scripts"
 * object to fill the static TabDef for an 18 by 18 grid, turns its wall cells into cubes, and
 * places this object at a fixed pose. Update then orbits it around target.
 */
using UnityEngine;

public class MenuAniProc : MonoBehaviour
{

    public static int[,] TabDef;
    public Transform target;
    private Quaternion quatAng = new Quaternion();
    private GameObject[,] childCubeObj;
    private float MasterStep = 3;
    public static float MasterX, MasterZ;
    public static int MasterRot;
    public static int DefMaxX;
    public static int DefMaxY;
    private GameObject CubeManager;
    private int SelThemes, SelLevel;
    // Use this for initialization
    void Awake()
    {
	 childCubeObj = new GameObject[50, 50];
        TabDef = new int[50,50];
 }
    void Start()
    {
       CubeManager = GameObject.Find("Scripts");

		DefMaxX=18;
		DefMaxY=18;
	    // SendMessage runs the receiver at once, so TabDef is filled before CreateCube reads it; a
	    // missing receiver raises no error.
	    CubeManager.SendMessage("CopyLevelBufferDemo", 0, SendMessageOptions.DontRequireReceiver);
		
		CreateCube(0);
        transform.LookAt(target.transform);	// the target was seen

		Vector3 pos = new Vector3(30,2, 30);
        transform.position = pos;
        Vector3 Ang = new Vector3(10, 330, 0);
        transform.eulerAngles = Ang;

    }
    // Update is called once per frame
    void Update()
    {
        	// Orbits at 15 degrees per second whatever the frame rate.
        	transform.RotateAround(target.transform.position, Vector3.up, Time.deltaTime * 15);
    }

    void CreateCube(int val)
    {	Object Prefab1 =null;
	float PosX, PosZ;
       Vector3 pos;
	int Map1, ii, jj;
			
		for(jj=0;jj<DefMaxY;jj++)
		for(ii=0;ii<DefMaxX;ii++)
		{
			PosX=ii*MasterStep;
			PosZ=jj*MasterStep;

             // Only high-byte code 87 makes a cube, at (ii * 3, 1.5, jj * 3): cell (2, 4) lands at
             // (6, 1.5, 12).
             Map1 = TabDef[ii, jj] >> 8;
			switch(Map1)
			{
			default:
			continue;
			case 87:	// wall
				Prefab1 = Resources.Load("menu/cube_demo");

				pos = new Vector3(PosX, MasterStep-1.5f, PosZ);
                quatAng.eulerAngles = new Vector3(0, 0, 0);
                childCubeObj[ii, jj] = Instantiate(Prefab1, pos, quatAng) as GameObject;
                quatAng.eulerAngles = new Vector3(0, 0, 0);

			continue;
			}
		}
	}
}
