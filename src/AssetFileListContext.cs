/*
 * Serializable list of asset file entries, each pairing a version number with an asset name and a
 * URI.
 */
using System.Collections.Generic;
using CielaSpike;
using system;

[System.Serializable]
public class AssetFileListContext
{
	public class AssetFileInfo
	{
		public uint version;
		public string assetname;
		public string uri;
	}

	public List<AssetFileInfo> datatable = new List<AssetFileInfo>();
}
