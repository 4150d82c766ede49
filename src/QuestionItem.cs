/*
 * Holds one four-option question in serializable string fields. Its properties parse the number
 * and the 1-based correct answer and build the option list, and the check methods compare an
 * option's text or 0-based index against Answer minus one.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class QuestionItem
{
	public string id;
	public string ontent;
	public string answer;
	public string answer1;
	public string answer2;
	public string answer3;
	public string answer4;

	//序号
	public int ID { get { return int.Parse(id); } }
	//题目内容
	public string Content { get { return ontent; } }
	//正确答案的序号(1~4)
	public int Answer { get { return int.Parse(answer); } }

	public List<string> Answers
	{
		get
		{
			var answerList = new List<string>();
			answerList.Add(answer1);
			answerList.Add(answer2);
			answerList.Add(answer3);
			answerList.Add(answer4);
			return answerList;
		}
	}

	/// <summary>
	/// 根据选项值检查对错
	/// </summary>
	public bool CheckRightByValue(string value)
	{
		int index = FindIndexByValue(value);
		return CheckRightByIndex(index);
	}

	/// <summary>
	/// 根据选项下标(0~3)检查对错
	/// </summary>
	public bool CheckRightByIndex(int index)
	{
		// For example, answer "3" makes only index 2 right, and the -1 from an unmatched value
		// fails for any Answer from 1 to 4.
		return index == Answer - 1;
	}

	/// <summary>
	/// 通过值查找下标(找不到返回-1)
	/// </summary>
	public int FindIndexByValue(string value)
	{
		// IndexOf returns the first match, so duplicate option texts resolve to the lowest index.
		return Answers.IndexOf(value);
	}
}
