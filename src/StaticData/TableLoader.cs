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

		//! 타이틀 씬이 시작할 때 한 번 부른다. 각 테이블은 행을 한 번만 읽는다.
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

		//! PolyExpTable 과 같은 방식으로 테이블 리소스를 읽는다. <Table1> 요소 하나가 한 행이며, 그 안의
		//! 각 필드 텍스트를 필드 이름으로 보관한다 (행 밖의 필드는 무시한다).
		public static List<Dictionary<string, string>> Read(string strPath)
		{
			TextAsset schema = (TextAsset)Resources.Load(strPath, typeof(TextAsset));
			List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
			XmlReader xmlReader = XmlReader.Create(new MemoryStream(Encoding.UTF8.GetBytes(PushEncryptor.Decrypt(schema.text))));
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
