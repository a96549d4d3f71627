/*
 * Plays end-of-game effects. CreateGameOver puts a half-transparent "game over" text object at
 * height 7, and Update then lowers it until it rests at y = 0. While StartAni is set, Update
 * lowers all eight resobj entries the same way down to 2.5. CreateFinalTime fires an explosion
 * effect at the main camera's x and y.
 */
using UnityEngine;

public class FinalProc : MonoBehaviour {

    GameObject[] resobj;
    Quaternion quatAng = Quaternion.identity;
    GameObject manager;

    bool StartAni;
    bool StartGameOverAni;

    void Start () {
        // Eight slots; the game over text uses slot 0.
        resobj = new GameObject[8];
        StartAni = false;
        StartGameOverAni = false;
    }
	
	// Update is called once per frame
	void Update () {

        if (StartAni)
        {
            for (int i = 0; i < 8; i++)
            {
                // Once an object reaches or passes 2.5 it is snapped back to exactly 2.5, so a
                // large frame step cannot leave it lower.
                if (resobj[i].transform.position.y <= 2.5f)
                {
                    Vector3 TempPos0 = new Vector3(resobj[i].transform.position.x, 2.5f, resobj[i].transform.position.z);
                    resobj[i].transform.position = TempPos0;
                }
                else
                {
                    Vector3 TempPos = new Vector3(0f, -10f, 0f);
                    // Scaling by frame time gives a steady 10 units per second; at 60 frames per
                    // second that is about 0.17 per frame.
                    TempPos *= Time.deltaTime;
                    resobj[i].transform.Translate(TempPos);
                }
            }
        }

        if (StartGameOverAni)
        {
            // Same fall and snap as above, with the floor at 0; starting from y = 7 it takes about
            // 0.7 seconds.
            if (resobj[0].transform.position.y <= 0f)
            {
                Vector3 TempPos0 = new Vector3(resobj[0].transform.position.x, 0f, resobj[0].transform.position.z);
                resobj[0].transform.position = TempPos0;
            }
            else
            {
                Vector3 TempPos = new Vector3(0f, -10f, 0f);
                TempPos *= Time.deltaTime;
                resobj[0].transform.Translate(TempPos);
            }
        }
    }

    void CreateGameOver(string str)
    {
        float x = 0f;
        float y = 7f;
        Vector3 TempPos;
        string AFile = "Text/text_gameover";

        TempPos = new Vector3(x, y, -4.9f);
        Object item = Resources.Load(AFile);
        resobj[0] = Instantiate(item, TempPos, quatAng) as GameObject;
        resobj[0].renderer.material.color = new Color(1f, 1f, 1f, 0.5f);

        StartGameOverAni = true;
    }

    void CreateFinalTime(string str)
    {
        {
            float tx = Camera.main.transform.position.x;
            float ty = Camera.main.transform.position.y;
            // The explosion uses the camera's x and y, with z fixed at -50.
            Vector3 ExpPos = new Vector3(tx, ty, -50f); SpecialEffectsScript.Instance.Explosion(ExpPos);
        }
    }

}
