using UnityEngine;

public class ObjectRotator : MonoBehaviour {

    GameObject thisObject;
    public float rotSpeed;
    float rot;
    
	// Use this for initialization
	void Start () {
        thisObject = gameObject;
	}
	
	// Update is called once per frame
	void Update () {

        // The angle accumulates in degrees, e.g. rotSpeed 90 turns a quarter each second.
        rot += Time.deltaTime * rotSpeed;
        thisObject.transform.rotation = 
            Quaternion.Euler(0f, 0f, rot);
		
	}
}
