/*
 * Picks an ad offer by weighted random choice and returns a fixed JSON sample of offers. Ads whose
 * package is already installed on the device are left out before weighing. The sample JSON has the
 * same shape as the `TransferFlowAd` payload that the ad views parse with `JsonUtility`.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdContentManager
{
    /// <summary>
    /// Returns null when `adContents` is empty, when every app is installed, or when all remaining
    /// weights are zero. Example: weights 90 and 10 give a total of 100; a roll of 95 is not below
    /// 90, so it becomes 5, which is below 10, and index 1 wins. A zero-weight entry is never
    /// picked, because the roll is never negative.
    /// </summary>
    public static AdContent randomAdContent(AdContent[] adContents)
    {
        // The static list is shared by all calls and refilled here, so entries from the previous
        // call do not carry over.
        if (randomedList.Count > 0) randomedList.Clear();
        foreach (var content in adContents) {
            if (!Reg.PlatformAPI.IsAppInstalled(content.pkg)) randomedList.Add(content);
        }
        float totalWeight = 0f;
        foreach (var ad in randomedList) 
        {
            if (!Reg.PlatformAPI.IsAppInstalled(ad.pkg)) totalWeight += ad.weight;
        }
        if (totalWeight == 0) return null;
        int chosenIndex = -1;
        float randomValue = UnityEngine.Random.Range(0, totalWeight);
        for (int i = 0; i < randomedList.Count; i++)
        {
            var ad = randomedList[i];
            if (randomValue < ad.weight)
            {
                chosenIndex = i;
                break;
            }

            randomValue -= ad.weight;
        }

        if (chosenIndex >= 0 && chosenIndex < randomedList.Count)
        {
            return randomedList [chosenIndex];
        }

        return null;
    }

    /// <summary>
    /// Scratch buffer reused across calls; only the chosen element leaves the method.
    /// </summary>
    static List<AdContent> randomedList = new List<AdContent>();

    /// <summary>
    /// Returns an offers array in the `TransferFlowAd` layout, for testing without the platform
    /// bridge.
    /// </summary>
    public static string GetTestAds()
    {
        return "{\"offers\":[{\"priority\":1,\"weight\":90,\"appId\":192,\"adType\":2,\"pkg\":\"com.puzzles.game.fd.two\",\"iconUrl\":\"http:\\/\\/ads.example\\/img\\/192_icon.png\",\"videoUrl\":\"http:\\/\\/ads.example\\/video\\/192_20181109.mp4\",\"imgUrl\":\"http:\\/\\/ads.example\\/img\\/192_image.png\",\"indexImgUrl\":\"\",\"title\":\"Husband is Back\",\"desc\":\"I'm sure you can't catch the 5th cheater\",\"callToAction\":\"Play Now\",\"link\":\"market:\\/\\/details?id=com.puzzles.game.fd.two&referrer=utm_source%3Dtrans%26utm_medium%3Dcpa%26utm_term%3DCats%26utm_content%3Dlogolink%26utm_campaign%3D192-ALL-ALL-0831-online-v1\"},{\"priority\":1,\"weight\":10,\"appId\":172,\"adType\":2,\"pkg\":\"com.physics.sim.game.cat\",\"iconUrl\":\"http:\\/\\/ads.example\\/img\\/172_icon.png\",\"videoUrl\":\"http:\\/\\/ads.example\\/video\\/36949049_192933011374435_6835209510403308741_n.mp4\",\"imgUrl\":\"https:\\/\\/beebom-redkapmedia.netdna-ssl.com\\/wp-content\\/uploads\\/2016\\/01\\/Reverse-Image-Search-Engines-Apps-And-Its-Uses-2016.jpg\",\"indexImgUrl\":\"\",\"title\":\"Hello Cats\",\"desc\":\"Free Funny Puzzle Game for Android\",\"callToAction\":\"Play Now\",\"link\":\"market:\\/\\/details?id=com.physics.sim.game.cat&referrer=utm_source%3Dtrans%26utm_medium%3Dcpa%26utm_term%3DCats%26utm_content%3Dlogolink%26utm_campaign%3D172-ALL-ALL-0831-online-v1\"}]}";
    }
}
