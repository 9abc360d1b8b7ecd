/*
 * Serializable data classes that `JsonUtility` fills by field name from the offers payload. JSON
 * keys with no matching field keep the field's default value.
 */
using System;
using UnityEngine;

[Serializable]
public class TransferFlowAd
{
    public AdContent[] offers;
}

[Serializable]
public class AdContent
{
    public int id;
    public int weight;
    public int priority;
    public int appId;
    public int adType;
    public string pkg;
    public string iconUrl;
    public string videoUrl;
    public string imgUrl;
    public string indexImgUrl;
    public string title;
    public string desc;
    public string callToAction;
    public string link;


}
