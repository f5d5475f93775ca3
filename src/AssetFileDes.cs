/*
 * Immutable record of a file's name, MD5 text and length; only the constructor sets them.
 */
using UnityEngine;

public class AssetFileDes{

	public string fileName { get; private set; }
    public string md5 { get; private set; }
    public int length { get; private set; }

    public AssetFileDes(string fileName, string md5, int length)
    {
        this.fileName = fileName;
        this.md5 = md5;
        this.length = length;
    }
}
