/*
 * Streaming assets folder path with a trailing slash, so relative file names can be appended
 * directly.
 */
using UnityEngine;

public class FileUtil
{
    public static string streamingAssetPath = Application.streamingAssetsPath + "/";

}
