/*
 * Holds a list of guide step IDs and reports, by linear search, whether a given ID is in it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuideStep : MonoBehaviour
{
    public  string[] StepID;

    public bool IsHaveStep(string id)
    {
        for (int i = 0; i < StepID.Length; i++)
        {
            if (StepID[i] == id)
            {
                return true;
            }
        }
        return false;
    }
}
