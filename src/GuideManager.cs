/*
 * Tracks tutorial guide progress. Init loads the guide definitions from Resources, restores one
 * saved GuideRecord per group, sorts the records by group Tag and works out whether all guides are
 * done. Scene GuideObjects are registered by group key and asked in turn to trigger, and
 * SaveGuideRecord stores a record, then recomputes and broadcasts completion. Init must run before
 * the other calls, which read the definitions and records.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public static class GuideManager
{
    /// <summary>
    /// 引导对象字典
    /// </summary>
    private static Dictionary<string, GuideObject> guideDict = new Dictionary<string, GuideObject>();

    private static GuideListVO guideListVO;

    /// <summary>
    /// Records grouped by Tag; a Tag counts as done when any one of its records is done.
    /// </summary>
    private static Dictionary<string, List<GuideRecord>> allGuideRecords = new Dictionary<string, List<GuideRecord>>();

    public static bool IsInGuideBoost = false;

    public static bool IsAllGuidesCompleted { get; private set; }

    public static void Init()
    {
        // A first launch starts with guides pending. Otherwise the stored flag wins, and an
        // install without the flag is treated as already complete.
        if (UserStrategy.IsFirstLaunch())
        {
            IsAllGuidesCompleted = false;
        }
        else if (CPlayerPrefs.HasKey("is_all_guides_completed"))
        {
            IsAllGuidesCompleted = CPlayerPrefs.GetBool("is_all_guides_completed", false);
        }
        else
        {
            IsAllGuidesCompleted = true;
        }

        guideListVO = Resources.Load<GuideListVO>("Guide/Guide");

        foreach (GuideGroupVO groupVO in guideListVO.Groups)
        {
            GuideRecord record = LoadGuideRecord(groupVO.Key);

            // When everything is complete, each group is forced to its end step, whatever step was
            // saved.
            if (IsAllGuidesCompleted)
            {
                record.StepId = groupVO.EndStepId;
            }

            if (allGuideRecords.ContainsKey(groupVO.Tag))
            {
                allGuideRecords[groupVO.Tag].Add(record);
            }
            else
            {
                allGuideRecords[groupVO.Tag] = new List<GuideRecord>()
                {
                    record
                };
            }
        }

        CheckAllGuidesCompleted(false);
    }

    private static void CheckAllGuidesCompleted(bool broadcast = true)
    {
        bool result = true;

        foreach (KeyValuePair<string, List<GuideRecord>> kv in allGuideRecords)
        {
            List<GuideRecord> records = kv.Value;

            // A removeAdsGuide record always counts as done; any other record is done once its
            // StepId reaches the group's EndStepId.
            bool exists = records.Exists(x =>
            {
                GuideGroupVO group = GetGroup(x.GroupKey);

                if (x.GroupKey == "removeAdsGuide")
                {
                    return true;
                }

                return x.StepId >= group.EndStepId;
            });

            if (!exists)
            {
                result = false;
                break;
            }
        }

        // The flag is written to prefs on every check, including the one from Init, but only
        // SaveGuideRecord with autoSave calls Save.
        IsAllGuidesCompleted = result;
        CPlayerPrefs.SetBool("is_all_guides_completed", IsAllGuidesCompleted);

        if (broadcast)
        {
            Reg.EventDispatcher.DispatchEvent(AppEventType.AllGuidesCompleted, IsAllGuidesCompleted);
        }
    }

    public static void Resigter(string groupKey, GuideObject guideObject)
    {
        // A later registration under the same key replaces the earlier object.
        guideDict[groupKey] = guideObject;
    }

    public static GuideObject Get(string groupKey)
    {
        return guideDict.ContainsKey(groupKey) ? guideDict[groupKey] : null;
    }

    public static bool ExistsRunningGuide()
    {
        foreach (KeyValuePair<string, GuideObject> kv in guideDict)
        {
            if (kv.Value != null && kv.Value.IsRunning())
            {
                return true;
            }
        }

        return false;
    }

    public static void Clear()
    {
        guideDict.Clear();
    }

    public static void TriggerGuide()
    {
        // Stops at the first guide that agrees to trigger, so at most one guide starts per call.
        foreach (KeyValuePair<string, GuideObject> kv in guideDict)
        {
            if (kv.Value != null && kv.Value.TryTriggerSelf())
            {
                break;
            }
        }
    }

    public static GuideGroupVO GetGroup(string groupKey)
    {
        // Returns null when no group has this exact key.
        return guideListVO.Groups.Find(x => x.Key == groupKey);
    }

    public static GuideRecord GetGuideRecord(string groupKey)
    {
        foreach (KeyValuePair<string, List<GuideRecord>> kv in allGuideRecords)
        {
            // Matches keys through IsEqualToIgnoreCase, unlike GetGroup's exact comparison.
            GuideRecord record = kv.Value.Find(x => x.GroupKey.IsEqualToIgnoreCase(groupKey));

            if (record != null)
            {
                return record;
            }
        }

        return null;
    }

    private static GuideRecord LoadGuideRecord(string groupKey)
    {
        string json = CPlayerPrefs.GetString("guide_" + groupKey, null);
        GuideRecord record = JsonUtility.FromJson<GuideRecord>(json);

        GuideGroupVO groupVO = GetGroup(groupKey);

        // With no stored record, the group starts at its first step.
        if (record == null)
        {
            record = new GuideRecord()
            {
                GroupKey = groupKey,
                StepId = groupVO.Steps[0].Id
            };
        }
        else
        {
            GuideStepVO stepVO = groupVO.GetStep(record.StepId);

            // A saved step resumes from its ResetId, capped at the end step: ResetId 7 with
            // EndStepId 5 gives 5, and ResetId 2 gives 2.
            if (stepVO.ResetId > groupVO.EndStepId)
            {
                record.StepId = groupVO.EndStepId;
            }
            else
            {
                record.StepId = stepVO.ResetId;
            }
        }

        return record;

    }

    public static void SaveGuideRecord(string groupKey, GuideRecord record, bool autoSave = true)
    {
        string json = JsonUtility.ToJson(record);
        CPlayerPrefs.SetString("guide_" + groupKey, json);

        // Completion is worked out from the in-memory records, not the JSON just written, so only
        // changes made on the instances held there affect it.
        CheckAllGuidesCompleted(true);

        if (autoSave == true)
        {
            CPlayerPrefs.Save();
        }
    }



}

[System.Serializable]
public class GuideRecord
{
    public string GroupKey;
    public int StepId;
}
