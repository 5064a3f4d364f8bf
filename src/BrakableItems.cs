/*
 * Lets a prop be knocked around by the player, then hides it 5 seconds after the first hit and
 * restores it to its start position 10 seconds later.
 */
using UnityEngine;

public class BrakableItems : MonoBehaviour
{
    Rigidbody itemRigidbody;
    bool iscolling = false;
    Vector3 startPosition;
    void Start()
    {
        itemRigidbody = GetComponent<Rigidbody>();
        startPosition = transform.position;
    }

    // Update is called once per frame
    void Update()
    {

    }
	void OnCollisionEnter(Collision collision)
	{
        
		if (!iscolling && collision.transform.root.tag == "Player")
		{
            Invoke("HideObjects1", 5);
            // Stops further hits from scheduling a second hide until Reposition clears the flag.
            iscolling = true;
		}
		
	}


    public void HideObjects1()
    {
        Invoke("Reposition", 10);
        this.gameObject.SetActive(false);
    }

    public void Reposition()
    {
        transform.position = startPosition;
        this.gameObject.SetActive(true);
        iscolling = false;
    }
}
