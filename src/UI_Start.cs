/*
 * Calls SetCG with 1 at start and with 0 when PressAndStart runs.
 */
using UnityEngine;

public class UI_Start : UIBase
{
    private void Start()
    {
        SetCG(1);
    }
    public void PressAndStart()
    {
        SetCG(0);
    }
}
