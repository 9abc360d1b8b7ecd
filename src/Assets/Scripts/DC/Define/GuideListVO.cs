using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Guide table (Resources/Guide/Guide)
/// </summary>
public class GuideListVO : ScriptableObject
{
    public List<GuideGroupVO> Groups = new List<GuideGroupVO>();
}

/// <summary>
/// A guide group; groups sharing a Tag count as done when any of them is done
/// </summary>
[Serializable]
public class GuideGroupVO
{
    public string Key;
    public string Tag;
    public string NextKey;
    public int EndStepId;
    public List<GuideStepVO> Steps = new List<GuideStepVO>();

    public GuideStepVO GetStep(int stepId)
    {
        return Steps.Find(x => x.Id == stepId);
    }

    /// <summary>
    /// The step after stepId, or the last step
    /// </summary>
    public GuideStepVO GetNextStep(int stepId)
    {
        foreach (GuideStepVO step in Steps)
        {
            if (step.Id > stepId)
            {
                return step;
            }
        }
        return Steps[Steps.Count - 1];
    }

    public bool HasNext()
    {
        return !string.IsNullOrEmpty(NextKey);
    }
}
