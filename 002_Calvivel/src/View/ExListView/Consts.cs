/*
 * Shared integer constants: OS ids in ascending version order, the three header paint states, and
 * Win32 message ids for painting and for list-view item insert, text change, delete and sort.
 */
using System;

namespace Calvivel.View.ExListView
{
    /// <summary>
    /// OS ids returned by Utility.GetOS, header states of FixedHeaderPanel and the Win32 messages
    /// ExListView hooks.
    /// </summary>
    public static class Consts
    {
        public const int OS_WIN2K = 1;
        public const int OS_WINXP = 2;
        public const int OS_WINVISTA = 3;
        public const int OS_WIN7 = 4;

        public const int HEADER_STATE_NORMAL = 0;
        public const int HEADER_STATE_HOVER = 1;
        public const int HEADER_STATE_PRESSED = 2;

        public const int WM_PAINT = 0x000F;
        /// <summary>
        /// The A and W ids are the ANSI and Unicode forms of the same message, so the insert and
        /// set-text operations each have two ids.
        /// </summary>
        public const int LVM_INSERTITEMA = 0x1007;
        public const int LVM_INSERTITEMW = 0x104D;
        public const int LVM_SETITEMTEXTA = 0x102E;
        public const int LVM_SETITEMTEXTW = 0x1074;
        public const int LVM_DELETEITEM = 0x1008;
        public const int LVM_DELETEALLITEMS = 0x1009;
        /// <summary>
        /// LVM_SORTITEMSEX hands the comparer item indexes, whereas LVM_SORTITEMS hands it the
        /// items' lParam values.
        /// </summary>
        public const int LVM_SORTITEMS = 0x1030;
        public const int LVM_SORTITEMSEX = 0x1051;
    }
}
