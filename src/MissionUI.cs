using UnityEngine;

/// <summary>
/// Opens the mission briefing panel.
/// </summary>
public class MissionUI : MonoBehaviour
{
    public GameObject pnBriefing;

    public void btnOpenBriefing()
    {
        pnBriefing.SetActive(true);
    }
}
