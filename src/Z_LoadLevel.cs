using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Z_LoadLevel : MonoBehaviour
{
    public GameObject iosmusic;
    public AudioClip aclipn;
    public static AudioClip currentAudio;
    public AudioSource asource;
    void Start()
    {

    }

    void Update()
    {

    }


    public void LoadLevel(int level)
    {
        // Level is a build-settings index; loading it replaces the current scene.
        SceneManager.LoadScene(level);
    }

    /// <summary>
    /// Sets the shared VR flag on or off
    /// </summary>
    /// <param name="vrOn">Whether VR should be on</param>
    public void VREnable(bool vrOn)
    {
        if (vrOn == true)
        {
           
            vr = true;

        }
        else
        {
            vr = false;
        }
    }




    /// <summary>
    /// Static, so the flag outlives scene loads. It starts on until VREnable(false) is called.
    /// </summary>
    public static bool vr = true;
}
