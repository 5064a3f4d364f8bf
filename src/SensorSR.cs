/*
 * Turns each sensor trigger on an AI car into a flag on the car's AICarScript. Entering sets the
 * flag chosen by this object's name, and leaving clears it. Objects tagged road, AI or sensor, and
 * any collider of the same car, are ignored both ways, so enter and exit are filtered the same.
 */
using UnityEngine;

public class SensorSR : MonoBehaviour
{
    public AICarScript aicarscript;
    void Start()
    {
        // This overwrites any value set in the Inspector, so the sensor must sit under a root
        // object that holds AICarScript.
        aicarscript = transform.root.GetComponent<AICarScript>();
    }
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag != "road" && other.gameObject.tag != "AI" && other.gameObject.tag != "sensor")
        {
            // Comparing roots skips the car's own body, wheels and other sensors.
            if (transform.root != other.transform.root)
            {
                // Each object name maps to one flag; a sensor with any other name changes nothing.
                if (gameObject.name == "BRSensor")
                {
                    aicarscript.isBreakFront = true;
                }
                else if (gameObject.name == "FSRSensor")
                {
                    aicarscript.isfrontSTRTsensor = true;
                }
                else if (gameObject.name == "FSLSensor")
                {
                    aicarscript.isfrontSTLtsensor = true;
                }
                else if (gameObject.name == "FARSensor")
                {
                    aicarscript.isfrontstRTANsensor = true;
                }
                else if (gameObject.name == "FALSensor")
                {
                    aicarscript.isfrontstLFANsensor = true;
                }
                else if (gameObject.name == "RSSensor")
                {
                    aicarscript.isrightside = true;
                }
                else if (gameObject.name == "LSLSensor")
                {
                    aicarscript.isLestside = true;
                }
                else if (gameObject.name == "FMLSensor")
                {
                    aicarscript.isFrontMidSensor = true;
                }
            }
        }
    }//onTriggerEnter end
    /// <summary>
    /// Mirrors OnTriggerEnter with the same filters and name mapping, but resets the flag. Each
    /// flag is a single bool rather than a count, so when two objects overlap one sensor, the first
    /// to leave clears it.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag != "road" && other.gameObject.tag != "AI" && other.gameObject.tag != "sensor")
        {
            if (transform.root != other.transform.root)
            {
                if (gameObject.name == "BRSensor")
                {
                    aicarscript.isBreakFront = false;

                }
                else if (gameObject.name == "FSRSensor")
                {
                    aicarscript.isfrontSTRTsensor = false;

                }
                else if (gameObject.name == "FSLSensor")
                {

                    aicarscript.isfrontSTLtsensor = false;
                }
                else if (gameObject.name == "FARSensor")
                {
                    aicarscript.isfrontstRTANsensor = false;
                }
                else if (gameObject.name == "FALSensor")
                {
                    aicarscript.isfrontstLFANsensor = false;
                }
                else if (gameObject.name == "RSSensor")
                {
                    aicarscript.isrightside = false;
                }
                else if (gameObject.name == "LSLSensor")
                {
                    aicarscript.isLestside = false;
                }
                else if (gameObject.name == "FMLSensor")
                {
                    aicarscript.isFrontMidSensor = false;
                }


            }
        }
    }// OntriggerExit end
}
