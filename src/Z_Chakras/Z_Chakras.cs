/*
 * Defines static data for the tone presets. Chakra values pair a name and planet label with a
 * carrier frequency, a beat offset and a color, and Brainwave values hold a low–high frequency
 * band. Chakras keeps named instances and arrays that list them in set orders, and BrainWave keeps
 * the bands and an array of them.
 */
using UnityEngine;




namespace Z_Chakras
{
    /// <summary>
    /// A value type: assigning or reading an array element copies every field, so changing a copy
    /// leaves the static it came from alone.
    /// </summary>
    public struct Chakra
    {
        public string name;
        public float tone;
        public float beat;
        public Color color;
        public string planet;

        /// <summary>
        /// Arguments come in a different order than the fields: the planet name is second and the
        /// frequency third.
        /// </summary>
        public Chakra(string chakra_name, string planet_name, float chakra_tone_frequency, float chakra_beats_per_minute, Color chakra_color)
        {
            name = chakra_name;
            tone = chakra_tone_frequency;
            beat = chakra_beats_per_minute;
            color = chakra_color;
            planet = planet_name;
        }
    }
    public struct Brainwave
    {
        public string name;
        /// <summary>
        /// Holds two elements, [low, high]. Copies of a Brainwave share this one array, so writing
        /// into it changes every copy.
        /// </summary>
        public float[] frequency_range;

        public Brainwave(string bwave_name, float bwave_low, float bwave_high) { name = bwave_name; frequency_range = new float[] { bwave_low, bwave_high }; }
    }
    public class Chakras : MonoBehaviour
    {
        public static Vector3 vc = new Vector3(1,2,3);

        /// <summary>
        /// Zero tone and beat, with half-transparent white.
        /// </summary>
        public static Chakra no_Chakra = new Chakra("none", "none",0f,0,new Color(1, 1, 1, .5f));
        /// <summary>
        /// Muladhara through Zahasra carry the same carrier and offset as the MakeTones preset
        /// named in the planet field, for example 194.18 Hz and 91 for Earth Day.
        /// </summary>
        public static Chakra Muladhara = new Chakra("Muladhara", "Earth Day", 194.18f, 91, new Color(220/255f, 56/255f, 64/255f));  
        public static Chakra Svaddisthanna = new Chakra("Svaddisthanna", "Moon", 210.42f, 98, new Color(226/255f, 136/255f, 39/255f)); 
        public static Chakra Manipura = new Chakra("Manipura","Sun",126.22f, 118.3f,new Color(234/255f,195/255f,0));
        public static Chakra Anahata  = new Chakra("Anahata", "Earth Year", 136.1f, 63.8f, new Color(63/255f,139/255f,53/255f)); 
        public static Chakra Vishuddha  = new Chakra("Vishuddha", "Mercury", 141.27f, 66.2f, new Color(3/255f,102/255f,153/255f));  
        public static Chakra Ajna = new Chakra("Ajna", "Venus", 221.23f, 103.7f,new Color(44/255f,67/255f,165/255f)); 
        public static Chakra Zahasra = new Chakra("Zahasra", "Platonic Year", 172.06f, 80.6f, new Color(153/255f, 102/255f, 204/255f));  

        public static Chakra Saturn = new Chakra("Saturn","Saturn",147.85f, 91, new Color(0,102/255f,255/255f));  
        public static Chakra Jupiter = new Chakra("Jupiter","Jupiter",183.58f, 91, new Color(1,0,0));   
        public static Chakra Uranus  = new Chakra("Uranus","Uranus", 207.36f, 91, new Color(255/255f,153/255f,0));  
        public static Chakra Neptune  =new Chakra("Neptune","Neptune", 211.44f, 99.1f,new Color(255/255f,153/255f,0));  
        public static Chakra Mars  =  new Chakra("Mars","Mars",144.72f, 67.8f,new Color(0,102/255f,255/255f));  
        public static Chakra Venus  =  new Chakra("Venus","Venus",221.23f, 103.7f,new Color(0.172549f,0.2627451f,0.6470588f));  
        public static Chakra Mercury  = new Chakra("Mercury","Mercury",141.27f,66.2f,new Color(0.01176470f,0.4f,0.6f));   
        public static Chakra Pluto  =  new Chakra("Pluto","Pluto", 141.27f, 66.2f,new Color(0,102/255f,255/255f));   
        public static Chakra Moon  =  new Chakra("Moon","Moon",144.72f, 67.8f,new Color(255/255f,153/255f,0));  
        public static Chakra Sun  =  new Chakra("Sun","Sun", 144.72f, 67.8f,new Color(255/255f,255/255f,0));  

        /// <summary>
        /// The =&gt; builds a new array on every read, so a caller can edit the result without
        /// touching the defaults.
        /// </summary>
        public static Chakra[] DefaultChakraMap => new Chakra[] { Muladhara, Svaddisthanna, Manipura, Anahata, Vishuddha, Ajna, Zahasra };
        /// <summary>
        /// Static initializers run in textual order, so these arrays must stay below the Chakra
        /// fields or they would capture default struct values. This one is a single shared array,
        /// so any change to it is seen by all readers.
        /// </summary>
        public static Chakra[] CustomChakraMap = new Chakra[] { Muladhara, Svaddisthanna, Manipura, Anahata, Vishuddha, Ajna, Zahasra };
        /// <summary>
        /// Lists thirteen entries: the seven chakras in a different order, then Mars, Jupiter,
        /// Saturn, Uranus, Neptune and Pluto.
        /// </summary>
        public static Chakra[] ChakraMapOptions = new Chakra[] { Muladhara, Anahata, Zahasra, Svaddisthanna , Manipura, Vishuddha, Ajna, Mars, Jupiter, Saturn, Uranus, Neptune, Pluto };
    }

    public class BrainWave
    {
        public static Brainwave Alpha = new Brainwave("Alpha", 8, 12);
        public static Brainwave Beta = new Brainwave("Beta", 12.1f, 38f);
        public static Brainwave Gamma = new Brainwave("Gamma", 25, 60);
        public static Brainwave Delta = new Brainwave("Delta", .5f, 3);
        public static Brainwave Lambda = new Brainwave("Lambda", 100f, 200f);
        public static Brainwave Epsilon = new Brainwave("Epsilon", .1f, .49f);
        public static Brainwave Theta = new Brainwave("Theta", 3, 8);
        /// <summary>
        /// Bands are not in frequency order, and Beta (12.1–38) overlaps Gamma (25–60), so one
        /// frequency can match two entries.
        /// </summary>
        public static Brainwave[] Brainwaves = new Brainwave[] { Alpha, Beta, Gamma, Delta, Lambda, Epsilon, Theta };
    }
}
