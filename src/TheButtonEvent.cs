/*
 * Turns a held UI pointer into continuous fire. While the pointer is down, every frame asks the
 * Player-tagged object's ThePlayerScript for rapid fire and for a missile. Releasing the pointer
 * stops this and resets this object's Slider to 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TheButtonEvent : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private ThePlayerScript thePlayerScript;

    bool bulletAct;

    private void Start()
    {
        GameObject thePlayerObject = GameObject.FindWithTag("Player");
        thePlayerScript = thePlayerObject.GetComponent<ThePlayerScript>();
    }

    public void OnPointerUp(PointerEventData ped)
    {
        GetComponent<Slider>().value = 0;
        bulletAct = false;
    }

    public void OnPointerDown(PointerEventData ped)
    {
        bulletAct = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (bulletAct == true)
        {
            thePlayerScript.RapidFire();
            thePlayerScript.Missile();
        }

    }
}
