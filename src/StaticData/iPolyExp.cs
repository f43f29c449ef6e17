/*
 * Loads cubic point formulas from an encrypted XML resource and evaluates them for a given k.
 * PolyExpTable.LoadSchemaData fills its list once: each Table1 element becomes one iPolyExp, with
 * fields taken from its child elements. iPolyExp.GetPoint then turns k into a long value.
 */
using System.Collections.Generic;
using System;
using System.IO;
using System.Text;
using System.Xml;
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

namespace StaticData
{
	//! 다항 경험치 정보 클래스
	public class iPolyExp
	{
		public int ID;

		public double x3;
		public double x2;
		public double x1;
		public double d;

		public double Correction;

		//! 공식의 결과값 가져오기
		public long GetPoint(int k)
		{
			// Because x3*k is computed as a double first, cubing k cannot overflow int, and the
			// final cast truncates toward zero. For example, x3=1, x2=0, x1=0, d=10 and k=2 give
			// 18; a Correction of 1.5 makes it 27. A zero or negative Correction leaves the value
			// unscaled.
			long retn = (long)(x3*k*k*k + x2*k*k + x1*k + d);

			if (Correction > 0.0)
			{
				retn = (long)(retn * Correction);
			}

			return retn;
		}
	}

	//=======================================================================================================================================
	//! 다항 경험치 정보 테이블 클래스
	public class PolyExpTable
	{
		//! 정보 배열
		List<iPolyExp> m_arrInfo = new List<iPolyExp>();
		public List<iPolyExp> GetInfo { get { return m_arrInfo; } }

		// 로드
		public void LoadSchemaData(string strPath)
		{
			// Loads only once, so later calls return early whatever path they pass.
			if (m_arrInfo.Count > 0)
			{
				return;
			}

			TextAsset schema = (TextAsset)Resources.Load(strPath, typeof(TextAsset));
			if (schema != null)
			{
				// 임시 정보 변수
				iPolyExp TmpInfo = new iPolyExp();
				bool bLoadOK = false;
			
				// The resource text is decrypted before it is parsed as UTF-8 XML.
				string strXML = PushEncryptor.Decrypt(schema.text);
				
				MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(strXML));
				XmlReader xmlReader = XmlReader.Create(stream);
				while (xmlReader.Read())
				{
					// A Table1 start tag opens a fresh record and its end tag appends that record.
					// Field elements outside a record are ignored because bLoadOK stays false.
					if (xmlReader.Name == "Table1")
					{
						if (xmlReader.NodeType == XmlNodeType.Element)
						{
							bLoadOK = true;

							TmpInfo = new iPolyExp();
						}
						else if (xmlReader.NodeType == XmlNodeType.EndElement)
						{
							bLoadOK = false;
							m_arrInfo.Add (TmpInfo);							
						}						
					}
					if (bLoadOK && xmlReader.NodeType == XmlNodeType.Element)
					{
	                    switch(xmlReader.Name)
	                    {
						case "ID":
						{
							// Read advances to the element's text node, whose Value is then
							// converted.
							if (xmlReader.Read())
							{
								TmpInfo.ID = Convert.ToInt32(xmlReader.Value);
							}
						}
						break;

						case "x3":
						{
							if (xmlReader.Read())
							{
								TmpInfo.x3 = Convert.ToDouble(xmlReader.Value);
							}
						}
						break;

						case "x2":
						{
							if (xmlReader.Read())
							{
								TmpInfo.x2 = Convert.ToDouble(xmlReader.Value);
							}
						}
						break;

						case "x1":
						{
							if (xmlReader.Read())
							{
								TmpInfo.x1 = Convert.ToDouble(xmlReader.Value);
							}
						}
						break;

						case "d":
						{
							if (xmlReader.Read())
							{
								TmpInfo.d = Convert.ToDouble(xmlReader.Value);
							}
						}
						break;
						
	                    case "Correction":
						{
							if (xmlReader.Read())
							{
								TmpInfo.Correction	= Convert.ToDouble(xmlReader.Value);
							}
						}
						break;
	                    }
					}
				}
			}
		}
	}
}
