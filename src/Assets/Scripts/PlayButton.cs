/*
 * Pulses the object by swinging its x and y scale by up to 2%, a quarter cycle apart, repeating
 * about every 1.26 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayButton : MonoBehaviour
{
    void Start ()
    {
		
	}
	
	void Update ()
    {
        float lx = 1.0f + 0.02f * Mathf.Sin(5.0f * Time.time);
        float ly = 1.0f + 0.02f * Mathf.Cos(5.0f * Time.time);

        base.transform.localScale = new Vector3( lx, ly, 1.0f );
    }
}
