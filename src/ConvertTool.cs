/*
 * Formats large numbers as short strings with unit suffixes. ConvertGold resets the shared
 * Recur_Count, RecursiveGoldData divides by 1000 at each step while counting the steps, and the
 * count then picks the suffix from Gold_List.
 */
using UnityEngine;
using System.Collections.Generic;


public class ConvertTool : MonoSingleton<ConvertTool>
{
	public int Recur_Count;
	public List<string> Gold_List = new List<string>();
	public List<string> Weight_List = new List<string>();

	void Awake()
	{
		Recur_Count = 0;		
		Gold_List.Add(string.Empty);
		Gold_List.Add("K");
		Gold_List.Add("M");
		Gold_List.Add("B");
		Gold_List.Add("KB");
		Gold_List.Add("MB");
		Gold_List.Add("BB");
		Gold_List.Add("KBB");
		Gold_List.Add("MBB");
		Gold_List.Add("BBB");
		
		Weight_List.Add("G");
		Weight_List.Add("KG");
		Weight_List.Add("T");
		Weight_List.Add("KT");
	}

	// Use this for initialization
	void Start ()
	{
	
	}

	/// <summary>
	/// Example: 1234567 becomes about 1234.567 and then 1.234567 with a count of 2, giving "1.23M";
	/// values under 1000 come back unformatted, as in "999".
	/// </summary>
	public string ConvertGold(double _data)
	{		
		Recur_Count = 0;
		string aResult = RecursiveGoldData(_data);		
		return aResult + Gold_List[Recur_Count];
	}

	/// <summary>
	/// Gives the same result as ConvertGold, using the Gold_List suffixes.
	/// </summary>
	public string ConvertWeight(double _data)
	{
		Recur_Count = 0;		
		return ConvertGold(_data);		
	}

	public string RecursiveGoldData(double _data)
	{
		double aResult = _data;
		if(aResult >= 1000)
		{
			aResult *= 0.001f;
			Recur_Count += 1;
			// Past the last suffix, the count is clamped to it and the current value, still 1000
			// or more, is printed with the suffix BBB.
			if(Recur_Count >= Gold_List.Count)
			{
				Recur_Count = Gold_List.Count - 1;
				return string.Format("{0:0.00}", _data);				
			}
			else
				return RecursiveGoldData(aResult);
		}
		else
		{		
			if(Recur_Count == 0)
				return _data.ToString();
			else
				return string.Format("{0:0.00}", _data);
		}
	}

	public string RecursiveWeightData(double _data)
	{
		double aResult = _data;
		if(aResult >= 1000)
		{
			aResult *= 0.001f;
			Recur_Count += 1;
			if(Recur_Count >= Weight_List.Count)
			{
				Recur_Count = Weight_List.Count - 1;
				return string.Format("{0:0.00}", _data);				
			}
			else
				return RecursiveWeightData(aResult);
		}
		else
		{		
			if(Recur_Count == 0)
				return _data.ToString();
			else
				return string.Format("{0:0.00}", _data);
		}
	}

	
}
