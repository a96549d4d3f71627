/*
 * Runs a grid-based maze runner. Each frame the object moves forward, it turns in 90-degree steps
 * on arrow keys or horizontal swipes, it picks up keys and opens matching locked doors through
 * collisions, and it draws the heads-up display with immediate-mode GUI. Start places the object
 * at the MakeCube spawn, scales the layout to the screen and reads saved values. Update counts
 * down many timers, runs a start-up sequence in RunStep and carries out the menu choice that OnGUI
 * stores in SelMenuFunction, so scene loads happen one Update after the click. Collisions set
 * CollisionOcc or PauseMoveMasterTime, and MoveHuman checks both before it translates. Touching
 * the goal saves records and sets GameOverType to 2, which switches the GUI to the end buttons.
 */
using UnityEngine;
using System;
using System.Collections;

public class PlayScript : MonoBehaviour {
	
	/// <summary>
	/// Forward speed in units per second. The GUI buttons change it by speedForwardStep and clamp
	/// it to [speedForwardMin, speedForwardMax]. Example: from 6.0, three presses of increase give
	/// 6.875, 7.75 and 8.625.
	/// </summary>
	private float speedForward = 6.0f;
	private int speedSide = 3;
	private int jumpPower = 250;
	
	
	/// <summary>
	/// The range 4 to 11 is 7 units, which is exactly 8 steps of 0.875, so eight presses take the
	/// speed from the minimum to the maximum.
	/// </summary>
	private float speedForwardStep   = 0.875f ;
	private float speedForwardMax    = 11.0f ;
	private float speedForwardMin    = 4.0f ;
	
	public GUISkin skin;
	public Texture2D myGUI_Home;
	public Texture2D myGUI_Maps;
	public Texture2D myGUI_Play;
	public Texture2D myGUI_Inc;
	public Texture2D myGUI_Dec;
	public Texture2D myGUI_Speed;
	public Texture2D myGUI_SoundOn;
	public Texture2D myGUI_SoundOff;
	public Texture2D myGUI_ArrowUp;
	public Texture2D myGUI_ArrowRight;
	public Texture2D myGUI_ArrowDown;
	public Texture2D myGUI_ArrowLeft;
	public Texture2D myGUI_GameOver;
	
	public Texture2D myGUI_PB_Start;
	public Texture2D myGUI_PB_Again;
	public Texture2D myGUI_PB_Home;
	public Texture2D myGUI_Help;
	public Texture2D myGUI_HelpZH;
	
	public Texture2D myGUI_SpeedBar0;
	public Texture2D myGUI_SpeedBar1;
	public Texture2D myGUI_SpeedBar2;
	public Texture2D myGUI_SpeedBar3;
	public Texture2D myGUI_SpeedBar4;
	public Texture2D myGUI_SpeedBar5;
	public Texture2D myGUI_SpeedBar6;
	public Texture2D myGUI_SpeedBar7;
	
	public Texture[] PlaneBitmap;
	public Material otherSkybox2;
	/// <summary>
	/// Found by the name "Scripts" in Start and used only as a SendMessage target.
	/// DontRequireReceiver keeps a missing handler from raising an error.
	/// </summary>
	private GameObject CubeManager;
	private GameObject MapsCamManager;
	private GameObject MasterManager;
	
	private GUIStyle  gsHome = new GUIStyle();
	private GUIStyle  gsMaps = new GUIStyle();
	private GUIStyle  gsPlay = new GUIStyle();
	private GUIStyle  gsInc = new GUIStyle();
	private GUIStyle  gsDec = new GUIStyle();
	private GUIStyle  gsSpeed = new GUIStyle();
	private GUIStyle  gsSoundOn = new GUIStyle();
	private GUIStyle  gsSoundOff = new GUIStyle();
	
	private GUIStyle  gsSpeedBar0 = new GUIStyle();
	private GUIStyle  gsSpeedBar1 = new GUIStyle();
	private GUIStyle  gsSpeedBar2 = new GUIStyle();
	private GUIStyle  gsSpeedBar3 = new GUIStyle();
	private GUIStyle  gsSpeedBar4 = new GUIStyle();
	private GUIStyle  gsSpeedBar5 = new GUIStyle();
	private GUIStyle  gsSpeedBar6 = new GUIStyle();
	private GUIStyle  gsSpeedBar7 = new GUIStyle();
	
	
	private GUIStyle  gsArrowUp = new GUIStyle();
	private GUIStyle  gsArrowRight = new GUIStyle();
	private GUIStyle  gsArrowDown = new GUIStyle();
	private GUIStyle  gsArrowLeft = new GUIStyle();
	
	/// <summary>
	/// Ratios of the screen to a 720 x 1280 reference layout. Example: a 1080 x 1920 screen gives
	/// 1.5 for both.
	/// </summary>
	private float DevScale = 1.0f;
	private float DevVScale = 1.0f;
	
	private GUIStyle  gsGameOver = new GUIStyle();
	
	
	private bool canJump;
	private bool isDead = false;
	private float dirX   ;
	private float score ;
	/// <summary>
	/// Set by the goal and by any collision that is not a lock or the ground plane, and cleared
	/// only in RotateHuman. While it is set MoveHuman returns early, so the runner stands at a wall
	/// until the player turns.
	/// </summary>
	private bool CollisionOcc;
	private bool BeganPressFlag;
	/// <summary>
	/// Countdown. When it reaches zero, Update puts both height values back to HumanOffsetYOrg.
	/// </summary>
	private float  OnBridgeTime;
	private Vector3 touchStart;
	/// <summary>
	/// MasterStep is the grid cell size in world units and MasterStep2 is half of it; adding the
	/// half before dividing rounds a position to the nearest cell. Example: x = 4.6 gives (4.6 +
	/// 1.5) / 3 = 2.03, which is cell 2.
	/// </summary>
	private float MasterStep   = 3.0f ;
	private float MasterStep2  = 1.5f ;
	
	/// <summary>
	/// HumanOffsetY is the target height and HumanOffsetYi the current height. MoveHuman moves the
	/// current height toward the target by 0.05 per call and never lets it drop below
	/// HumanOffsetYOrg.
	/// </summary>
	float HumanOffsetYOrg = 2.01f;
	float HumanOffsetY = 2.01f;
	float HumanOffsetYi = 2.01f ;
	float KeyBusyTime   = 0.5f ;
	string CollStrOld =  string.Empty;
	string PreEnterString = string.Empty;
	private float GuiHomeStartX;
	private float GuiHomeStartY;
	private float GuiHomeWidth;
	private float GuiHomeHeight;
	private float GuiHomeStepX;
	private float GuiHomeStepY;
	private float CollBusyTime;
	/// <summary>
	/// Menu request from OnGUI, carried out and reset to 0 in Update: 3 returns to the level menu,
	/// 70 goes to the next level, 71 replays and 8 shows the map.
	/// </summary>
	private int SelMenuFunction;
	private bool QuitMode;
	private bool canTurn = true;
	private bool canLeft = true;
	private bool canRight = true;
	private bool isGround = true;
	public static Vector3 PlayerPos;
	
	/// <summary>
	/// 0 while running and 2 after the goal is reached. At 2, OnCollisionEnter ignores every hit
	/// and OnGUI shows the end-screen buttons.
	/// </summary>
	private int GameOverType;
	
	private bool InternetExistFlag;
	private float ShowGameOverTime;
	private float StartRunTime;
	private bool StartRunFlag;
	private float CurrentRunTime;
	private string FinalTimeFormatted;
	
	private GUIStyle  smallFont;
	private GUIStyle  Mess1Font;
	private GUIStyle  MessA1Font;
	
	private float GuiKeyStartX;
	private float GuiKeyStartY;
	private float GuiKeyWidth;
	private float GuiKeyHeight;
	private float GuiKeyStepX;
	private float GuiKeyStepY ;
	private float GuiKeyScale ;
	private float GuiKeyStartX1;
	private float GuiKeyStartX2;
	private float GuiKeyStartX3;
	private float GuiKeyStartX4;
	
