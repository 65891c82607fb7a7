/*
 * Typed getters for four bitmaps, each name with a _disabled partner. Every get looks the name up
 * through ResourceManager under resourceCulture and casts it; a missing resource gives null, and a
 * resource that is not a bitmap throws InvalidCastException.
 */
namespace RenvoNo.Properties {
    internal partial class Resources {

        internal static System.Drawing.Bitmap icon_heavy {
            get {
                object obj = ResourceManager.GetObject("icon_heavy", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap icon_heavy_disabled {
            get {
                object obj = ResourceManager.GetObject("icon_heavy_disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap icon_stone {
            get {
                object obj = ResourceManager.GetObject("icon_stone", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap icon_stone_disabled {
            get {
                object obj = ResourceManager.GetObject("icon_stone_disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
