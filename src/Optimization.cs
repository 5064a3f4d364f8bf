using UnityEngine;
using UnityEngine.UI;

public class Optimization : MonoBehaviour
{
    public Text frameRate;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Rate from the last frame alone. A 0.02 s frame shows 50.
        frameRate.text = (1 / Time.deltaTime) + "";
    }
}
