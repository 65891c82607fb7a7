/*
 * Holds a fixed set of color palettes keyed by integer constants and returns the one selected in
 * the configuration. InitInstance must run before Instance is read, because Instance stays null
 * until then. The constructor fills the map once. GetColorPattern reads config.ColorPattern on
 * every call, so a changed setting takes effect on the next call without rebuilding anything, and
 * it falls back to the COLOR_PATTERN_BLACK1 entry for an unknown number. ColorPattern is a plain
 * property bag that holds one palette.
 */
using System.Collections.Generic;
using System.Drawing;

namespace RenvoNo
{
	public class ColorPatternManager
	{

		/**
		 * 初期化
		 */
		public static ColorPatternManager Instance = null;
		/// <summary>
		/// Kept so that GetColorPattern can read the selected pattern number on each call, rather
		/// than capturing it once at construction.
		/// </summary>
		private Configure config;
		/// <summary>
		/// Calling this again swaps in a new manager with a freshly built map. Code that saved the
		/// old Instance reference keeps using the old manager.
		/// </summary>
		public static void InitInstance(Configure config)
		{
			Instance = new ColorPatternManager(config);
		}


		/// <summary>
		/// ColorPatternのマップ
		/// </summary>
		private Dictionary<int, ColorPattern> colorPatternMap = new Dictionary<int, ColorPattern>();

		/// <summary>
		/// The constructor is private, so InitInstance is the only way to get a manager. This class
		/// fills the map here and never changes it afterwards.
		/// </summary>
		private ColorPatternManager(Configure config)
		{
			this.config = config;

            // The map must be filled here, because GetColorPattern indexes the
            // COLOR_PATTERN_BLACK1 key without checking for it.
            InitColorPatternMap();
        }


