/*
 * Creates the gun whose index is saved in preferences at the player's position and rotation,
 * detaches it from the player, and keeps its Gun component in a public field.
 */
using UnityEngine;
using EZCameraShake;
using UnityEngine.EventSystems;
public class Player : MonoBehaviour
{




    public GunManager _gunManager;
    [HideInInspector]
    public Gun gun;
    
    private void Awake()
    {

       
            Debug.Log("Instance Gun no:" + PlayerPrefs.GetInt(PlayerPrefHelper.SELECTED_GUN_INDEX));
            GameObject g = Instantiate(_gunManager.AllGuns[PlayerPrefs.GetInt(PlayerPrefHelper.SELECTED_GUN_INDEX)], transform);
        g.transform.parent = null;
        g.transform.position = this.transform.position;
        g.transform.rotation = this.transform.rotation;

        gun = g.GetComponent<Gun>();
        
    }
    private void Update()
    {
       
    }

}
