/*
 * Keeps the chat tabs as one shared list. The list is loaded from a tab-separated file when the
 * single instance is built, and written back in full after each add, remove or update. Each tab
 * becomes a row holding its name, its comma-joined chat types, its condition text and a 1/0 flag.
 * Loading keeps only four-field rows and known chat types. When nothing usable is read, it falls
 * back to one default tab.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace RenvoNo
{
	public class ChatTabData
	{
		public string Name
		{
			get;
			set;
		}

		public Dictionary<string, bool> ChatTypeMap
		{
			get;
			set;
		}

		public string ConditionText
		{
			get;
			set;
		}

		public bool IsIncludeConditionText
		{
			get;
			set;
		}

		public ChatTabData()
		{
			Name = "";
			ChatTypeMap = new Dictionary<string, bool>();
			ConditionText = "";
			IsIncludeConditionText = true;
		}
	}

	public class ChatTabDataManager
	{
		/// <summary>
		/// Only these names survive loading; any other chat type read from the file is dropped.
		/// </summary>
		public static List<string> VALID_CHAT_TYPE_LIST = new List<string>() { "Say", "Yell", "Shout", "Tell", "Party", "Emote", "FreeCompany", "etc", "LinkShell1", "LinkShell2", "LinkShell3", "LinkShell4", "LinkShell5", "LinkShell6", "LinkShell7", "LinkShell8" };

		private List<ChatTabData> chatTabList;

		/// <summary>
		/// Built when the class is first used, so the file has been read before GetInstance first
		/// returns.
		/// </summary>
		private static ChatTabDataManager instance = new ChatTabDataManager();

		public static ChatTabDataManager GetInstance()
		{
			return ChatTabDataManager.instance;
		}

		private ChatTabDataManager()
		{
			this.chatTabList = new List<ChatTabData>();
			LoadChatTabData();
		}

		/// <summary>
		/// Returns the live list, not a copy; changes made through it reach the file only when
		/// AddTab, RemoveTab or UpdateTabData next saves.
		/// </summary>
		public List<ChatTabData> GetChatTabList()
		{
			return this.chatTabList;
		}

		public void AddTab(ChatTabData newData)
		{
			this.chatTabList.Add(newData);
			SaveChatTabData();
		}

		public void RemoveTab(ChatTabData deleteData)
		{
			if(this.chatTabList.Contains(deleteData))
			{
				this.chatTabList.Remove(deleteData);
				SaveChatTabData();
			}
		}

		/// <summary>
		/// The argument is not read; the whole list is rewritten, including any tab changed in
		/// place.
		/// </summary>
		public void UpdateTabData(ChatTabData updateData)
		{
			SaveChatTabData();
		}

		private void SaveChatTabData()
		{
			List<string[]> rows = new List<string[]>();
			foreach(ChatTabData tabData in this.chatTabList)
			{
				string chatTypeText = "";
				// Only the keys are written, so on load every listed type comes back mapped to
				// true.
				foreach(string chatType in tabData.ChatTypeMap.Keys)
				{
					if(!"".Equals(chatTypeText))
					{
						chatTypeText += ",";
					}
					chatTypeText += chatType;
				}
				string[] row = new string[] { tabData.Name, chatTypeText, tabData.ConditionText, tabData.IsIncludeConditionText ? "1" : "0" };
				rows.Add(row);
			}

			bool saveResult = Utility.SaveTSVByArray(Consts.FILE_CHAT_TAB_DATA, rows);
			if(!saveResult)
			{
				MessageBox.Show("チャットタブ情報ファイルの書き込み失敗しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		private void LoadChatTabData()
		{
			this.chatTabList.Clear();

			if(File.Exists(Consts.FILE_CHAT_TAB_DATA))
			{
				List<string[]> rows = Utility.LoadTSVByArray(Consts.FILE_CHAT_TAB_DATA);
				if(rows != null)
				{
					foreach(string[] row in rows)
					{
						if(row.Length == 4)
						{
							ChatTabData tabData = new ChatTabData()
							{
								Name = row[0],
								ConditionText = row[2],
								IsIncludeConditionText = "1".Equals(row[3]),
							};
							string[] chatTypes = row[1].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
							foreach(string chatType in chatTypes)
							{
								// The duplicate check is needed because Dictionary.Add throws on a
								// repeated key, as in a row listing Say twice.
								if(VALID_CHAT_TYPE_LIST.Contains(chatType) && !tabData.ChatTypeMap.ContainsKey(chatType))
								{
									tabData.ChatTypeMap.Add(chatType, true);
								}
							}
							this.chatTabList.Add(tabData);
						}
					}
				}
			}

			// Also reached when the file is missing, unreadable or has no four-field rows. The
			// default tab is not saved here; it reaches the file on the next save.
			if(this.chatTabList.Count == 0)
			{
				ChatTabData newTabData = new ChatTabData()
				{
					Name = "Default",
					ConditionText = "",
					IsIncludeConditionText = true,
				};
				newTabData.ChatTypeMap["Party"] = true;
				newTabData.ChatTypeMap["FreeCompany"] = true;
				newTabData.ChatTypeMap["LinkShell1"] = true;
				this.chatTabList.Add(newTabData);
			}
		}
	}
}
