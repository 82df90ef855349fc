/*
 * Pulses a blur material by moving its _Size value up or down by blurSpeed each frame. The
 * direction flips once the value passes blurMax or blurMin.
 */
using UnityEngine;

public class MainMenuBlur : MonoBehaviour
{
    public Material blur;
    public float blurMax, blurMin, blurSpeed;
    float blurValue;

    bool increaseBlur;

	// Use this for initialization
	void Start () {
        increaseBlur = true;
	}
	
	// Update is called once per frame
	void Update ()
    {
		if(increaseBlur)
        {
            blurValue += blurSpeed;

            // The value can pass a bound by up to one step before it turns. For example, with max
            // 5 and speed 2, it goes from 4 to 6.
            if(blurValue > blurMax)
            {
                increaseBlur = false;
            }
        }
        else
        {
            blurValue -= blurSpeed;

            if(blurValue < blurMin)
            {
                increaseBlur = true;
            }
        }

        blur.SetFloat("_Size", blurValue);

	}
}
