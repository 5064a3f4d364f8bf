/*
 * Recolors the stored car's material with the color whose index matches this object's name.
 */
using UnityEngine;

public class ChangeMaterials : MonoBehaviour
{
    public Material[] materials;
    public Color[] newcolor;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void changeCol()
    {
        // An object named "5" with CarID 2 sets materials[2] to newcolor[5]; names other than "0"
        // to "13" change nothing, and ownership does not change the result.
        for (int i = 0; i < 14; i++)
        {
            if (gameObject.name == "" + i)
            {
                if (PlayerPrefs.GetInt("Car" + PlayerPrefs.GetInt("CarID").ToString()) == 3)
                {
                    materials[PlayerPrefs.GetInt("CarID")].color = newcolor[i];
                    continue;
                }
            }
            if (gameObject.name == "" + i)
            {
                materials[PlayerPrefs.GetInt("CarID")].color = newcolor[i];
            }

        }
    }

}