		/// <summary>
		/// Clear runs first so the method can run again without Dictionary.Add throwing on keys
		/// already present. Add still throws if the two Consts keys ever hold the same number.
		/// </summary>
		private void InitColorPatternMap()
		{
            colorPatternMap.Clear();

            // Dark palette, also used as the fallback: black backgrounds, white text, blue-tinted
            // target and graph gauges, red-tinted ExCurrent colors and green-tinted ExFocus
            // colors. Color.FromArgb with three arguments gives fully opaque colors, so no entry
            // here has any transparency.
            colorPatternMap.Add(Consts.COLOR_PATTERN_BLACK1, new ColorPattern()
			{
				IsBold = true,
				DefaultBackground = Color.Black,
				DefaultBorder = Color.Gray,
				DefaultText = Color.White,
                AllaganRotStatusMessage = Color.Coral,
                AllaganRotStatusLot = Color.Red,
                AllaganRotStatusRegist = Color.Orchid,
                AllaganRotStatusDead = Color.Gray,
                CommandWidgetBackground = Color.Black,
                CommandWidgetBorder = Color.Gray,
                CommandWidgetTitleColor = Color.White,
                CommandWidgetTextColor = Color.White,
                CommandWidgetTextBackColor = Color.Red,
                TargetHPGageBackFrom = Color.FromArgb(80, 80, 80),
                TargetHPGageBackTo = Color.FromArgb(0, 0, 0),
                TargetHPGageFrontFrom = Color.FromArgb(120, 120, 220),
                TargetHPGageFrontTo = Color.FromArgb(60, 60, 100),
                TargetHPGageBorder = Color.FromArgb(180, 180, 255),
                ExCurrentBackground = Color.FromArgb(40, 0, 0),
                ExCurrentBorder = Color.FromArgb(128, 64, 64),
                ExCurrentText = Color.White,
                ExCurrentTargetHPGageBackFrom = Color.FromArgb(120, 80, 80),
                ExCurrentTargetHPGageBackTo = Color.FromArgb(40, 0, 0),
                ExCurrentTargetHPGageFrontFrom = Color.FromArgb(220, 120, 120),
                ExCurrentTargetHPGageFrontTo = Color.FromArgb(100, 60, 60),
                ExCurrentTargetHPGageBorder = Color.FromArgb(255, 180, 180),
                ExFocusBackground = Color.FromArgb(0, 40, 0),
                ExFocusBorder = Color.FromArgb(64, 128, 64),
				ExFocusText = Color.White,
                ExFocusTargetHPGageBackFrom = Color.FromArgb(80, 120, 80),
                ExFocusTargetHPGageBackTo = Color.FromArgb(0, 40, 0),
                ExFocusTargetHPGageFrontFrom = Color.FromArgb(80, 180, 80),
                ExFocusTargetHPGageFrontTo = Color.FromArgb(40, 80, 40),
                ExFocusTargetHPGageBorder = Color.FromArgb(180, 255, 180),
                RenaudListBackground = Color.FromArgb(40, 20, 20),
                RenaudListBorder = Color.FromArgb(128, 64, 64),
                RenaudListText = Color.FromArgb(255, 255, 255),
                RenaudListNumberText = Color.FromArgb(255, 128, 128),
                GraphBackground = Color.Black,
                GraphBorder = Color.Gray,
                GraphText = Color.White,
                GraphGageBackFrom = Color.FromArgb(80, 80, 80),
                GraphGageBackTo = Color.FromArgb(0, 0, 0),
                GraphGageFrontFrom = Color.FromArgb(120, 120, 220),
                GraphGageFrontTo = Color.FromArgb(60, 60, 100),
                GraphGageBorder = Color.FromArgb(180, 180, 255)
            });

            // Light palette: white backgrounds, black text, green target and graph gauges, pink
            // ExCurrent colors and lavender ExFocus colors. The dark text colors, such as 128,0,0
            // for RenaudListNumberText, keep the text readable on white.
            colorPatternMap.Add(Consts.COLOR_PATTERN_FFXIVAPP, new ColorPattern()
			{
				IsBold = true,
				DefaultBackground = Color.White,
				DefaultBorder = Color.Gray,
				DefaultText = Color.Black,
                AllaganRotStatusMessage = Color.OrangeRed,
                AllaganRotStatusLot = Color.Red,
                AllaganRotStatusRegist = Color.DarkOrchid,
                AllaganRotStatusDead = Color.Gray,
                CommandWidgetBackground = Color.White,
                CommandWidgetBorder = Color.Gray,
                CommandWidgetTitleColor = Color.Black,
                CommandWidgetTextColor = Color.Black,
                CommandWidgetTextBackColor = Color.Orange,
                TargetHPGageBackFrom = Color.FromArgb(234, 234, 234),
                TargetHPGageBackTo = Color.FromArgb(194, 194, 194),
                TargetHPGageFrontFrom = Color.FromArgb(187, 235, 187),
                TargetHPGageFrontTo = Color.FromArgb(73, 235, 52),
                TargetHPGageBorder = Color.FromArgb(100, 175, 100),
                ExCurrentBackground = Color.FromArgb(255, 224, 224),
                ExCurrentBorder = Color.FromArgb(128, 64, 64),
                ExCurrentText = Color.Black,
                ExCurrentTargetHPGageBackFrom = Color.FromArgb(234, 234, 234),
                ExCurrentTargetHPGageBackTo = Color.FromArgb(194, 194, 194),
                ExCurrentTargetHPGageFrontFrom = Color.FromArgb(255, 187, 187),
                ExCurrentTargetHPGageFrontTo = Color.FromArgb(255, 133, 112),
                ExCurrentTargetHPGageBorder = Color.FromArgb(255, 140, 140),
                ExFocusBackground = Color.FromArgb(224, 224, 255),
                ExFocusBorder = Color.FromArgb(64, 64, 128),
                ExFocusText = Color.Black,
                ExFocusTargetHPGageBackFrom = Color.FromArgb(234, 234, 234),
                ExFocusTargetHPGageBackTo = Color.FromArgb(194, 194, 194),
                ExFocusTargetHPGageFrontFrom = Color.FromArgb(207, 207, 255),
                ExFocusTargetHPGageFrontTo = Color.FromArgb(133, 112, 255),
                ExFocusTargetHPGageBorder = Color.FromArgb(140, 140, 255),
                RenaudListBackground = Color.White,
                RenaudListBorder = Color.Gray,
                RenaudListText = Color.Black,
                RenaudListNumberText = Color.FromArgb(128, 0, 0),
                GraphBackground = Color.White,
                GraphBorder = Color.Gray,
                GraphText = Color.Black,
                GraphGageBackFrom = Color.FromArgb(234, 234, 234),
                GraphGageBackTo = Color.FromArgb(194, 194, 194),
                GraphGageFrontFrom = Color.FromArgb(187, 235, 187),
                GraphGageFrontTo = Color.FromArgb(73, 235, 52),
                GraphGageBorder = Color.FromArgb(100, 175, 100)
            });
        }

