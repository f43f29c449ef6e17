using System.Collections.Generic;
using System;
using GameDefine;

namespace StaticData
{
	//! 오늘의 단어: _wordMission 의 0 번은 단어 번호, 1-5 번은 모은 글자, 6 번은 뽑은 날.
	public class WordMission
	{
		public static WordMission Instance = new WordMission();

		List<string> m_arrWord = new List<string>();

		//! <Table1><Word>SWORD</Word></Table1> 행들, 처음 쓸 때 한 번 읽는다.
		public void Load()
		{
			if (m_arrWord.Count > 0)
			{
				return;
			}

			foreach (Dictionary<string, string> row in TableLoader.Read("Tables/WordMission"))
			{
				m_arrWord.Add(TableLoader.Get(row, "Word").Trim());
			}
		}

		private static int Today()
		{
			return (int)(DateTime.Now.Date - new DateTime(2000, 1, 1)).TotalDays;
		}

		// On a new day the word changes and the WORD mission starts again.
		private void CheckNewDay()
		{
			if (Define._wordMission.At(6) == Today())
			{
				return;
			}

			SelectNewWord();
			Define._wordMission.SetAt(6, Today());
			Define.Instance.save_information("Bz", false);

			iMission info = MissionTable.Instance.GetInfo[(int)MissionTable.EventType.WORD];
			info.SetCount(0);
			info.SetState(iMission.eState.Going);
		}

		public string GetCurrentWord()
		{
			Load();
			CheckNewDay();
			return m_arrWord[Define._wordMission.At(0) % m_arrWord.Count];
		}

		public int GetCurrentWordEnableCount()
		{
			int len = GetCurrentWord().Length;
			int count = 0;
			for (int i = 1; i <= len; i++)
			{
				if (Define._wordMission.At(i) > 0)
				{
					count++;
				}
			}
			return count;
		}

		// Marks the first uncollected position holding c.
		public void SetCollectWord(char c)
		{
			string word = GetCurrentWord();
			for (int i = 0; i < word.Length; i++)
			{
				if (word[i] == c && Define._wordMission.At(i + 1) == 0)
				{
					Define._wordMission.SetAt(i + 1, 1);
					Define.Instance.save_information("Bz", false);
					return;
				}
			}
		}

		// Another word than the current one, with its letters cleared.
		public void SelectNewWord()
		{
			int cur = Define._wordMission.At(0);
			int next = UnityEngine.Random.Range(0, m_arrWord.Count - 1);
			if (next >= cur)
			{
				next++;
			}
			Define._wordMission.SetAt(0, next);
			for (int i = 1; i <= 5; i++)
			{
				Define._wordMission.SetAt(i, 0);
			}
		}
	}
}
