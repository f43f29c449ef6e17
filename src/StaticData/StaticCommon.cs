/*
 * Static helpers that turn delimited table strings into arrays or point lists. Each one first
 * strips every space and then splits on the separator. The numeric variants throw on any entry
 * their Parse rejects.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

namespace StaticData
{
	//! 정적 데이터 일반 관련 클래스
	public class StaticCommon
	{
		// 더블 파싱
		public static double[] ParseToDoubleArray(string strTxt, char token)
		{
			// For example, "1, 2,3" split on ',' gives 1, 2 and 3. Split always returns at least
			// one entry, so an empty string yields one empty entry, which Double.Parse rejects
			// with a FormatException.
			strTxt = strTxt.Replace(" ", string.Empty);

			string[] split = strTxt.Split(token);
			if (split.Length > 0)
			{
				double[] v = new double[split.Length];

				for (int i=0; i < split.Length; i++)
				{
					v[i] = System.Double.Parse(split[i]);
				}

				return v;
			}

			return null;
		}

		// 정수 파싱
		public static int[] ParseToIntArray(string strTxt, char token)
		{
			strTxt = strTxt.Replace(" ", string.Empty);

			string[] split = strTxt.Split(token);
			if (split.Length > 0)
			{
				int[] v = new int[split.Length];

				for (int i=0; i < split.Length; i++)
				{
					v[i] = int.Parse(split[i]);
				}

				return v;
			}

			return null;
		}

		// 문자열 파싱
		public static string[] ParseToStringArray(string strTxt, char token)
		{
			strTxt = strTxt.Replace(" ", string.Empty);

			string[] split = strTxt.Split(token);
			if (split.Length > 0)
			{
				string[] v = new string[split.Length];

				for (int i=0; i < split.Length; i++)
				{
					// Entries are copied unchanged, so "a,,b" keeps an empty middle entry and an
					// empty input returns one empty string.
					v[i] = split[i];
				}

				return v;
			}

			return null;
		}
		
		// Long형 배열로 파싱
		public static long[] ParseToLongArray(string strTxt, char token)
		{
			strTxt = strTxt.Replace(" ", string.Empty);
			string[] split = strTxt.Split(token);
			if( split.Length > 0 )
			{
				long[] v = new long[ split.Length ];
				for( int i = 0; i < split.Length; i++ )
				{
					v[i] = System.Int64.Parse( split[ i ] );
				}
				return v;
			}
			return null;
		}
		///////////////////////////////////////////////////////////////////////////////////
		// 포인트형식으로 얻어옴
		public static void ParseToPoint(string strTxt, ref List<GameDefine.iPoint> arrPoint)
		{
			// Entries are comma-separated x:y pairs: "1:2, 3:4" appends (1,2) and then (3,4).
			// Parsing stops at the first entry without exactly two parts, and points added before
			// it are kept. The list is appended to, never cleared.
			strTxt = strTxt.Replace(" ", string.Empty);

			string[] split = strTxt.Split(',');
			if (split.Length > 0)
			{
				for (int i=0; i < split.Length; i++)
				{
					string[] split2 = split[i].Split (':');
					if (split2.Length != 2) {
						break;
					}

					GameDefine.iPoint p = new GameDefine.iPoint();
					p.x = int.Parse(split2[0]);
					p.y = int.Parse(split2[1]);
					arrPoint.Add (p);
				}
			}
		}
	}
}
