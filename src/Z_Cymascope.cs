/*
 * Drives a particle system from the current tone each frame. It starts or stops the system by the
 * shared static Active. It then sets start color, size, shape radius and emission rate from
 * Z_PowerTones.sineValue times the per-instance multipliers, taking the RGB from
 * Z_PowerTones_GUI.currentChakra.
 */
using UnityEngine;

public class Z_Cymascope : MonoBehaviour
{
    /// <summary>
    /// Static, so one change starts or stops the particle system on every instance.
    /// </summary>
    public static bool Active = true;
    public ParticleSystem cymascope;

    public bool doShake = false;
    public float sineVal = 0;
    public float sizeMult = 1;
    public float alphaMult = 1;
    public float radiusMult = 1;
    public float rateMult = 1;

    public float shakeXMult =1;
    public float shakeYMult = 1;
    public float shakeZMult = 1;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Active == false)
        {
            cymascope.Stop();
        }
        else
        {
            cymascope.Play();
        }
        if (doShake)
        {
            // Moves the system to the device acceleration vector, used as a world position.
            cymascope.gameObject.transform.position = Input.acceleration;
            cymascope.startLifetime = 12;
        }
        sineVal = (float)Z_PowerTones.sineValue;

        // Alpha scales with sineVal, so a value of zero makes new particles fully transparent.
        cymascope.startColor = new Color(Z_PowerTones_GUI.currentChakra.color.r, Z_PowerTones_GUI.currentChakra.color.g, Z_PowerTones_GUI.currentChakra.color.b, sineVal * alphaMult);
        cymascope.startSize = sineVal * sizeMult;

        var shape = cymascope.shape;
        shape.radius = sineVal * radiusMult;

        var e = cymascope.emission;
        e.type = ParticleSystemEmissionType.Time;
        e.rate = new ParticleSystem.MinMaxCurve(sineVal * rateMult);
    }
}