	public	Texture2D GetOpenKey0Obj ;
	public	Texture2D GetOpenKey1Obj ;
	public	Texture2D GetOpenKey2Obj ;
	public	Texture2D GetOpenKey3Obj ;
	public	Texture2D GetOpenKey4Obj ;
	
	private GUIStyle  gsGetOpenKey0Obj = new GUIStyle();
	private GUIStyle  gsGetOpenKey1Obj = new GUIStyle();
	private GUIStyle  gsGetOpenKey2Obj = new GUIStyle();
	private GUIStyle  gsGetOpenKey3Obj = new GUIStyle();
	private GUIStyle  gsGetOpenKey4Obj = new GUIStyle();
	
	private GUIStyle  gs_PB_Start = new GUIStyle();
	private GUIStyle  gs_PB_Again = new GUIStyle();
	private GUIStyle  gs_PB_Home = new GUIStyle();
	
	/// <summary>
	/// Key N is held. A trigger pickup sets the flag and opening lock N uses it up.
	/// </summary>
	private bool  GetOpenKey0Flag;
	private bool  GetOpenKey1Flag;
	private bool  GetOpenKey2Flag;
	private bool  GetOpenKey3Flag;
	private bool  GetOpenKey4Flag;
	
	/// <summary>
	/// Door N has been opened. Later bumps against the same lock then pause for the short time
	/// only, not the 99999 hold.
	/// </summary>
	private bool  OpenedDoor0Flag;
	private bool  OpenedDoor1Flag;
	private bool  OpenedDoor2Flag;
	private bool  OpenedDoor3Flag;
	private bool  OpenedDoor4Flag;
	
	private float GuiRunHintMess1StartX;
	private float GuiRunHintMess1StartY;
	private float GuiRunHintMess2StartX;
	private float GuiRunHintMess2StartY;
	
	private float GuiArrowStepX;
	private float GuiArrowScale;
	
	/// <summary>
	/// Index of the last hint drawn, where -1 means none. While it is 10, lock collisions do not
	/// restart the door hint; it is reset 10 seconds after the last draw through
	/// ShowMessA1CheckTime.
	/// </summary>
	private int ShowMess1IdxOld = -1;
	
	private GUIStyle  gsSpeedBar;
	
	private float ShowSpeedBarTime;
	private float GuiMapsStartX;
	private float GuiIncStartX;
	private float GuiDecStartX;
	private float GuiSpeedStartX;
	private float GuiSpeedBarStartX;
	
	private float GuiHelpStartX;
	private float GuiHelpStartY;
	private float GuiHelpWidth;
	private float GuiHelpHeight;
	
	private  GUIStyle  gsHelp  = new GUIStyle();
	private  GameObject TextSlides0;
	private  Quaternion quatAng;
	private float MaxScore;
	private int 	FinalMessCount;
	/// <summary>
	/// Heading quadrant 0 to 3 from CheckArrow. It selects the compass arrow image.
	/// </summary>
	private int NowArrowIdx;
	/// <summary>
	/// While this is &gt;= 0, MoveHuman skips movement and counts it down. Because the test
	/// includes 0, a value of 0 still costs one paused call. Lock bumps set 3 or 3.5 seconds, or
	/// 99999 when the key is missing, which holds the runner until a turn resets it to 0.
	/// </summary>
	private  float PauseMoveMasterTime;
	private  float PressRepeatTime;
	private  bool ShowMaps;
	/// <summary>
	/// Delay after load before Update starts calling MoveHuman. When it runs out, BeganPressFlag is
	/// cleared so a touch made during the delay cannot turn.
	/// </summary>
	private float MoveDisableTime;
	private int  SelThemes0;
	private int  SelThemes1;
	private int  SelLevel0;
	private int  SelLevel1;
	private  bool  SelSound;
	/// <summary>
	/// Countdown that the RunStep states use to wait between steps.
	/// </summary>
	private float StepCount;
	/// <summary>
	/// State of the start-up sequence. It begins at 1000; see the switch in Update.
	/// </summary>
	private int RunStep;
	private GUIStyle  gs98;
	private bool ExistCheck;
	private bool LangChineseFlag;
	private bool ShowMess1Flag;
	private float ShowMess1Time;
	private int ShowMess1Idx;
	private float ShowMessA1Time;
	private float ShowMessA2Time;
	private float ShowMessA1CheckTime;
	private float ShowHelpTime;
	/// <summary>
	/// On levels 75 and above the map is shown for 30 seconds and then blinks. The count starts at
	/// 18 and drops by one on each 0.4-second tick: odd counts enable the map camera and even
	/// counts disable it. It ends disabled after about 7.2 seconds.
	/// </summary>
	private float WillHideMapsTime;
	private int WillHideMapsCount;
	
