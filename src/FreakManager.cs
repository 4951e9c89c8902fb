/*
 * Each frame copies ControlFreak2 axes into the state fields of the excavator, the crane and the
 * mobile tower crane, so one touch layout drives all three machines.
 */
using UnityEngine;

public class FreakManager : MonoBehaviour
{

    public ExcavatorControl excavator;
    public CranController Crane;
    public MobileTowerCrane mobilerTowerCrane;

    void Update()
    {
        // The cast truncates toward zero, so only full deflection gives 1 or -1, and 0.9 becomes
        // 0.
        excavator.StateBody = (int)ControlFreak2.CF2Input.GetAxis("ExcvatorHor");
        excavator.StateLBow = (int)ControlFreak2.CF2Input.GetAxis("ExcvatorVer");
        excavator.StateArm = (int)ControlFreak2.CF2Input.GetAxis("ArmHandVer");
        excavator.StateHand = (int)ControlFreak2.CF2Input.GetAxis("ArmHandHor");
        Crane.StateRotatPart = (int)ControlFreak2.CF2Input.GetAxis("SCranRotateHor");
        Crane.StateScroll = (int)ControlFreak2.CF2Input.GetAxis("SCranRotateVer");
        mobilerTowerCrane.StateBody = (int)ControlFreak2.CF2Input.GetAxis("MobilerCranRH");
        mobilerTowerCrane.StateLBow = (int)ControlFreak2.CF2Input.GetAxis("MobilerCraneRV");
        mobilerTowerCrane.StateExtexShrink = (int)ControlFreak2.CF2Input.GetAxis("MobilerCraneLH");
        mobilerTowerCrane.DownUpStat = (int)ControlFreak2.CF2Input.GetAxis("MobilerCraneLV");
    }
}
