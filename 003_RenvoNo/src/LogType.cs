/*
 * Chat kinds numbered by log subcategory; 12, 15 and 25 to 27 have no member, so casts of those
 * print as plain numbers.
 */
namespace RenvoNo
{
    /// <summary>
    /// チャットの種類（ログの小分類の値、Consts.TYPENAME_LOGID_MAPと同じ番号）
    /// </summary>
    public enum LogType
    {
        Say = 10,
        Shout = 11,
        Tell = 13,
        Party = 14,
        LS1 = 16,
        LS2 = 17,
        LS3 = 18,
        LS4 = 19,
        LS5 = 20,
        LS6 = 21,
        LS7 = 22,
        LS8 = 23,
        FC = 24,
        PreEmote = 28,
        PreEmote2 = 29,
        Scream = 30,
    }
}