	public static string TestString;
	/// <summary>
	/// When true, OnGUI draws nothing after setting the skin.
	/// </summary>
	private bool  HideMessageMode;
	void Awake () {
	}
	void Start () {
		LangChineseFlag = false;
		// The flag picks the Chinese help image and the Chinese hint strings.
		if (StartScript.Language == "Chinese")  LangChineseFlag = true;
		
		CubeManager = GameObject.Find("Scripts");
		MasterManager = GameObject.Find("Master");
		MapsCamManager = GameObject.Find("MapsCamera");
		
		// Only x and z come from the MakeCube spawn; y keeps its scene value until MoveHuman sets
		// the height.
		Vector3 temp3 = transform.position;
		temp3.x = MakeCube.MasterX;
		temp3.z = MakeCube.MasterZ;
		transform.position = temp3; 
		
		Vector3 tempe = transform.eulerAngles;
		tempe.y = MakeCube.MasterRot;
		transform.eulerAngles = tempe;  
		
		// Sets the compass arrow from the spawn rotation before the first turn.
		NowArrowIdx = CheckArrow(tempe.y );
		
		DevScale = Screen.width / 720.0f ;
		DevVScale = Screen.height / 1280.0f ;
		
		// The Home button is a square of width/13 at the bottom right, and the other buttons are
		// placed leftward by negative multiples of GuiHomeStepX. Example at 720 wide: width 55.4,
		// step -66.5, Home x 636.9, Inc x 504.0, Dec x 420.9 and speed bar x 407.6.
		GuiHomeWidth = Screen.width / 13.0f ;
		GuiHomeHeight = Screen.width / 13.0f ;
		GuiHomeStepX = -GuiHomeWidth * 1.20f ;
		GuiHomeStartX = Screen.width - GuiHomeWidth * 1.5f ;
		GuiHomeStartY = Screen.height - 80 * DevVScale ;
		// GuiHomeStepY is negative like the X step, so adding multiples of it moves text and bars
		// upward from the button row.
		GuiHomeStepY = GuiHomeStepX;
		GuiMapsStartX = GuiHomeStartX + GuiHomeStepX * 1.5f ;
		
		GuiIncStartX  = GuiHomeStartX + GuiHomeStepX * 2.0f ;
		GuiDecStartX = GuiHomeStartX + GuiHomeStepX * 3.25f ;
		GuiSpeedStartX  = GuiHomeStartX + GuiHomeStepX * 2.65f ;
		GuiSpeedBarStartX = GuiDecStartX +  GuiHomeStepX * 0.2f ;
		
		gsHome.normal.background = myGUI_Home;
		gsMaps.normal.background = myGUI_Maps;
		gsPlay.normal.background = myGUI_Play;
		gsInc.normal.background = myGUI_Inc;
		gsDec.normal.background = myGUI_Dec;
		gsSpeed.normal.background = myGUI_Speed;
		gsSoundOn.normal.background = myGUI_SoundOn;
		gsSoundOff.normal.background = myGUI_SoundOff;
		
		gsArrowUp.normal.background = myGUI_ArrowUp;
		gsArrowRight.normal.background = myGUI_ArrowRight;
		gsArrowDown.normal.background = myGUI_ArrowDown;
		gsArrowLeft.normal.background = myGUI_ArrowLeft;
		gsGameOver.normal.background = myGUI_GameOver;
		
		// Held keys are drawn as a row of up to five icons, right to left, 0.75 icon widths apart.
		// The row is 140 reference pixels below the top.
		GuiKeyWidth = Screen.width / 13.5f ; 
		GuiKeyHeight = Screen.width / 13.5f ;
		GuiKeyStepX = -GuiKeyWidth * 0.75f ;
		GuiKeyScale = 60.0f * 	DevScale ;
		
		GuiKeyStartX = Screen.width - GuiHomeWidth * 1.25f ;
		GuiKeyStartY = 140.0f * Screen.height / 1280.0f ;
		GuiKeyStartX1 = GuiKeyStartX + GuiKeyStepX;
		GuiKeyStartX2 = GuiKeyStartX + GuiKeyStepX * 2.0f;
		GuiKeyStartX3 = GuiKeyStartX + GuiKeyStepX * 3.0f ;
		GuiKeyStartX4 = GuiKeyStartX + GuiKeyStepX * 4.0f;
		
		if (LangChineseFlag) gsHelp.normal.background = myGUI_HelpZH;
		else 	gsHelp.normal.background = myGUI_Help;
		
		// The help image is 55 percent of screen width and centered, with its top at 65 percent of
		// screen height. Its height keeps the aspect ratio of the English image even when the
		// Chinese one is shown.
		GuiHelpWidth = Screen.width * 0.55f ;
		GuiHelpHeight = myGUI_Help.height * GuiHelpWidth / myGUI_Help.width ;
		GuiHelpStartX = Screen.width * 0.5f - GuiHelpWidth * 0.5f ;
		GuiHelpStartY = Screen.height * 0.65f ;
		
		
		// Puts the compass arrow, 60 reference pixels wide, just left of screen center.
		GuiArrowStepX = Screen.width / 2.0f - 25.0f * DevScale ; 
		GuiArrowScale = 60.0f * DevScale ;
		
		gsGetOpenKey0Obj.normal.background = GetOpenKey0Obj;
		gsGetOpenKey1Obj.normal.background = GetOpenKey1Obj;
		gsGetOpenKey2Obj.normal.background = GetOpenKey2Obj;
		gsGetOpenKey3Obj.normal.background = GetOpenKey3Obj;
		gsGetOpenKey4Obj.normal.background = GetOpenKey4Obj;
		
		gs_PB_Start.normal.background = myGUI_PB_Start;
		gs_PB_Again.normal.background = myGUI_PB_Again;
		gs_PB_Home.normal.background = myGUI_PB_Home;
		
		// The hint labels are 200 wide and centered text, so starting 100 pixels left of the
		// middle centers them. Their top is at 82 percent of screen height.
		GuiRunHintMess1StartX = (float )Screen.width / 2 - 100 ;
		GuiRunHintMess1StartY = Screen.height - Screen.height* 0.18f ;
		
		gsSpeedBar0.normal.background = myGUI_SpeedBar0;
		gsSpeedBar1.normal.background = myGUI_SpeedBar1;
		gsSpeedBar2.normal.background = myGUI_SpeedBar2;
		gsSpeedBar3.normal.background = myGUI_SpeedBar3;
		gsSpeedBar4.normal.background = myGUI_SpeedBar4;
		gsSpeedBar5.normal.background = myGUI_SpeedBar5;
		gsSpeedBar6.normal.background = myGUI_SpeedBar6;
		gsSpeedBar7.normal.background = myGUI_SpeedBar7;
		
		
		// A Vector4 converts implicitly to Color as (r, g, b, a).
		Color col4 = new Vector4( 0.85f , 0.85f ,0.85f , 1.0f);
		smallFont = new GUIStyle();
		smallFont.normal.textColor = col4 ;
		smallFont.fontSize = (int)(30.0f * DevScale);
		
		
		Color coll = new Vector4( 0.0f , 0.0f ,0.7f , 1.0f);
		Mess1Font = new GUIStyle();
		Mess1Font.normal.textColor = coll ;
		Mess1Font.alignment = TextAnchor.UpperCenter;
		Mess1Font.fontSize = (int)(40.0f * DevScale);
		
		coll = new Vector4( 1.0f , 1.0f ,1.0f , 1.0f);
		MessA1Font = new GUIStyle();
		MessA1Font.normal.textColor = coll ;
		MessA1Font.alignment = TextAnchor.UpperCenter;
		MessA1Font.fontStyle  = FontStyle.Bold;
		MessA1Font.fontSize = (int)(28.0f * DevScale);
		
		// rel and SelLevel0 are the zero-based selected level. SelLevel1 and SelThemes1 are
		// one-based for display.
		int rel = LevelScript.SelLevel ; 
		SelLevel0 = LevelScript.SelLevel ; 
		SelThemes0 = LevelScript.SelThemes ; 
		SelThemes1 = SelThemes0 +1;
		SelLevel1 = SelLevel0 +1;
		
		ShowMess1Flag = false;
		// Pickup and door hints (index above 1) are shown only on theme 0, levels 0 to 7.
		if ((SelThemes0 == 0)&&(SelLevel0 < 8))  ShowMess1Flag = true;
		
		
		
		
		Debug.Log ("SelThemes0" + SelLevel0 + " "  + SelThemes0) ;
		
		// Per-level saved values. PlayerPrefs returns 0 for a missing key, and negative values are
		// clamped to 0.
		string PrefsKey = "MaxScore" + rel;
		MaxScore = PlayerPrefs.GetFloat(PrefsKey );
		
		if (MaxScore <= 0.0f) MaxScore = 0.0f;
		
		PrefsKey = "FinalMessCount" + rel;
		FinalMessCount = PlayerPrefs.GetInt(PrefsKey );
		if (FinalMessCount <= 0) FinalMessCount = 0;
		
		// The map is shown at the start. On levels 75 and above, WillHideMapsTime later hides it.
		MapsCamManager.camera.enabled = true ;
		CubeManager.SendMessage("ShowMaps",1,SendMessageOptions.DontRequireReceiver);
		
		// Fog is switched on when the last decimal digit of the level is 7, 8 or 9. Example: level
		// 17 gives 7, so fog is on. Nothing here switches it off.
		int Idx1 = SelLevel0 % 10;
		
		Debug.Log(" fog check  " + Idx1);
		if (Idx1 > 6)
		{
			RenderSettings.fog = true;
		}		
		
		InternetExistFlag = false ;
		// Only local-area (Wi-Fi or cable) reachability sets the flag; a carrier data connection
		// leaves it false.
		if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) InternetExistFlag = true ;
		
		if (SelLevel0 >= 75) 	
		{
			WillHideMapsTime = 30.0f;
			WillHideMapsCount = 12 + 2 * 3;
		} 
		
		GetOpenKey0Flag =false;
		GetOpenKey1Flag =false;
		GetOpenKey2Flag =false;
		GetOpenKey3Flag =false;
		GetOpenKey4Flag =false;
		
		QuitMode = false;
		
