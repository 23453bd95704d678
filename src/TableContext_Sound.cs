/*
 * Serializable sound table; each node has an index, a category, two filenames, a roop value and a
 * volume.
 */
using System.Collections.Generic;

[System.Serializable]
public class TableContext_Sound
{
	public class Node
	{
		public int idx;
		public string category;
		public string filename1;
		public string filename2;
		public int roop;
		public float volume;
	}

	public List<Node> sound_list = new List<Node>();
}