		/// <summary>
		/// 現在のColorPatternを取得
		/// </summary>
		/// <returns></returns>
		public ColorPattern GetColorPattern()
		{
			// Blackがデフォルト
			ColorPattern ret = this.colorPatternMap[Consts.COLOR_PATTERN_BLACK1];
			// The guard means an unknown number in the configuration falls back to the dark
			// palette instead of throwing KeyNotFoundException. For example, 99 falls back when
			// only the two keys above are registered.
			if(this.colorPatternMap.ContainsKey(config.ColorPattern))
			{
				ret = this.colorPatternMap[config.ColorPattern];
			}

			// The same ColorPattern object is returned on every call for a given key. Setting a
			// property on the result therefore changes it for every later caller.
			return ret;
		}


		/// <summary>
		/// Holds one palette: IsBold plus Color values grouped by name prefix for the default
		/// surface, AllaganRotStatus, the command widget, the target HP gauge, ExCurrent, ExFocus,
		/// RenaudList and the graph. Nothing is validated, and a property left unset stays
		/// default(Color), which is Color.Empty.
		/// </summary>
		public class ColorPattern
		{
            public bool IsBold { get; set; }
            public Color DefaultBackground { get; set; }
			public Color DefaultBorder { get; set; }
			public Color DefaultText { get; set; }
            public Color AllaganRotStatusMessage { get; set; }
            public Color AllaganRotStatusLot { get; set; }
            public Color AllaganRotStatusRegist { get; set; }
            public Color AllaganRotStatusDead { get; set; }
            public Color CommandWidgetBackground{ get; set; }
            public Color CommandWidgetBorder { get; set; }
            public Color CommandWidgetTitleColor { get; set; }
            public Color CommandWidgetTextColor { get; set; }
            public Color CommandWidgetTextBackColor { get; set; }
            /// <summary>
            /// Each gauge is described by a BackFrom/BackTo pair, a FrontFrom/FrontTo pair and a
            /// border. In both built-in palettes the From color of each pair is the lighter one,
            /// for example 234,234,234 against 194,194,194.
            /// </summary>
            public Color TargetHPGageBackFrom { get; set; }
            public Color TargetHPGageBackTo { get; set; }
            public Color TargetHPGageFrontFrom { get; set; }
            public Color TargetHPGageFrontTo { get; set; }
            public Color TargetHPGageBorder { get; set; }
			/// <summary>
			/// The ExCurrent and ExFocus groups repeat the default surface and gauge colors, so
			/// those two cases get their own tint.
			/// </summary>
			public Color ExCurrentBackground { get; set; }
			public Color ExCurrentBorder { get; set; }
			public Color ExCurrentText { get; set; }
            public Color ExCurrentTargetHPGageBackFrom { get; set; }
            public Color ExCurrentTargetHPGageBackTo { get; set; }
            public Color ExCurrentTargetHPGageFrontFrom { get; set; }
            public Color ExCurrentTargetHPGageFrontTo { get; set; }
            public Color ExCurrentTargetHPGageBorder { get; set; }
            public Color ExFocusBackground { get; set; }
			public Color ExFocusBorder { get; set; }
			public Color ExFocusText { get; set; }
            public Color ExFocusTargetHPGageBackFrom { get; set; }
            public Color ExFocusTargetHPGageBackTo { get; set; }
            public Color ExFocusTargetHPGageFrontFrom { get; set; }
            public Color ExFocusTargetHPGageFrontTo { get; set; }
            public Color ExFocusTargetHPGageBorder { get; set; }
            public Color RenaudListBackground { get; set; }
            public Color RenaudListBorder { get; set; }
            public Color RenaudListText { get; set; }
            public Color RenaudListNumberText { get; set; }
            public Color GraphBackground { get; set; }
            public Color GraphBorder { get; set; }
            public Color GraphText { get; set; }
            public Color GraphGageBackFrom { get; set; }
            public Color GraphGageBackTo { get; set; }
            public Color GraphGageFrontFrom { get; set; }
            public Color GraphGageFrontTo { get; set; }
            public Color GraphGageBorder { get; set; }
        }
	}
}
