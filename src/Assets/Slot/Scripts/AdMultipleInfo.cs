/*
 * Holds only two public ints, with no behaviour.
 */
namespace Fennevel.PuzzleMaster
{
    /// <summary>
    /// 插屏广告频率：到level关为止，每times关一次
    /// </summary>
    public class AdMultipleInfo
    {
        public int level;
        public int times;
    }
}
