using UnityEngine;

/// <summary>
/// The game's special effects; FinalProc asks it for the explosion at the end of a level.
/// </summary>
public class SpecialEffectsScript : MonoBehaviour {

    public static SpecialEffectsScript Instance;
    private Quaternion quatAng;

    void Awake()
    {
        Instance = this;
    }

    public void Explosion(Vector3 position)
    {
        Instantiate(Resources.Load("Effects/explosion"), position, quatAng);
    }
}
