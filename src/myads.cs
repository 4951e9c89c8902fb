/*
 * Clears two flags on Awake and tests one of them on each physics step.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class myads : MonoBehaviour
{
	public Image BlackScreen;

	bool adbool;
	bool adinternetcheck;
	bool repeat;
	void Awake(){
		adbool = false;
		adinternetcheck = false;
	}

	void FixedUpdate(){
		if (adinternetcheck)
		{
		}
	}
}
