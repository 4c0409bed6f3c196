/*
 * Shows a HUD icon by activating its GameObject and playing its Animation, and hides it by
 * deactivating and stopping. Awake caches the Animation and starts the icon hidden.
 */
using UnityEngine;


public class HudAnimationIcon : MonoBehaviour
{
    private bool loop;
    private Animation anim;

    public void Awake()
    {
        anim = GetComponent<Animation>();
        gameObject.SetActive(false);
    }
   public void Start () {

       
	}

    public void Run()
    {
        gameObject.SetActive(true);
        anim.Play();
    }

    public void Stop()
    {
        gameObject.SetActive(false);
        anim.Stop();
    }
    
}
