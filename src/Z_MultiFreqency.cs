using UnityEngine;

/// <summary>
/// This class has no behaviour; attaching it changes nothing in the scene.
/// </summary>
public class Z_MultiFreqency : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
