/*
 * A lazily created singleton that creates, tracks and tears down widget forms, grouped by their
 * concrete type. CreateWidget either reuses a registered widget (the first one of that type, or
 * the one with a matching key) or creates one through reflection, and hooks its FormClosed and
 * Disposed events. When a widget closes, every other widget drops its joins to it. When a widget
 * is disposed, it is removed from the map, and the handlers registered for it through
 * AddDisposeEventHandler run once and are then forgotten. The bulk update methods call every
 * tracked widget and swallow per-widget exceptions, so one failing widget does not stop the rest.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Sharlayan.Core;

namespace RenvoNo
{
	/// <summary>ウィジェットフォーム生成管理クラス</summary>
	public class WidgetManager
	{
		#region Singleton
		/// <summary>
		/// Null until the first read of Instance. Assigning null makes the next read create a fresh
		/// manager with empty maps.
		/// </summary>
		private static WidgetManager instance;
		public static WidgetManager Instance
		{
			get
			{
				return instance ?? (instance = new WidgetManager());
			}
			set
			{
				instance = value;
			}
		}
		#endregion

		/// <summary>ダイアログ破棄時イベント管理マップ</summary>
		private Dictionary<BaseWidget, List<EventHandler<GenericEventArgs>>> disposeEventHandlerMap
			= new Dictionary<BaseWidget, List<EventHandler<GenericEventArgs>>>();
		/// <summary>ウィジェットウィンドウ管理マップ</summary>
		private Dictionary<Type, List<BaseWidget>> widgetMapList
			= new Dictionary<Type, List<BaseWidget>>();

		/// <summary>生成禁止</summary>
		private WidgetManager()
		{
		}

		/// <summary>ウィジェットの位置を再調整</summary>
		public void AdjustAllWidgetLocation()
		{
			// ウィジェット全列挙
			foreach (Type t in this.widgetMapList.Keys) {
				// Only widgets that use joins and have at least one child are adjusted. Each call
				// starts with the widget itself and an empty list.
				foreach (BaseWidget widget in this.widgetMapList[t]) {
					if (widget.IsUseJoin && widget.JoinChildren.Count > 0) {
						widget.AdjustJoinWidgets(widget, new List<BaseWidget>());
					}
				}
			}
		}

		/// <summary>ウィジェット取得</summary>
		/// <returns>ウィジェット</returns>
		public List<BaseWidget> GetWidgetList()
		{
			// A new flat list, so callers can change it without touching the internal map.
			List<BaseWidget> widgetList = new List<BaseWidget>();
			foreach (Type t in this.widgetMapList.Keys) {
				foreach (BaseWidget widget in this.widgetMapList[t]) {
					widgetList.Add(widget);
				}
			}

			return widgetList;
		}

		/// <summary>ウィジェットの透明度を更新</summary>
		public void UpdateGeneralOpacity()
		{
			foreach (Type t in this.widgetMapList.Keys) {
				foreach (BaseWidget widget in this.widgetMapList[t]) {
					// Each widget is wrapped in its own try, so one failure does not skip the
					// remaining widgets.
					try {
						widget.UpdateGeneralOpacity();
					} catch (Exception) {
					}
				}
			}
		}

		/// <summary>ウィジェットの拡大率を更新</summary>
		public void UpdateGeneralScale()
		{
			// Rescaling can change widget sizes, so once every widget is rescaled,
			// AdjustAllWidgetLocation repositions the joined widgets.
			foreach (Type t in this.widgetMapList.Keys) {
				foreach (BaseWidget widget in this.widgetMapList[t]) {
					try {
						widget.UpdateGeneralScale();
					} catch (Exception) {
					}
				}
			}

			// 位置調整
			this.AdjustAllWidgetLocation();
		}

		/// <summary>ウィジェットの色を更新</summary>
		public void UpdateColor()
		{
			// ウィジェット全列挙
			foreach (Type t in this.widgetMapList.Keys) {
				foreach (BaseWidget widget in this.widgetMapList[t]) {
					try {
						widget.UpdateColor();
					} catch (Exception) {
					}
				}
			}
		}

		/// <summary>ウィジェットの廃棄</summary>
		public void DisposeWidgets()
		{
			// ウィジェット全列挙
			foreach (Type t in this.widgetMapList.Keys) {
				// Widgets are first copied to a separate list because Close and Dispose raise
				// Disposed, and dialog_Disposed removes the widget from widgetMapList[t]. Changing
				// that list while enumerating it would throw.
				List<BaseWidget> disposeWidget = new List<BaseWidget>();
				foreach (BaseWidget widget in this.widgetMapList[t]) {
					if (widget != null && !widget.IsDisposed) {
						try {
							disposeWidget.Add(widget);
						} catch (Exception) {
						}
					}
				}

				foreach (BaseWidget widget in disposeWidget) {
					try {
						widget.Close();
					} catch (Exception) {}
					try {
						// Dispose is called only if Close did not already dispose the widget.
						if (!widget.IsDisposed) {
							widget.Dispose();
						}
					} catch (Exception) {}
				}
			}
		}

		/// <summary>ダイアログ破棄時イベントを追加</summary>
		/// <param name="dialog">対象ダイアログ</param>
		/// <param name="eventHandler">イベントハンドラ</param>
		public void AddDisposeEventHandler(BaseWidget dialog,
			EventHandler<GenericEventArgs> eventHandler)
		{
			// The handler list for a dialog is created on first registration.
			if (!this.disposeEventHandlerMap.ContainsKey(dialog)) {
				this.disposeEventHandlerMap.Add(dialog, new List<EventHandler<GenericEventArgs>>());
			}

			// Duplicate handlers are ignored, so each registered handler runs once per disposal.
			if (!this.disposeEventHandlerMap[dialog].Contains(eventHandler)) {
				this.disposeEventHandlerMap[dialog].Add(eventHandler);
			}
		}

		/// <summary>現在目標ウィジェット生成</summary>
		/// <param name="mainForm">親ダイアログ</param>
		/// <returns>ウィジェット</returns>
		public CurrentTargetWidget CreateCurrentTargetWidget(MainForm mainForm)
		{
			// No key is passed, so at most one widget exists per type. A second call returns the
			// existing widget and ignores the new arguments.
			return (CurrentTargetWidget)this.CreateWidget(typeof(CurrentTargetWidget), new object[] { mainForm });
		}
		/// <summary>フォーカス目標ウィジェット生成</summary>
		/// <param name="mainForm">親ダイアログ</param>
		/// <returns>ウィジェット</returns>
		public FocusTargetWidget CreateFocusTargetWidget(MainForm mainForm)
		{
			return (FocusTargetWidget)this.CreateWidget(typeof(FocusTargetWidget), new object[] { mainForm });
		}
		/// <summary>ヘイトリストウィジェット生成</summary>
		/// <param name="mainForm">親ダイアログ</param>
		/// <returns>ウィジェット</returns>
		public HateListWidget CreateHateListWidget(MainForm mainForm)
		{
			return (HateListWidget)this.CreateWidget(typeof(HateListWidget), new object[] { mainForm });
		}
		/// <summary>からすの行水ウィジェット生成</summary>
		/// <param name="mainForm">親ダイアログ</param>
		/// <returns>ウィジェット</returns>
		public RenaudListWidget CreateRenaudListWidget(MainForm mainForm)
		{
			return (RenaudListWidget)this.CreateWidget(typeof(RenaudListWidget), new object[] { mainForm });
		}
		/// <summary>アラガンロットウィジェット生成</summary>
		/// <param name="mainForm">親ダイアログ</param>
		/// <param name="arConfigDialog">アラガンロット設定ダイアログ</param>
		/// <returns>ウィジェット</returns>
		public AllaganRotWidget CreateAllaganRotWidget(MainForm mainForm, AllaganRotConfigDialog arConfigDialog)
		{
			return (AllaganRotWidget)this.CreateWidget(typeof(AllaganRotWidget), new object[] { mainForm, arConfigDialog });
		}
		/// <summary>アヴォタイミングウィジェット生成</summary>
		/// <param name="mainForm">親ダイアログ</param>
		/// <returns>ウィジェット</returns>
		public AvatorTimingWidget CreateAvatorTimingWidget(MainForm mainForm, AvatorTimingConfigDialog atConfigDialog)
		{
			return (AvatorTimingWidget)this.CreateWidget(typeof(AvatorTimingWidget), new object[] { mainForm, atConfigDialog });
		}
		/// <summary>アヴォ位置ウィジェット生成</summary>
		/// <param name="mainForm">親ダイアログ</param>
		/// <returns>ウィジェット</returns>
		public AvatorTimingLocationWidget CreateAvatorTimingLocationWidget(MainForm mainForm, AvatorTimingConfigDialog atConfigDialog)
		{
			return (AvatorTimingLocationWidget)this.CreateWidget(typeof(AvatorTimingLocationWidget), new object[] { mainForm, atConfigDialog });
		}
		/// <summary>TPメーターウィジェット生成</summary>
		/// <param name="mainForm">親ダイアログ</param>
		/// <param name="parent">親設定ダイアログ</param>
		/// <param name="pe">プレイヤー情報</param>
		/// <returns>ウィジェット</returns>
		public TPMeterWidget CreateTPMeterWidget(MainForm mainForm, TPMeterConfigDialog parent, CurrentPlayer pe)
		{
			return (TPMeterWidget)this.CreateWidget(typeof(TPMeterWidget), new object[] { mainForm, parent, pe });
		}
		/// <summary>拡張目標ウィジェット生成</summary>
		/// <param name="mainForm">親ダイアログ</param>
		/// <param name="parent">親設定ダイアログ</param>
		/// <returns>ウィジェット</returns>
		public ExtendedTargetWidget CreateExtendedTargetWidget(MainForm mainForm, ExtendedTargetConfigDialog parent)
		{
			return (ExtendedTargetWidget)this.CreateWidget(typeof(ExtendedTargetWidget), new object[] { mainForm, parent });
		}
		/// <summary>アラームウィジェット生成</summary>
		/// <param name="mainForm">親ダイアログ</param>
		/// <param name="alarmData">アラームデータ</param>
		/// <returns>ウィジェット</returns>
		public AlarmWidget CreateAlarmDialog(MainForm mainForm, AlarmData alarmData)
		{
			// Keyed by alarmData.GetId(), so each distinct id gets its own AlarmWidget and a
			// repeated id returns the existing one.
			return (AlarmWidget)this.CreateWidget(typeof(AlarmWidget), new object[] { mainForm, alarmData }, alarmData.GetId());
		}
		public MobHuntWidget CreateMobHuntWidget(MainForm mainForm, MobHuntConfigDialog parent)
		{
			return (MobHuntWidget)this.CreateWidget(typeof(MobHuntWidget), new object[] {mainForm, parent}, null);
		}
		/// <summary>
		/// クルザスバハ13層攻略ウィジェットを生成
		/// </summary>
		/// <param name="mainForm">親ダイアログ</param>
		/// <param name="parent">親設定ダイアログ</param>
		/// <returns>ウィジェット</returns>
		public Baha13Widget CreateBaha13Widget(MainForm mainForm, Baha13ConfigDialog parent)
		{
			return (Baha13Widget)this.CreateWidget(typeof(Baha13Widget), new object[] { mainForm, parent }, null);
		}
		/// <summary>アレキサンダー零式４層サポートウィジェットを生成</summary>
		/// <param name="mainForm">親ダイアログ</param>
		/// <returns>ウィジェット</returns>
		public AlexZero4CarnageWidget CreateAlexZero4CarnageWidget(MainForm mainForm)
		{
			return (AlexZero4CarnageWidget)this.CreateWidget(typeof(AlexZero4CarnageWidget), new object[] { mainForm }, null);
		}

		/// <summary>ウィジェット生成且つ登録</summary>
		/// <param name="t">ウィジェット種</param>
		/// <param name="args">引数</param>
		/// <returns>ウィジェット</returns>
		private BaseWidget CreateWidget(Type t, object[] args, string widgetKey = null)
		{
			BaseWidget ret = null;

			if (!this.widgetMapList.ContainsKey(t)) {
				this.widgetMapList.Add(t, new List<BaseWidget>());
			}

			// A widget stored with a null key never matches here, because widgetKey.Equals(null)
			// is false.
			if (widgetKey != null) {
				foreach (BaseWidget widget in this.widgetMapList[t]) {
					if (widgetKey.Equals(widget.WidgetKey)) {
						ret = widget;
						break;
					}
				}
			} else {
				// Without a key, the first registered widget of the type is reused, whatever key
				// it has.
				if (this.widgetMapList[t].Count > 0) {
					ret = this.widgetMapList[t][0];
				}
			}
			if (ret == null) {
				try {
					// Activator picks the constructor that matches args. If construction throws,
					// the exception is swallowed, ret stays null, and the typed Create methods
					// return null.
					ret = (BaseWidget)Activator.CreateInstance(t, args);
					ret.WidgetKey = widgetKey;
					this.widgetMapList[t].Add(ret);
					// Hooks closing and disposal so that joins are released and the map is cleaned
					// up automatically.
					ret.FormClosed += new System.Windows.Forms.FormClosedEventHandler(
						this.dialog_FormClosed);
					ret.Disposed += new EventHandler(this.dialog_Disposed);
				} catch (Exception) {
				}
			}

			return ret;
		}

		/// <summary>ウィジェットダイアログクローズイベント処理</summary>
		/// <param name="sender">イベント発生ウィジェットダイアログ</param>
		/// <param name="e">イベント引数</param>
		private void dialog_FormClosed(object sender,
			FormClosedEventArgs e)
		{
			// 送り元判定
			if (!(sender is BaseWidget)) {
				return;
			}

			BaseWidget widget = (BaseWidget)sender;

			// 他の全ウィジェットから送り元との結合を解除する。
			foreach (Type t in this.widgetMapList.Keys) {
				foreach (BaseWidget x in this.widgetMapList[t]) {
					// 送り元はスルー
					if (x == widget) {
						continue;
					}

					try {
						x.CloseJoinWidgets(widget);
					} catch (Exception) {
					}
				}
			}
		}

		/// <summary>ウィジェットダイアログ破棄イベント処理</summary>
		/// <param name="sender">イベント発生ウィジェットダイアログ</param>
		/// <param name="e">イベント引数</param>
		private void dialog_Disposed(object sender, EventArgs e)
		{
			// 送り元判定
			if (!(sender is BaseWidget)) {
				return;
			}

			BaseWidget widget = (BaseWidget)sender;
			// The runtime type matches the key used in CreateWidget, because that type was passed
			// to Activator.
			Type t = sender.GetType();

			if (this.widgetMapList.ContainsKey(t)) {
				this.widgetMapList[t].Remove(widget);
			}

			// Handlers run in registration order with an empty GenericEventArgs. The entry is then
			// removed, so they never fire twice for the same widget.
			if (this.disposeEventHandlerMap.ContainsKey(widget)) {
				foreach (EventHandler<GenericEventArgs> ev in this.disposeEventHandlerMap[widget]) {
					ev.Invoke(widget,
						new GenericEventArgs());
				}
				this.disposeEventHandlerMap.Remove(widget);
			}
		}
	}
}
