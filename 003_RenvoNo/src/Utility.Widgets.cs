/*
 * Display helpers for widgets: a hotkey label built from a modifier bit mask and a key code, and a
 * color brightened or darkened per channel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenvoNo
{
    /// <summary>
    /// 共通処理（ウィジェットと拡張ターゲット設定で使うもの）
    /// </summary>
    public static partial class Utility
    {
        /// <summary>
        /// ホットキーの表示用文字列を作る（例：CTRL+SHIFT+F1）
        /// </summary>
        /// <param name="modKey">装飾キー（ALT=1, CTRL=2, SHIFT=4 の和）</param>
        /// <param name="key">仮想キーコード（0で未設定）</param>
        /// <returns>表示用文字列</returns>
        public static string GetHotKeyText(int modKey, int key)
        {
            if (key == 0)
            {
                return "（未設定）";
            }

            string text = "";
            // Modifiers are written in CTRL, SHIFT, ALT order whatever their bit values: modKey 6
            // with key 112 gives CTRL+SHIFT+F1.
            if ((modKey & 2) == 2)
            {
                text += "CTRL+";
            }
            if ((modKey & 4) == 4)
            {
                text += "SHIFT+";
            }
            if ((modKey & 1) == 1)
            {
                text += "ALT+";
            }
            return text + ((Keys)key).ToString();
        }

        /// <summary>
        /// 色のRGBそれぞれに値を足して明るさを変える（0～255に収める、透明度はそのまま）
        /// </summary>
        /// <param name="color">元の色</param>
        /// <param name="amount">足す値（負の値で暗くする）</param>
        /// <returns>変えた色</returns>
        public static Color ModifyColor(Color color, int amount)
        {
            // Channels clamp separately, so near the limits the hue shifts: (250, 100, 0) with
            // amount 20 gives (255, 120, 20).
            return Color.FromArgb(color.A,
                Math.Max(0, Math.Min(255, color.R + amount)),
                Math.Max(0, Math.Min(255, color.G + amount)),
                Math.Max(0, Math.Min(255, color.B + amount)));
        }
    }
}
