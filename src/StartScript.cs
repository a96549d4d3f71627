using UnityEngine;

/// <summary>
/// Sets the language that MenuScript and PlayScript read; "Chinese" turns on the Chinese text.
/// </summary>
public class StartScript : MonoBehaviour {

    public static string Language;

    void Awake()
    {
        Language = Application.systemLanguage.ToString();
    }
}
