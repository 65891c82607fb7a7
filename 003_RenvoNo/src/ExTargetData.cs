/*
 * Records a targeted actor, its id and the time it became active.
 */
namespace RenvoNo
{
    /// <summary>
    /// 対象となったIDとそのタイミングを管理するクラス。
    /// 対象になっていたタイミングを取りたくて作った。
    /// </summary>
    public class ExTargetData
    {
        public int Id { get; set; }

        public Sharlayan.Core.ActorItem Entity { get; set; }

        public long ActivateTime { get; set; }
    }
}