		GameOverType = 0;
		
		
		// Short input delay after load; see MoveDisableTime.
		MoveDisableTime = 0.5f;
		
		
		// Starts the RunStep sequence at its first state.
		RunStep = 1000;
	}
	
	void Update () {
		
		// The height values are reset only on the frame the bridge timer crosses zero.
		if (OnBridgeTime > 0.0f)
		{
			OnBridgeTime -= Time.deltaTime;
			if (OnBridgeTime <= 0.0f)
			{
				HumanOffsetY = HumanOffsetYOrg;
				HumanOffsetYi =  HumanOffsetYOrg;
			}
		}
		
		if (ShowMess1Time > 0.0f)
		{
			ShowMess1Time -= Time.deltaTime;
		}
		if (ShowMessA1Time > 0.0f)
		{
			ShowMessA1Time -= Time.deltaTime;
		}
		// Ten seconds after the last hint draw, ShowMess1IdxOld is cleared so the door hint can be
		// shown again.
		if (ShowMessA1CheckTime > 0.0f)
		{
			ShowMessA1CheckTime -= Time.deltaTime;
			if (ShowMessA1CheckTime <= 0.0f) {
				ShowMess1IdxOld = -1;
			}
		}
		if (CollBusyTime > 0.0f)
		{
			CollBusyTime -= Time.deltaTime;
		}
		if (ShowHelpTime > 0.0f)
		{
			ShowHelpTime -= Time.deltaTime;
		}
		
		if (KeyBusyTime > 0.0f)
		{
			KeyBusyTime -= Time.deltaTime;
		}
		
		if (WillHideMapsTime > 0.0f)
		{
			WillHideMapsTime -= Time.deltaTime;
			// Each 0.4-second tick lowers the count. The final branch leaves the timer at or below
			// zero, which stops the blinking.
			if (WillHideMapsTime <= 0.0f) {
				if (WillHideMapsCount > 0) {
					WillHideMapsCount -- ;
					WillHideMapsTime = 0.4f ;
					
					if ((WillHideMapsCount  & 1 ) != 0) 
					{
						MapsCamManager.camera.enabled = true ;
					}
					else
					{
						MapsCamManager.camera.enabled = false ;
					}
					
				}
				else
				{
					MapsCamManager.camera.enabled = false ;
				}
				
			}
		}
		
		
		// Carries out the request that OnGUI stored. Application.LoadLevel replaces the current
		// scene, so this object is destroyed with it.
		if (SelMenuFunction > 0)  {
			switch (SelMenuFunction)
			{
			
			case 3:
				SelMenuFunction = 0;
				KeyBusyTime = 0.5f ;
				QuitMode = true ;
				if (InternetExistFlag)
				{
				}
				
				Debug.Log("GUI Run to menu");
				Application.LoadLevel("Level");
				
				break;
			  // Goes to the next level. When the level reaches LevelScript.MaxLevel for the theme,
			  // it wraps to 0 and returns to the menu. Example: with a maximum of 20, finishing
			  // level 19 gives 20, which becomes 0 and loads "Level".
			  case 70:
				SelMenuFunction = 0;
				KeyBusyTime = 0.5f ;
				QuitMode = true ;
				LevelScript.SelLevel ++;
				if (LevelScript.SelLevel >= LevelScript.MaxLevel[LevelScript.SelThemes])
				{
					LevelScript.SelLevel = 0 ;
					Debug.Log("GUI Run to menu");
					Application.LoadLevel("Level");
				}
				else
				{
					Debug.Log("GUI Run to menu");
					Application.LoadLevel("MainGame");
				}
				break;
			case 71:
				SelMenuFunction = 0;
				KeyBusyTime = 0.5f ;
				QuitMode = true ;
				Application.LoadLevel("MainGame");
				// return skips the rest of this Update.
				return;
			// Acts only while the map is not already shown. Escape in CheckKeyboard clears
			// ShowMaps.
			case 8:
				SelMenuFunction = 0;
				KeyBusyTime = 0.5f ;
				if (ShowMaps) break;
				ShowMaps = true ;
				Debug.Log("GUI Run maps");
				GameObject.Find("MapsCamera").camera.enabled = true ;
				
				CubeManager.SendMessage("ShowMaps",1,SendMessageOptions.DontRequireReceiver);
				break;
			}
		
		
		}
		
		
		if (StepCount > 0.0f) 	StepCount -= Time.deltaTime;	  
		// Start-up sequence. 1000 queues the help image on the first level and waits 1.1 seconds.
		// 1006 starts the run. On theme 0, level 0 it then waits 8 seconds, shows the speed hint
		// for 3.5 seconds and waits 7 more; other levels go to 1999, which no case handles.
		switch(RunStep) {
			case 0:
				StartRunFlag = false ;
				RunStep += 1;
				break;
			case 1:
				RunStep += 1;
				break;
			case 1000:
				GameOverType = 0;
				if ((SelThemes0 == 0)&& (SelLevel0 == 0))
				{
					ShowHelpTime = 3.0f;
				}
				StepCount = 1.1f;
				RunStep = 1006;
				break;
			case 1006:			
				if (StepCount > 0.0f) break ;
				PauseMoveMasterTime = 0.0f ;
				MoveHuman();
				GameOverType = 0 ;
				StepCount = 1.0f;
				StartRunFlag = true ;
				StepCount = -1.0f;
				// GameOverType was set to 0 just above, so only the theme and level decide the
				// branch.
				if ((GameOverType == 0) && (SelThemes0 == 0)&& (SelLevel0 == 0)) 
				{
					RunStep += 1;
				}
				else
				{
					RunStep = 1999;
				}
				break;
			case 1007:
				StepCount = 8.0f;
				RunStep += 1;
				break;
			
			case 1008:
				if (StepCount > 0.0f) break ;
				ShowMessA1Time = 3.5f;
				StepCount = 7.0f;
				RunStep += 1;
				break;
			
			
			case 1009:
				if (StepCount > 0.0f) break ;
				RunStep += 1;
				break;
		}
		
		if (PressRepeatTime > 0.0f)
		{
			PressRepeatTime -= Time.deltaTime;
		}		
		// Once this delay has gone below zero it is no longer decremented, and Update calls
		// MoveHuman on every frame from then on.
		if (MoveDisableTime > 0.0f)
		{
			MoveDisableTime -= Time.deltaTime;
			if (MoveDisableTime <= 0.0f)
			{
				BeganPressFlag = false;
			}
		}
		
		if (( GameOverType == 0 ) && (StartRunFlag ) && ( MoveDisableTime < 0.0f )) 	MoveHuman();
		
	}
	
	/// <summary>
	/// Casts rays from the body: 2 units down for the ground, and 0.7 units left and right for
	/// objects tagged GUARD, which clear canLeft or canRight.
	/// </summary>
	void CheckMove1()
	{
		isGround = true;
		RaycastHit hit;
		if (Physics.Raycast(transform.position, Vector3.down, out hit, 2.0f))
		{
			if (hit.transform.tag == "BRIDGE")
			{ isGround = true;}
		}
		
		
		canLeft = true;
		if (Physics.Raycast(transform.position, -transform.right, out hit, 0.7f))
		{
			if (hit.transform.tag == "GUARD")
			{ canLeft = false;}
		}
		
		canRight = true;
		if (Physics.Raycast(transform.position, transform.right, out hit, 0.7f))
		{
			if (hit.transform.tag == "GUARD")
			{ canRight = false;}
		}
	}
	
	
	/// <summary>
	/// When the object 2 units below is a bridge copy, both heights are set to 3.0 at once, so the
	/// easing in MoveHuman is skipped. Instantiate appends "(Clone)" to the names of copies.
	/// </summary>
	void CheckIsBridge()
	{
		RaycastHit raycastHit;
		string checkObjStr ;
		Vector3 	temp3 = transform.position ;
		if (Physics.Raycast(temp3, Vector3.down, out raycastHit , 2.0f)) 

		{
			checkObjStr = raycastHit.collider.gameObject.name;
			if (checkObjStr ==  "cu_stairs(Clone)")
			{
				Debug.Log ("RaycastHit " + checkObjStr);
			}
			
			if (checkObjStr ==  "cu_bridge(Clone)")
			{
				HumanOffsetYi = 3.0f ;
				HumanOffsetY = 3.0f ;
			}
			
			if (checkObjStr ==  "Plane")
			{
			}
		}
	}
	
	/// <summary>
	/// Returns the MakeCube.TabDef code for the grid cell nearest the object. Example: position
	/// (7.4, y, 10.6) gives cell [2, 4]. The position must lie inside the table, or the array
	/// access throws.
	/// </summary>
	int CheckMasterLoc()
	{
		Vector3 temp3 = transform.position ;
		
		int Idx = (int)( (temp3.x + MasterStep2 ) / MasterStep);
		int Idx1 = (int)((temp3.z + MasterStep2)/MasterStep);
		
		int val = MakeCube.TabDef[Idx,Idx1];
		
		return val;
	}
	
	/// <summary>
	/// Reads input first, so a turn can clear a collision stop or a pause in the same call. It then
	/// sets the height target from the map cell, applies the current height, removes tilt, moves
	/// forward and eases the height.
	/// </summary>
	void MoveHuman() {
		
		Vector3 tempe = transform.eulerAngles;
		
		dirX = 0;
		
		// Check Mobile /debug 
		
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ) {
			CheckMobile();
		} else {
			CheckKeyboard();
		}
		
		if (CollisionOcc)
		{
			return;
		}
		
		if (PauseMoveMasterTime >= 0.0f)
		{
			PauseMoveMasterTime -= Time.deltaTime ;
			return ;
		}
		
		HumanOffsetY = HumanOffsetYOrg ;
		int val2 = CheckMasterLoc();
		
		// The cell code is split into the bits above the low byte and the low byte. The value 66
		// above picks a raised height, and a low byte of 48 picks the higher of two.
		if (val2 >> 8 == 66)
		{
			if ((val2 & 0x00ff) == 48)
			{
				HumanOffsetY = 3.65f ;
				Debug.Log ("SetTO B0");
			}
			else
			{
				HumanOffsetY = 2.65f ;
				Debug.Log ("SetTO B1");
			}
		}
		
		
		Vector3 temp3 = transform.position ;
		// HumanOffsetYOrg is the floor, so the eased height never goes below ground level.
		if (HumanOffsetYi < HumanOffsetYOrg) HumanOffsetYi = HumanOffsetYOrg;
		temp3.y = HumanOffsetYi ;
		transform.position = temp3; 
		PlayerPos = temp3 ;
		
		// Clearing pitch and roll keeps the runner upright and keeps local forward horizontal.
		tempe.x = 0.0f;
		tempe.z = 0.0f;
		transform.eulerAngles = tempe ;
		
		// Translate works in local space by default, so z is along the current heading. Example:
		// at speed 6 and 60 frames per second the runner moves about 0.1 units per frame. dirX was
		// set to 0 at the top of this method.
		Vector3 temp23 = new Vector3 (dirX * speedSide, 0, speedForward) ;
		transform.Translate(temp23 * Time.smoothDeltaTime);
		
		// Eases 0.05 per call and snaps within 0.05. Example: going from 2.01 to 2.65 takes about
		// 13 calls.
		if (Mathf.Abs(HumanOffsetYi - HumanOffsetY) > 0.05f)
		{
			if (HumanOffsetYi > HumanOffsetY)
			{
				HumanOffsetYi -= 0.05f;
			}
			if (HumanOffsetYi < HumanOffsetY)
			{
				HumanOffsetYi += 0.05f;
			}
		}
		else
		{
			HumanOffsetYi = HumanOffsetY ;
		}
	}
	
	void CheckMobile()
	{
		// Check swipe gestures
		
		// A swipe turns only once per touch. BeganPressFlag is cleared on the turn and set again
		// only by a new touch. The 20-pixel threshold filters out taps.
		foreach(Touch touch in Input.touches) {
			if (touch.phase == TouchPhase.Began) {
				// Record initial touch position.
				touchStart = touch.position;
				
				BeganPressFlag = true; 
			}
			
			if (touch.phase == TouchPhase.Moved) {
				Vector3 temp1 = touch.position;
				if (BeganPressFlag ) 
				{
					// Horizontal distance from the start of the touch, in screen pixels. Example:
					// start x 300 and now 275 gives -25, a left turn; 290 gives -10 and nothing
					// happens. After a left turn the flag is false, so the right test below is
					// skipped.
					if (canTurn && temp1.x - touchStart.x < -20.0f ) 
					{
						RotateHuman("LEFT");
						BeganPressFlag = false; 
						PressRepeatTime = 0.05f;
						// Setting the pause to 0 releases a 99999 lock hold, leaving one more
						// paused call in MoveHuman.
						PauseMoveMasterTime = 0.0f;
					
					}
					
					if (canTurn && temp1.x - touchStart.x > 20.0f ) 
					{
						RotateHuman("RIGHT");
						BeganPressFlag = false;
						PressRepeatTime = 0.05f;
						PauseMoveMasterTime = 0.0f;
					}
				}
			}
			
		}
		
	}
	
	
	/// <summary>
	/// Desktop input. Space starts the jump coroutine, the arrow keys turn, A and D switch the map
	/// camera off and on, and Escape closes an open map. OnGUI also reacts to Escape by asking for
	/// the menu.
	/// </summary>
	void CheckKeyboard()
	{
		float dirX   = Input.GetAxis("Horizontal") ;
		// Jump
		if (isGround && canJump && Input.GetKeyDown(KeyCode.Space)) {
			StartCoroutine("JumpHuman");
		}
		if (canTurn )
		{
			// Turn Left
			if (Input.GetKeyDown(KeyCode.LeftArrow)) {
				RotateHuman("LEFT");
				PauseMoveMasterTime = 0.0f;
				PressRepeatTime = 0.05f;
			}
			// Turn Right
			if (Input.GetKeyDown(KeyCode.RightArrow)) {
				RotateHuman("RIGHT");
				PauseMoveMasterTime = 0.0f;
				PressRepeatTime = 0.05f;
			}
			//DEBUG
			if (Input.GetKeyDown(KeyCode.A)) {
				GameObject.Find("MapsCamera").camera.enabled = false ;
				
			}	
			//DEBUG
			if (Input.GetKeyDown(KeyCode.D)) {
				GameObject.Find("MapsCamera").camera.enabled = true ;
				
			}	
			if (Input.GetKeyDown(KeyCode.Escape) && ShowMaps) {
				ShowMaps = false ;
				
				GameObject.Find("MapsCamera").camera.enabled = false ;
				
				CubeManager.SendMessage("ShowMaps",0,SendMessageOptions.DontRequireReceiver);
			}	
			
		}
	}
	
	
	/// <summary>
	/// Coroutine. canJump is false for its one-second duration, which keeps a second jump from
	/// starting before the run animation is restored.
	/// </summary>
	IEnumerator JumpHuman()
	{
		canJump = false;
		
        rigidbody.AddForce(Vector3.up * jumpPower);
        animation.Play("jump_pose");
        yield return new WaitForSeconds(1);
        animation.Play("run");
		
		canJump = true;
	}
	
	
	/// <summary>
	/// Turns 90 degrees, snaps the lateral coordinate to the nearest grid line and sets yaw to an
	/// exact multiple of 90. Example: heading 0 at x = 7.2 gives (7.2 + 1.5) / 3 = 2.9, which
	/// truncates to 2, so x becomes 6. Turning also clears a collision stop.
	/// </summary>
	void RotateHuman(string sDir) {
		canTurn = true;
		Vector3 tempe = transform.eulerAngles ;
		CollisionOcc = false;
		switch (sDir)
		{
			case "LEFT" :
				// Vector3 is a copy, so -90 is not wrapped here. CheckArrow maps the range -95 to
				// -86 to index 3.
				tempe.y -= 90.0f;
				break;
			case "RIGHT" :
				tempe.y += 90.0f;
				break;
		}
		
		Vector3 temp3 = transform.position ;
		
		
		int Idx  = CheckArrow(tempe.y);
		NowArrowIdx = Idx;
		int temp4;
		int temp5;
		// Headings 0 and 2 run along z, so x is snapped; headings 1 and 3 run along x, so z is
		// snapped.
		if (Idx == 0  || Idx == 2) 
		{
			temp4 = (int)( (temp3.x + MasterStep* 0.5f ) / MasterStep);
			temp5 = (int)(temp4 * MasterStep);
		    temp3.x = temp5;
			
			transform.position = temp3; 
		}
		else
		{
			temp5 = (int)( (temp3.z + MasterStep * 0.5f ) / MasterStep);
			temp4 = (int)(temp5 * MasterStep);
		    temp3.z = temp4;
			
			transform.position = temp3; 
		}
		
		tempe.y = Idx * 90.0f;
		tempe.x = 0.0f;
		tempe.z = 0.0f;
		transform.eulerAngles = tempe ;
	}
	
	/// <summary>
	/// Dispatches on the name of the object hit. The five lock blocks differ only in key index and
	/// pause length.
	/// </summary>
	void OnCollisionEnter(Collision coll) {
		
		if (GameOverType == 2) return ;
		
		string sCol = coll.gameObject.name;
		
		// Lock 0 pauses the runner. With the key, the key is used up and the door opening is
		// requested. Without it, an unopened door holds the runner with a 99999 pause, and the
		// door hint (index 10) is shown for 2 seconds unless it was the last hint drawn.
		if (sCol =="cu_lock0(Clone)")
		{
			
			PauseMoveMasterTime = 3.0f;
			if (GetOpenKey0Flag) {
				OpenedDoor0Flag = true ;
				GetOpenKey0Flag = false;
				
				TestString = " open0 " + sCol;
				OpenLockDoor(0);
				return ;
			}
			else
			{
				if (OpenedDoor0Flag == false) 	PauseMoveMasterTime = 99999.0f;
				if (ShowMess1IdxOld != 10)
				{
					ShowMess1Idx = 10;
					ShowMess1Time = 2.0f ;
				}
				return;
			}
		}
		
		if (sCol =="cu_lock1(Clone)")
		{
			PauseMoveMasterTime = 3.0f;
			if (GetOpenKey1Flag) {
				
				OpenedDoor1Flag = true ;
				GetOpenKey1Flag = false;
				
				
				TestString = " open1 " + sCol;
				
				OpenLockDoor(1);
				return ;
			}
			else
			{
				if (OpenedDoor1Flag == false)   PauseMoveMasterTime = 99999.0f;
				if  (ShowMess1IdxOld != 10)
				{
					ShowMess1Idx = 10;
					ShowMess1Time = 2.0f ;
				}
				return;
			}
		}
		
		if (sCol =="cu_lock2(Clone)")
		{
			PauseMoveMasterTime = 3.5f;
			if (GetOpenKey2Flag) {
				
				OpenedDoor2Flag = true ;
				GetOpenKey2Flag = false;
				TestString = " open2 " + sCol;
				
				OpenLockDoor(2);
				return ;
			}
			else
			{
				if (OpenedDoor2Flag == false)   PauseMoveMasterTime = 99999.0f;
				if  (ShowMess1IdxOld != 10)
				{
					ShowMess1Idx = 10;
					ShowMess1Time = 2.0f ;
				}
				return;
			}
		}
		
		if (sCol =="cu_lock3(Clone)")
		{
			PauseMoveMasterTime = 3.0f;
			if (GetOpenKey3Flag) {
				
				OpenedDoor3Flag = true ;
				GetOpenKey3Flag = false;
				TestString = " open3 " + sCol;
				
				OpenLockDoor(3);
				return ;
			}
			else
			{
				if (OpenedDoor3Flag == false)    PauseMoveMasterTime = 99999.0f;
				if  (ShowMess1IdxOld != 10)
				{
					ShowMess1Idx = 10;
					ShowMess1Time = 2.0f ;
				}
				return;
			}
		}
		
		if (sCol =="cu_lock4(Clone)")
		{
			PauseMoveMasterTime = 3.0f;
			if (GetOpenKey4Flag) {
				
				OpenedDoor4Flag = true ;
				GetOpenKey4Flag = false;
				TestString = " open4 " + sCol;
				
				
				OpenLockDoor(4);
				return ;
			}
			else
			{
				if (OpenedDoor4Flag == false)  PauseMoveMasterTime = 99999.0f;
				if  (ShowMess1IdxOld != 10)
				{
					ShowMess1Idx = 10;
					ShowMess1Time = 2.0f ;
				}
				return;
			}
		}
		
		// Goal: requests the final display, saves the run time, stops movement and sets
		// GameOverType 2 so that the first line ignores later hits.
		if (sCol == "pass_star(Clone)")
		{
			CubeManager.SendMessage("ShowFinalExp",1,SendMessageOptions.DontRequireReceiver);
			WriteRecord(SelLevel0,CurrentRunTime ) ;
			CollisionOcc = true ;
			GameOverType = 2 ;	
			
			return;				
		}
		
		// The ground plane is ignored. Any other object stops the runner until the next turn.
		if (sCol == "GroundPlane")
		{
			return ;
		}
		Debug.Log("CollisionOcc " + sCol);
		CollisionOcc = true;
	}
	/// <summary>
	/// The bridge and stairs names are matched, but no action is taken for either.
	/// </summary>
	void OnTriggerStay (Collider coll) {
		string sCol = coll.gameObject.name;
		switch(sCol)
		{
		case "cu_bridge(Clone)":
			break;
		case "cu_stairs(Clone)":
			break;
		}
		
	}
	
	/// <summary>
	/// Key pickup: marks key N as held, clears its grid cell entry using the pickup's position,
	/// destroys the pickup and shows hint 4 + N for 2 seconds.
	/// </summary>
	void OnTriggerEnter (Collider coll) {
		string sCol = coll.gameObject.name;
		Vector3 temp6 = coll.gameObject.transform.position;
		switch(sCol)
		{
		case "fx1_key0(Clone)":
			GetOpenKey0Flag =true;
			GetCollType(temp6.x,temp6.z);
			Destroy(coll.gameObject);
			ShowMess1Idx = 4;
			ShowMess1Time =2.0f;
			TestString = "ddd " + sCol + " " + temp6 ;
			break;
		case "fx1_key1(Clone)":
			GetOpenKey1Flag =true;
			GetCollType(temp6.x,temp6.z);
			Destroy(coll.gameObject);
			ShowMess1Idx = 5;
			ShowMess1Time =2.0f;
			TestString = "ddd " + sCol + " " + temp6 ;
			break;
		case "fx1_key2(Clone)":
			GetOpenKey2Flag =true;
			GetCollType(temp6.x,temp6.z);
			Destroy(coll.gameObject);
			ShowMess1Idx = 6;
			ShowMess1Time =2.0f;
			TestString = "ddd " + sCol + " " + temp6 ;
			break;
		case "fx1_key3(Clone)":
			GetOpenKey3Flag =true;
			GetCollType(temp6.x,temp6.z);
			Destroy(coll.gameObject);
			ShowMess1Idx = 7;
			ShowMess1Time =2.0f;
			TestString = "ddd " + sCol + " " + temp6 ;
			break;
		case "fx1_key4(Clone)":
			GetOpenKey4Flag =true;
			GetCollType(temp6.x,temp6.z);
			Destroy(coll.gameObject);
			ShowMess1Idx = 8;
			ShowMess1Time =2.0f;
			TestString = "ddd " + sCol + " " + temp6 ;
			break;
		}
		
    }
	
	
	void   OnTriggerExit(Collider coll) {
	}
	
	/// <summary>
	/// Maps a speed to a segment from 0 to 7 and starts the 1-second speed bar display. Example:
	/// 6.875 gives (2.875 / 7) * 8 = 3.28, which is segment 3, and 11 gives 8, which is clamped to
	/// 7. OnGUI recomputes the same index, so only the timer carries over.
	/// </summary>
	void   CreateSpeedBar(float val) {
		if (gsSpeedBar != null)
		{
			
		}
		
		int Idx ;
		float temp1;
		temp1 = speedForwardMax - speedForwardMin;
		temp1 = (val - speedForwardMin) / temp1;
		Idx = (int)(temp1 * 8);
		if (Idx <0)  Idx = 0;
		if (Idx > 7)  Idx= 7;
		ShowSpeedBarTime = 1.0f;
	}
	
	/// <summary>
	/// Runs once per GUI event. A button click stores a request in SelMenuFunction and returns,
	/// which skips the rest of the drawing for that event.
	/// </summary>
	void OnGUI() {
		GUI.skin= skin;
		
		if (HideMessageMode) return;
		// Until the run starts, the start time follows the clock, so the display reads 00:00.
		if (StartRunFlag == false) StartRunTime = Time.time;
		
		 
		  
		if (GameOverType == 0)
		{
			float temp0 = Time.time - StartRunTime ;
			// Elapsed times of 6000 seconds or more leave the last value in place, so the
			// total-minutes field stays at two digits, for example 5999 seconds shows as 99:59.
			// After the goal the clock stops updating.
			if (temp0 < 6000)  CurrentRunTime = temp0 ;
			TimeSpan t = TimeSpan.FromSeconds( CurrentRunTime);
			FinalTimeFormatted = string.Format("{0:D2}:{1:D2}", t.Hours * 60 + t.Minutes , t.Seconds);
		}
		if (ShowHelpTime > 0.0f) 
		{
			 // GUI.Button is used only to draw the image; the click result is ignored.
			 GUI.Button (new Rect(GuiHelpStartX ,GuiHelpStartY , GuiHelpWidth , GuiHelpHeight), string.Empty,gsHelp);
		}
		
		// Each key has a fixed slot, so a gap appears when a middle key is not held.
		if (GetOpenKey0Flag) 
		{
			GUI.Button (new Rect(GuiKeyStartX ,GuiKeyStartY , GuiKeyScale, GuiKeyScale), string.Empty,	gsGetOpenKey0Obj);
		}
		
		if (GetOpenKey1Flag) 
		{
			GUI.Button (new Rect(GuiKeyStartX1,GuiKeyStartY , GuiKeyScale , GuiKeyScale), string.Empty,	gsGetOpenKey1Obj);
		}
		
		if (GetOpenKey2Flag) 
		{
			GUI.Button (new Rect(GuiKeyStartX2,GuiKeyStartY , GuiKeyScale , GuiKeyScale), string.Empty,	gsGetOpenKey2Obj);
		}
		if (GetOpenKey3Flag) 
		{
			GUI.Button (new Rect(GuiKeyStartX3,GuiKeyStartY , GuiKeyScale , GuiKeyScale), string.Empty,	gsGetOpenKey3Obj);
		}
		
		if (GetOpenKey4Flag) 
		{
			GUI.Button (new Rect(GuiKeyStartX4,GuiKeyStartY , GuiKeyScale , GuiKeyScale), string.Empty,	gsGetOpenKey4Obj);
		}
		
		
		// Escape asks for the level menu on any screen.
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			Debug.Log("GUI Home");
			SelMenuFunction = 3;
			KeyBusyTime = 0.75f;
			return ;
		}
		
		if (GameOverType == 0)
		{
			
			if (GUI.Button (new Rect(GuiHomeStartX , GuiHomeStartY, GuiHomeWidth, GuiHomeHeight), string.Empty,gsHome))
			{
				Debug.Log("GUI Home");
				SelMenuFunction = 3;
				KeyBusyTime = 0.75f;
				return ;
			}
			if (GUI.Button (new Rect(GuiIncStartX , GuiHomeStartY, GuiHomeWidth, GuiHomeHeight), string.Empty,gsInc))
			{
				
				// Clamped at the maximum, then the speed bar is shown.
				speedForward += speedForwardStep ;
				if (speedForward > speedForwardMax) speedForward = speedForwardMax;
				CreateSpeedBar(speedForward ) ;
				KeyBusyTime = 0.75f;
				
				return ;
			}	
			if (GUI.Button (new Rect(GuiDecStartX , GuiHomeStartY, GuiHomeWidth, GuiHomeHeight), string.Empty,gsDec))
			{
				Debug.Log("GUI Maps");
				speedForward -= speedForwardStep ;
				if (speedForward < speedForwardMin) speedForward = speedForwardMin;
				CreateSpeedBar(speedForward ) ;
				Debug.Log("GUI speed" + speedForward);
				
				KeyBusyTime = 0.75f;
				return ;
			}
			
			// Draws one of eight bar images at the same place, chosen by the same index as in
			// CreateSpeedBar.
			if (ShowSpeedBarTime > 0.0f)
			{
				int Idx ;
				float temp1;
				temp1 = speedForwardMax - speedForwardMin;
				temp1 = (speedForward - speedForwardMin) / temp1;
				Idx = (int)(temp1 * 8);
				if (Idx <0)  Idx = 0;
				if (Idx > 7)  Idx= 7;
				
				switch (Idx)
				{
					case 0:
						GUI.Button (new Rect(GuiSpeedBarStartX , GuiHomeStartY +GuiHomeStepY * 0.5f, GuiHomeWidth*3.0f, GuiHomeHeight /3.0f), string.Empty, gsSpeedBar0);
						break;
					case 1:
						GUI.Button (new Rect(GuiSpeedBarStartX , GuiHomeStartY +GuiHomeStepY * 0.5f, GuiHomeWidth*3.0f, GuiHomeHeight /3.0f), string.Empty, gsSpeedBar1);
						break;
					case 2:
						GUI.Button (new Rect(GuiSpeedBarStartX , GuiHomeStartY +GuiHomeStepY * 0.5f, GuiHomeWidth*3.0f, GuiHomeHeight /3.0f), string.Empty, gsSpeedBar2);
						break;
					case 3:
						GUI.Button (new Rect(GuiSpeedBarStartX , GuiHomeStartY +GuiHomeStepY * 0.5f, GuiHomeWidth*3.0f, GuiHomeHeight /3.0f), string.Empty, gsSpeedBar3);
						break;
					case 4:
						GUI.Button (new Rect(GuiSpeedBarStartX , GuiHomeStartY +GuiHomeStepY * 0.5f, GuiHomeWidth*3.0f, GuiHomeHeight /3.0f), string.Empty, gsSpeedBar4);
						break;
					case 5:
						GUI.Button (new Rect(GuiSpeedBarStartX , GuiHomeStartY +GuiHomeStepY * 0.5f, GuiHomeWidth*3.0f, GuiHomeHeight /3.0f), string.Empty, gsSpeedBar5);
						break;
					case 6:
						GUI.Button (new Rect(GuiSpeedBarStartX , GuiHomeStartY +GuiHomeStepY * 0.5f, GuiHomeWidth*3.0f, GuiHomeHeight /3.0f), string.Empty, gsSpeedBar6);
						break;
					case 7:
						GUI.Button (new Rect(GuiSpeedBarStartX , GuiHomeStartY +GuiHomeStepY * 0.5f, GuiHomeWidth*3.0f, GuiHomeHeight /3.0f), string.Empty, gsSpeedBar7);
						break;
				}
				// OnGUI is called more than once per frame, so the countdown runs on the repaint only.
				if (Event.current.type == EventType.Repaint)
					ShowSpeedBarTime -= Time.deltaTime;
			}
			
		}
		else
		{
					// End screen. The Start image is scaled to 20 percent of screen width with its
					// aspect ratio kept, centered horizontally, with its top at mid-height.
					// Example at 720 wide with a 300 x 100 image: 144 x 48 at x 288.
					float GuiEndButtonWidthR = Screen.width *0.2f;
					
					float ratioVal;
					float GuiEndButtonWidthR2;
					float GuiEndButtonWidthRY2;
			
					ratioVal = myGUI_PB_Start.width / GuiEndButtonWidthR ;
					GuiEndButtonWidthRY2 = myGUI_PB_Start.height / ratioVal;
					GuiEndButtonWidthR2 = GuiEndButtonWidthR / 2.0f;
				
					if (GUI.Button (new Rect(GuiHomeStartX , GuiHomeStartY, GuiHomeWidth, GuiHomeHeight), string.Empty,gsHome))
					{
						Debug.Log("GUI Home");
						SelMenuFunction = 3;
						KeyBusyTime = 0.75f;
						return ;
					}
					
					if (GUI.Button (new Rect(Screen.width *0.5f - GuiEndButtonWidthR2 , Screen.height *0.5f , GuiEndButtonWidthR , GuiEndButtonWidthRY2 ), string.Empty,gs_PB_Start))
					{
						Debug.Log("GUI play");
			
						SelMenuFunction = 70;
						KeyBusyTime = 0.75f;
						return ;
					}
		}
		
		// Draws the compass arrow for the current heading.
		switch (NowArrowIdx)
		{
		case 0 :
			GUI.Button (new Rect(GuiArrowStepX  , GuiKeyStartY, GuiArrowScale, GuiArrowScale), string.Empty, gsArrowUp);			break;
		case 1 :
			GUI.Button (new Rect(GuiArrowStepX , GuiKeyStartY,GuiArrowScale, GuiArrowScale), string.Empty, gsArrowRight);			break;
		case 2 :
			GUI.Button (new Rect(GuiArrowStepX , GuiKeyStartY,GuiArrowScale, GuiArrowScale), string.Empty, gsArrowDown);			break;
		case 3 :
			GUI.Button (new Rect(GuiArrowStepX , GuiKeyStartY,GuiArrowScale, GuiArrowScale), string.Empty, 	gsArrowLeft);			break;
		}
		
		
		// Shows the one-based level and the formatted run time.
		GUI.Label(new Rect(15* DevScale,GuiKeyStartY,100,150),  "Level:"+SelLevel1 + "  Time:"+  FinalTimeFormatted,  smallFont);
		
		if (ShowMess1Time > 0.0f)
		{
			ShowHint1Proc();
		}
		if (ShowMessA1Time > 0.0f)
		{
			ShowHintA1Proc();
		}
		
	}
	
	
	void  ShowHint1Proc()
	{
		// These arrays are parallel and indexed by ShowMess1Idx (0–11). MessEnglish1 and
		// MessEnglish2 are the two English lines, and MessChinese is the single Chinese line.
		// Indices 4–8 are keys and 10 is a locked door.
		string[] MessEnglish1 = {string.Empty 	,		string.Empty , string.Empty , string.Empty , "You have got a triangle key.", "You have got a circle key."  ,"You have got a star key." ,"You have got a heart key." ,"You have got a rhombus key."  ,string.Empty , "This door needs" 	,"This door needs to start" 	};
		string[] MessEnglish2 = {"."  ,	string.Empty , string.Empty , string.Empty ,	string.Empty ,	string.Empty , string.Empty ,	string.Empty , string.Empty ,				 string.Empty  ,"the correct key to open."	,string.Empty};
		
		string[] MessChinese = {string.Empty , string.Empty , string.Empty , string.Empty , "你得到一三角形鑰匙", "你得到一圓形鑰匙" , "你得到一星形鑰匙","你得到一心形鑰匙","你得到一菱形鑰匙"  , string.Empty  , "這門需要正確的鑰匙才能開門" , string.Empty };
		
		// Indices above 1 are shown only when ShowMess1Flag is set.
		if (ShowMess1Idx > 1)  if (ShowMess1Flag == false)  return ;  

		// Records the shown index and restarts the 10-second window on every draw, so the window
		// ends 10 seconds after the hint disappears. Example: the door hint shows for 2 seconds,
		// and bumping any locked door in the next 10 seconds pauses without showing it again.
		ShowMess1IdxOld = ShowMess1Idx ;
		ShowMessA1CheckTime = 10.0f;
		if (LangChineseFlag)
		{
			// Chinese uses a single line; English uses two lines, stacked 50 reference pixels
			// apart.
			GUI.Label(new Rect(GuiRunHintMess1StartX,GuiRunHintMess1StartY,200,50),  MessChinese[ShowMess1Idx],  Mess1Font);
		}
		else
		{
			GUI.Label(new Rect(GuiRunHintMess1StartX,GuiRunHintMess1StartY,200,50),  MessEnglish1[ShowMess1Idx],  Mess1Font);
			GUI.Label(new Rect(GuiRunHintMess1StartX,GuiRunHintMess1StartY+50.0f * DevScale,200,50),  MessEnglish2[ShowMess1Idx],  Mess1Font);
		}
		
	}
	
	
	void  ShowHintA1Proc()
	{
		string MessLine1, MessLine2 ;
		if ( LangChineseFlag )
		{
			MessLine1 = "跑得太快？";
			MessLine2 = "你可以調整速度" ;
		}
		else
		{
			MessLine1 = "Too fast?";
			MessLine2 = "you can adjust the speed.";
		}
		GUI.Label(new Rect(GuiDecStartX+GuiHomeStepX,GuiHomeStartY + GuiHomeStepY * 0.85f ,200,50 ) ,  MessLine1  , MessA1Font);
		
		GUI.Label (new Rect(GuiDecStartX+GuiHomeStepX , GuiHomeStartY+GuiHomeStepY*0.45f , 200 , 50 ), MessLine2 ,MessA1Font);
	}
	
	/// <summary>
	/// Same layout as ShowHintA1Proc, placed over the speed button with the map hint text.
	/// </summary>
	void  ShowHintA2Proc()
	{
		string MessLine1, MessLine2 ;
		if ( LangChineseFlag )
		{
			MessLine1 = "迷路了嗎？";
			MessLine2 = "你可以查看地圖" ;
		}
		else
		{
			MessLine1 = "Lost the way?";
			MessLine2 = "you can check the map.";
		}
		GUI.Label(new Rect(GuiSpeedStartX,GuiHomeStartY + GuiHomeStepY * 0.85f ,200,50 ) ,  MessLine1  , MessA1Font);
		
		GUI.Label (new Rect(GuiSpeedStartX , GuiHomeStartY+GuiHomeStepY*0.45f , 200 , 50 ), MessLine2 ,MessA1Font);
	}
	
	
	/// <summary>
	/// Maps a yaw in degrees to a heading index. Truncation and % keep the sign. Example: 90.4
	/// gives 1, 450 gives 1, -90 gives 3, and 359.9 truncates to 359, matches no window and falls
	/// through to 0.
	/// </summary>
	int CheckArrow(float roty) {
		int temp = (int)roty;
		temp %= 360;
		
		if ((temp >= 0) &&(temp <= 5)) return 0;
		if ((temp >= 85) &&(temp < 95)) return 1;
		
		if ((temp >= 175) &&(temp <= 185)) return 2;
		if ((temp >= 265) &&(temp <= 275)) return 3;
		if ((temp >= -95) &&(temp < -85)) return 3;
		
		return 0 ;
	}
	
	/// <summary>
	/// Forwards the door index to CubeManager by message.
	/// </summary>
	void OpenLockDoor(int val )
	{
		CubeManager.SendMessage("OpenLockDoor",val,SendMessageOptions.DontRequireReceiver);
	}
	
	
	void GetCollType(float PosX , float PosZ)
	{
		int Idx ,Idx1 ;
		// Same nearest-cell rounding as CheckMasterLoc. Negative indices are rejected, but there
		// is no upper bounds check.
		PosX += MasterStep / 2.0f ; 
		PosZ += MasterStep / 2.0f ;
		
		Idx = (int)(PosX / MasterStep)  ;
		Idx1 = (int)(PosZ / MasterStep)  ;
		if (Idx < 0) return ;
		if (Idx1 < 0) return ;
		
		// Example: a key at (9, 6) gives (10.5 / 3, 7.5 / 3), which truncates to cell [3, 2], and
		// that entry is set to 0.
		MakeCube.childCubeObjActive[Idx , Idx1] = 0 ;
		
	}
	
	/// <summary>
	/// Saves level progress and the best time for level rel, which is zero-based.
	/// </summary>
	void WriteRecord(int rel , float val)
	{
		Debug.Log(" --write-- " + LevelScript.RunMaxLevel[0] + " " + LevelScript.RecordTime[rel] + " " +  val + " "  + rel);
		string PrefsKey;
		// When the finished level is at or beyond the stored progress, rel + 1 is saved under
		// "RunMaxLevel0".
		if (rel >= LevelScript.RunMaxLevel[0])
		{
			PrefsKey = "RunMaxLevel0";
			PlayerPrefs.SetInt(PrefsKey, rel + 1);
			LevelScript.RunMaxLevel[0] = rel ;
		}
		
		// Saves the time when it beats the in-memory record, or when the record is below 2
		// seconds. Example: a record of 45.2 and a run of 43.0 are saved, and a record of 0
		// accepts any run.
		if ((val < LevelScript.RecordTime[rel]) || ( LevelScript.RecordTime[rel] < 2.0f) )
		{
			PrefsKey = "RecordTime_" + rel ;
			PlayerPrefs.SetFloat(PrefsKey,val );
		}
	}
}
