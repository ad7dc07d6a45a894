/*
 * off() only sets a flag; the next EndFrame call hides the object and clears the flag, and
 * StartFrame does nothing.
 */
using UnityEngine;

public class WiperAnim : MonoBehaviour {

    bool setOff = false;
    public void EndFrame()
    {
        if (setOff)
        {
            this.gameObject.SetActive(false);
            setOff = false;
        }
    }
    public void StartFrame()
    {
        
    }
    public void off()
    {
        setOff = true;
    }
}
