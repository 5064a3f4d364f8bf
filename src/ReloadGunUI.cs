/*
 * Runs a drag-to-reload handle on the UI. Update plays a reload hint animation while the player's
 * magazine is empty and stops it once the magazine is refilled. While dragging, the handle follows
 * the pointer vertically. When the pointer drops to twice maxYDrag or below, the handle snaps
 * back, plays the reload sound and reloads through ShootingMechanism.
 */
using UnityEngine;

public class ReloadGunUI : MonoBehaviour {
    private AudioSource _audio;

    private ShootingMechanism shootingMechanism;
    [HideInInspector]
    public bool isDraging = false;
    private Vector3 startPostion;
    public float maxYDrag = 200f;
    private RectTransform rTransform;

    private Transform gunTransform;

    private Animator reloadingAnimator;
    [HideInInspector]
    public bool isReloadingAnimationPlay = false;

    // Use this for initialization
    void Start () {
        rTransform = GetComponent<RectTransform>();
        startPostion = transform.position;
        // Looks up scene objects named AudioManger and Player, so both must exist when Start runs.
        _audio = GameObject.Find("AudioManger").GetComponent<AudioSource>();
        shootingMechanism = GameObject.Find("Player").GetComponent<ShootingMechanism>();
        reloadingAnimator = GetComponentInChildren<Animator>();

    }

    void Reset()
    {

    }
    // Update is called once per frame
    void Update () {
        if(shootingMechanism.currentMagazineSize == 0)
        {
            // The flag starts the animation once for each empty magazine instead of restarting it
            // every frame.
            if (!isReloadingAnimationPlay)
            {
                isReloadingAnimationPlay = true;
                playReloadIconAnimation();
            }
          
        }
        else
        {
            isReloadingAnimationPlay = false;

            if(reloadingAnimator.GetCurrentAnimatorStateInfo(0).IsName("ReloadIcon"))
            {
                Debug.Log("======Animation stop ");
                reloadingAnimator.Play("StartMenu");
            }
        }
    }

    public void ReloadFocus()
    {
        reloadingAnimator.Play("FocusOnReloading");
    }
    public void playReloadIconAnimation()
    {
        reloadingAnimator.Play("ReloadIcon");
    }
    public void BegainDrag()
    {
        isDraging = true;
        reloadingAnimator.Play("StartMenu");

    }
   
    public void drag()
    {
        // Example: with maxYDrag at 200, the handle follows the pointer above 400 pixels, and
        // reaching 400 or below reloads.
        if (Input.mousePosition.y > (maxYDrag*2f) )
        {
            transform.position = new Vector3(transform.position.x, Input.mousePosition.y, transform.position.z);
            Debug.Log(Input.mousePosition.y);
           
        }
        if (Input.mousePosition.y <= (maxYDrag * 2f))
        {
            endDrag();
        }
    }
   

    public void endDrag()
    {
        // Reloads at most once per drag, because the flag that BegainDrag sets is cleared here.
        if(isDraging)
        {
            transform.position = startPostion;
            _audio.Play();
      
            shootingMechanism.ReloadGun();
            isDraging = false;
        }
    }
}
