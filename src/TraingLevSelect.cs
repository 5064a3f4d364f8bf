using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds Inspector references only and has no behaviour of its own.
/// </summary>
public class TraingLevSelect : MonoBehaviour
{
    public Text[] LevelNames;
    public GameObject[] ArrivalLevels;
    public GameObject StartBtn;

    public int temp1;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
