/*
 * Runs the title menu. Start derives sizes from the screen width, assigns textures to GUI styles,
 * moves "Master" to DemoCube's saved position and, on a local network, starts GetPhotos to fetch a
 * promotion banner. OnGUI draws the logo, the banner and the start button, and records a click or
 * Escape in SelFunction; Update carries out that choice on the next frame. GetPhotos sets
 * MyAdsLoadFlag only after the banner texture is in place, which is what lets OnGUI start drawing
 * it.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System.Collections;

public class MenuScript : MonoBehaviour
{
    private float Scale=0.75f;
    private float ButtonScale=0.15f;
    private float DevScale=1;
    private float Scale2=1;
    private float gsLogoScale=1;

    GameObject manager;
    GameObject managerMenu;
    public KeyCode moveUp; // var attach with button "places" escape key
    public KeyCode moveDown; // var attach with button "places" escape key
    public Texture2D myGUI_PB_Start; // button start texture 
    public Texture2D myGUI_PB_Help; // button help texture
    public Texture2D myGUI_PB_Home; // escape texture
    public Texture2D myGUI_Dialog_Help; // help image texture
    public Texture2D myGUI_Dialog_HelpZH; // help image texture
    public Texture2D myGUI_Logo; //
    public Texture2D myGUI_LogoZH; //	
    public Texture2D myGUI_TopText; //
    private GUIStyle gs_PB_Start = new GUIStyle();
    private GUIStyle gs_Dialog_Help = new GUIStyle();
    private GUIStyle gs_Dialog_HelpZH = new GUIStyle();
    private GUIStyle gs_PB_Home = new GUIStyle();
    private GUIStyle gs_PB_Help = new GUIStyle();
    private GUIStyle gs_Logo = new GUIStyle();
    private GUIStyle gs_TopText = new GUIStyle();

    private int BallAmount=100;
    Vector3 TextPos=Vector3.zero;
    GameObject MasManager;
    private float gsLogoStartX;
    private float gsLogoStartY;
    private float gsLogoWidth;
    private float gsLogoHeight;
    
    private Texture2D texture2DWeb=null;
    private bool MyAdsLoadFlag;
    private bool ShowMyAdsFlag;
    private string MyAdsUrl;

   	float TextTapStartX;
	float TextTapStartY;
    GameObject TextSlides0,TextSlides1;
    private float SelTouchScreenX, SelTouchScreenY;
	private bool KeyPressFlag;
    private float KeyPressTime;
	private float KeyBusyTime;

	float StartRunTime;
	bool StartRunFlag;
    float CurrentRunTime;
    bool QuitMode;
    int TouchCount , LastCount;
    int MainPage;
    int SelFunction;
	float SelButtonTime1,SelButtonTime2,SelButtonTime3,SelButtonTime5,SelButtonTime6;
	bool ShowRecordFlag;
    string MessageString;
    
	bool TouchMoveModeFlag;
	int SelMenuFunction;
	string AddString;
	int RankAccountEnable;
    public	static 	int RunStep;
	
	Vector3 touchStart;
	float TextTopHeight;
	Quaternion quatAng = new Quaternion();
	float GuiBusyCount;
	float StepCount;
	float GuiUnderLimit;
	GUIStyle smallFont;
	GUIStyle smallRedFont;
    /// <summary>
    /// Copied from StartScript in Start; the value "Chinese1" selects the Chinese logo.
    /// </summary>
    public static string Language=null;
    private float RecordTimeOne;
    private int MaxLevelOne;
    private float[] RecordTime;
    private int[] MaxLevel;
    private int CheckTapScreenFlag;
    public static bool InternetExistFlag;
 float GuiWidth;
 float GuiScale;
 float GuiHeight;
    float GuiHalfWidth;
    float TouchDisableTime;
    int GameOverFlag;
    int CamStep;
    void Awake()
    {

    }
    void Start()
    { 
        Language = StartScript.Language;
		DevScale=Screen.width/1280.0f;
		DevScale=Screen.width/720.0f;
		// DevScale ends up as Screen.width / 720, so on a 1080-pixel-wide screen it is 1.5, Scale
		// becomes 1.125, Scale2 1.5, and fonts are 75 pixels.
		Scale*=DevScale;
		Scale2*=DevScale;
        // The start button takes 20 percent of the screen width and keeps its texture's aspect: at
        // 1080 wide GuiWidth is 216, and a 432 by 216 texture gives GuiScale 2 and GuiHeight 108.
        GuiWidth = Screen.width * 0.2f;
        GuiScale = myGUI_PB_Start.width / GuiWidth;
        GuiHeight = myGUI_PB_Start.height / GuiScale;
        GuiHalfWidth = GuiWidth / 2;
        RecordTime = new float[30];
        MaxLevel = new int[10];
		
        smallFont = new GUIStyle();
        smallFont.normal.textColor=Color.white;
        smallFont.fontSize = (int)(50*DevScale);

        smallRedFont = new GUIStyle();
        smallRedFont.normal.textColor=Color.red;
        smallRedFont.fontSize = (int)(50*DevScale);
		
        gs_PB_Start.normal.background = myGUI_PB_Start;
        gs_Dialog_Help.normal.background = myGUI_Dialog_Help;
		gs_Dialog_HelpZH.normal.background=myGUI_Dialog_HelpZH;
        gs_PB_Home.normal.background = myGUI_PB_Home;
        gs_PB_Help.normal.background = myGUI_PB_Help;
        gs_TopText.normal.background = myGUI_TopText;
            if (Language == "Chinese1")
                gs_Logo.normal.background = myGUI_LogoZH;
            else
        gs_Logo.normal.background = myGUI_Logo;


            gsLogoScale = Scale2*1.0f;
            gsLogoWidth = myGUI_Logo.width * gsLogoScale *0.65f;
            gsLogoHeight = myGUI_Logo.height * gsLogoScale *0.65f;
		// The logo is centred horizontally; at Scale2 1.5 its top sits at 195 pixels.
		gsLogoStartX=(Screen.width*0.5f)-(gsLogoWidth*0.5f);
            gsLogoStartY = 130f*gsLogoScale;

		TextTapStartY=310f*Screen.height/1280f;
		TextTapStartX=Screen.width*0.5f;
		TextTopHeight=110f*Screen.height/1280f;
		CamStep=0;
		GuiBusyCount=0;	
		GameOverFlag=0;
		QuitMode = false;
		CheckTapScreenFlag=0;
		StartRunFlag=false;
		StartRunTime=Time.time;
        SelFunction = 0;
        MainPage = 0;
		StepCount=0.1f;
		MyAdsLoadFlag=false;
		MasManager=GameObject.Find("Master");
		Vector3 MasPos=MasManager.transform.position;
		MasPos.x=DemoCube.MasterX;
		MasPos.z=DemoCube.MasterZ;
		MasManager.transform.position=MasPos;

		InternetExistFlag=false;
        // Only a local-area connection counts here, so on a carrier connection no banner is
        // requested.
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        InternetExistFlag = true;	
		if(InternetExistFlag)
		{
			StartCoroutine(GetPhotos());
		}
		TouchCount=1;
		// RunStep is static and keeps its value between visits to this scene; resetting it makes
		// Update run its steps again.
		RunStep=0;	
    }
    // Update is called once per frame
    void Update()
    {
		// Each action runs once because SelFunction goes back to 0: 1 loads the Level scene, 5
		// asks the GPG object for the leaderboard, 7 quits, and 90 opens the banner's link.
		switch (SelFunction)
        {
			case 1:
				if(InternetExistFlag)
				{
				}
				Application.LoadLevel("Level");
				SelFunction=0;
            break;
			case 10:
				SelFunction=0;
				break;
        case 5:
            SelFunction = 0;

		manager = GameObject.Find("GPG");	
			manager.SendMessage("ShowLeaderBoard", 0, SendMessageOptions.DontRequireReceiver);
            break;
            
        case 7:
            SelFunction = 0;
            Debug.Log("Bye2");
            Application.Quit();
            
            break;
		case 90:
            StepCount = 0.3f; SelFunction = 0;

			Application.OpenURL(MyAdsUrl);
			break;
        }
		if(StepCount>=0)
		StepCount-=Time.deltaTime;
        // Step 0 enables the banner and selects the main page, step 1 only advances, and RunStep
        // then stays at 2.
        switch (RunStep)
        {
		case 0:
			ShowMyAdsFlag=true;StartRunFlag=false;
            MainPage = 0;
			RunStep++;
		break;
		case 1:
			
			RunStep++;
			break;

		}
	if(KeyBusyTime>=0) KeyBusyTime-=Time.deltaTime;
	// On page 4 any tap or key returns to the main page, but taps are ignored until KeyBusyTime
	// has run out.
	if(MainPage==4)
	{
			if(KeyBusyTime<=0)
			if(CheckTapScreenMenu()||Input.anyKey)
			{
				Debug.Log("1111");
				MainPage=0;
                StepCount = 1;
                return;
			}
	}
	
if(Input.GetKeyDown(KeyCode.Escape)) {
	    QuitMode=true;
	}
	




	// With no touches on screen, drag and press state is cleared for the next touch.
	if(Input.touchCount==0)
	{
	        TouchMoveModeFlag=false;KeyPressTime=0f;KeyPressFlag=false;
	}
    }
    /// <summary>
    /// True while moveUp is held or when any touch began this frame, so a held key keeps returning
    /// true every frame.
    /// </summary>
    bool CheckTapScreenMenu()
    {
		
		if(Input.GetKey(moveUp)) {
		  Debug.Log("2222");
		  return true;
			}
	if(Input.touchCount>0)
	foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
			return true;
            }
        }
return false;
    }
	/// <summary>
	/// Sets CheckTapScreenFlag to 2 when moveUp is held or a touch ended this frame, otherwise to
	/// 1; the key sets the GuiBusyCount cooldown and a touch sets KeyBusyTime.
	/// </summary>
	void CheckTapScreen()
	{
		
		if(Input.GetKey(moveUp)) {

		  CheckTapScreenFlag=2;
			GuiBusyCount=0.5f;
			return;
			}
	foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Ended)
            {
		  CheckTapScreenFlag=2;
		  KeyBusyTime=0.5f;
		  
		  return;
            }
        }
	CheckTapScreenFlag=1;return;
	}
    /// <summary>
    /// Half of rep picks the record set, and odd rep values read time slots 25 to 49 while even
    /// ones read 0 to 24, both into RecordTime[0..24]. For rep 3 that is MaxLevel1 and
    /// RecordTime01_25 to RecordTime01_49. Negative values read back become 0.
    /// </summary>
    void ReadRecord(int rep)
    {	int ii,jj,kk;
        string strTmp;

        int val1 = rep / 2;
        strTmp = "MaxLevel" + val1;
        Debug.Log("str ="+ strTmp);
        MaxLevel[val1] = PlayerPrefs.GetInt(strTmp);
        if (MaxLevel[val1] <= 0) MaxLevel[val1] = 0;

        jj = 0;
        if ((rep & 1) == 1) jj = 25;
        for (ii = 0; ii < 25; ii++)
        {
            kk = ii + jj;
            strTmp = "RecordTime0" + val1 + "_" + kk;
            RecordTime[ii] = PlayerPrefs.GetFloat(strTmp);
            if (RecordTime[ii] <= 0) RecordTime[ii] = 0;
        }
        MaxLevel[0] = 3; MaxLevel[1] = 11; MaxLevel[2] = 25;
        for(ii=0;ii<MaxLevel[val1];ii++)
        {
            RecordTime[ii] = (ii * 60) + 10.12f;
        }
    }
    /// <summary>
    /// Stores rel as the highest level when it reaches the stored one, and stores val as that
    /// level's time when it is below RecordTimeOne. rep indexes MaxLevel and builds the keys
    /// directly. Returns true in every case.
    /// </summary>
    bool WriteRecord(int rep, int rel,float val)
    {	string strTmp;
        if (rel >= MaxLevel[rep])
        {
            strTmp = "MaxLevel" + rep;
            PlayerPrefs.SetInt(strTmp, rel);
        }

        if (val < RecordTimeOne)
        {
            strTmp = "RecordTime0" + rep + "_" + rel;
            PlayerPrefs.SetFloat(strTmp, val);

        }
        return true;
        
    }
    void UpdateScoreGameCenter(int level)
    {
    }
    void UpdateAchievement0()
    {

    }

    void UpdateAchievement1()
    {
    }
    void OnGUI()
    {
        // The logo is an empty-text button so its texture fills the rectangle. The banner needs
        // MyAdsLoadFlag, which ensures texture2DWeb exists before its size is read, and
        // ShowMyAdsFlag from Update's first step; it sits centred at the bottom, scaled by Scale2.
        // The start button is centred horizontally, its top half a button width above 65 percent
        // of the screen height.
        float GuiWidth = Screen.width * 0.2f;
        float GuiScale = myGUI_PB_Start.width / GuiWidth;
        float GuiHeight = myGUI_PB_Start.height / GuiScale;

        //Title

		GUI.Button(new Rect(gsLogoStartX, gsLogoStartY, gsLogoWidth, gsLogoHeight), string.Empty, gs_Logo);

        //draw web pic
        if(MyAdsLoadFlag)
		if(ShowMyAdsFlag)
        if (GUI.Button(new Rect(Screen.width * 0.5f - texture2DWeb.width*0.5f*Scale2, Screen.height - texture2DWeb.height*Scale2 , texture2DWeb.width*Scale2, texture2DWeb.height*Scale2), string.Empty, gs_MyAds))
        {
            Debug.Log("Loadurl");
            StepCount = 0.5f;
            // Opening the link is left to Update through SelFunction 90.
            SelFunction = 90;
            return;
        }
        //Start Button
        if (GUI.Button(new Rect(Screen.width * 0.5f - GuiHalfWidth, Screen.height * 0.65f - GuiHalfWidth, GuiWidth, GuiHeight), string.Empty, gs_PB_Start))
        {
            Debug.Log("Start");
            StepCount = 0.5f;
            // Update loads the Level scene through SelFunction 1.
            SelFunction = 1;
            SelButtonTime1 = 0.5f;
            return;
        }
		// Escape asks Update to quit the application through SelFunction 7.
		if(Input.GetKeyDown(KeyCode.Escape)) {
            StepCount = 0.5f;
            SelFunction = 7;
            SelButtonTime1 = 0.5f;
            return;
			}
    }
	GUIStyle gs_MyAds = new GUIStyle();

	
/// <summary>
/// Each yield waits for its download to finish before the code after it runs.
/// </summary>
System.Collections.IEnumerator GetPhotos()
    {
		int enable;
		string str1,str,picture,str2;

		picture=null;

str1="http://apps.gamestudio.example/apps/games/promotion/pmis30.php?type="+"mazechallenge";
// The query carries the screen size and language along with the game identifier.
str2="&height="+Screen.height+"&width="+Screen.width+"&lang="+Language+"&seque="+"2000";
                
		WWW wwwData = new WWW(str1+str2);
		yield return wwwData;
		str=wwwData.text;
        // The JSON reply holds enable, picture and url; url is kept for SelFunction 90.
        LitJson.JsonData data = LitJson.JsonMapper.ToObject(str);
		enable=(int)data["enable"];
		picture=(string)data["picture"];
		MyAdsUrl=(string)data["url"];
		Debug.Log("enable = "+enable +"picture = "+ picture+"url = "+ MyAdsUrl);
		
		// Only when enable is 1 is the picture downloaded, from the same folder as the query, and
		// made the banner style's background.
		if(enable==1)
		{
		WWW wwwPic = new WWW("http://apps.gamestudio.example/apps/games/promotion/"+picture);
		yield return wwwPic;
		texture2DWeb = wwwPic.texture;
		gs_MyAds.normal.background = texture2DWeb;
		MyAdsLoadFlag=true;
		Debug.Log("picture = "+ texture2DWeb.width+" "+ texture2DWeb.height);
		}
    }
}
