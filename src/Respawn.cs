/*
 * Sends an AI car back onto its path when a part of another car enters its trigger tagged "top".
 * The car's target node advances, the car is placed on the node it was heading to, and the static
 * spawn flag stays raised for five seconds.
 */
using UnityEngine;

public class Respawn : MonoBehaviour
{
    public AICarScript AICarObj;
    void Start()
    {
        AICarObj = transform.root.GetComponent<AICarScript>();
    }
    void OnTriggerEnter(Collider other)
    {
        if (gameObject.tag == "top")
        {


            if (other.tag == "AI" || other.tag == "Car Collider" || other.tag == "wheel" || other.tag == "playercollider")
            {
                // Parts of the same car share a root, so the car's own colliders never trigger a
                // respawn.
                if (transform.root != other.transform.root)
                {
                    // With a path of five nodes, a target of 4 wraps to 0 and the car is set on
                    // node 4. A target of 2 becomes 3 and the car is set on node 2.
                    if (AICarObj.currentPathObj >= AICarObj.path.Length - 1)
                    {
                        AICarObj.currentPathObj = 0;
                    }
                    else
                    {
                        AICarObj.currentPathObj++;
                    }

                    if (AICarObj.currentPathObj == 0)
                    {
                        AICarObj.transform.position = AICarObj.path [AICarObj.path.Length - 1].position;
                        // Keeps the car's pitch, takes the node's heading and zeroes the roll.
                        AICarObj.transform.localEulerAngles = new Vector3 (AICarObj.transform.localEulerAngles.x, AICarObj.path[AICarObj.path.Length-1].localEulerAngles.y, 0);
                    }
                    else
                    {
                        AICarObj.transform.position = AICarObj.path[AICarObj.currentPathObj - 1].position;
                        AICarObj.transform.localEulerAngles = new Vector3(AICarObj.transform.localEulerAngles.x, AICarObj.path[AICarObj.currentPathObj - 1].localEulerAngles.y, 0);
                    }
                    AICarObj.respawnCounter = 0;


                    AICarObj.deadlockcounter = 0;
                    PathScripts.isreadytospawn = true;
                    AICarObj.reverCounter = 0;
                    AICarObj.reversing = false;
                    Invoke("spawnCar", 5f);
                }
            }
        }//if Ai cars  condition end
        else if (gameObject.tag == "palyertop")
        {
        }//else if player behind car condition here end

    }
    public void spawnCar()
    {
        PathScripts.isreadytospawn = false;
    }


}
