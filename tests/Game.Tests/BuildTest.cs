using UnityEngine;
using Xunit;

public class BuildTest
{
    [Fact]
    public void MiniStoryItemSentToBagOpensTheFinishObject()
    {
        GameWorld.Start();
        var finish = new GameObject("finish").AddComponent<MiniAnimFinish>();
        finish.gameObject.SetActive(false);
        finish.gameObject.SetActive(true);
        finish.gameObject.SetActive(false);

        Reg.EventDispatcher.DispatchEvent(AppEventType.MiniStory_SendToBag, (MiniStoryElement)null);

        Assert.True(finish.gameObject.activeSelf);
        Object.DestroyImmediate(finish.gameObject);
    }
}
