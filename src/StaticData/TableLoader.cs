using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using UnityEngine;

namespace StaticData
{
	//! 정적 데이터 로드
	public class TableLoader
	{
		public static PolyExpTable PolyExp = new PolyExpTable();

		//! The title scene calls this once at start; each table loads its rows only once.
		public static void LoadAll()
		{
			PolyExp.LoadSchemaData("Tables/PolyExp");
			WeaponTable.Instance.Load();
			RelicTable.Instance.Load();
			SkillTable.Instance.Load();
			ShopTable.Instance.Load();
			RewardTable.Instance.Load();
			StageInfoTable.Instance.Load();
			MissionTable.Instance.Load();
		}

		//! Loads a table resource the way PolyExpTable does; a missing resource gives no rows.
		public static List<Dictionary<string, string>> Read(string strPath)
		{
			TextAsset schema = (TextAsset)Resources.Load(strPath, typeof(TextAsset));
			if (schema == null)
			{
				return new List<Dictionary<string, string>>();
			}
			return Parse(PushEncryptor.Decrypt(schema.text));
		}

		//! Each <Table1> element is one row, keeping the text of each field inside it by field
		//! name. Fields outside a row are ignored.
		public static List<Dictionary<string, string>> Parse(string xml)
		{
			List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
			XmlReader xmlReader = XmlReader.Create(new MemoryStream(Encoding.UTF8.GetBytes(xml)));
			Dictionary<string, string> row = null;
			while (xmlReader.Read())
			{
				if (xmlReader.Name == "Table1")
				{
					if (xmlReader.NodeType == XmlNodeType.Element)
					{
						row = new Dictionary<string, string>();
					}
					else if (xmlReader.NodeType == XmlNodeType.EndElement && row != null)
					{
						rows.Add(row);
						row = null;
					}
				}
				else if (row != null && xmlReader.NodeType == XmlNodeType.Element)
				{
					string name = xmlReader.Name;
					if (xmlReader.IsEmptyElement)
					{
						row[name] = string.Empty;
					}
					else if (xmlReader.Read())
					{
						row[name] = xmlReader.Value;
					}
				}
			}
			return rows;
		}

		//! 필드 값 (없으면 기본값)
		public static string Get(Dictionary<string, string> row, string name)
		{
			string v;
			return row.TryGetValue(name, out v) ? v : "0";
		}

		public static int GetInt(Dictionary<string, string> row, string name)
		{
			return int.Parse(Get(row, name));
		}
	}
}
