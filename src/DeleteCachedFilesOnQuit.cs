/*
 * When the application quits, deletes every .mp4 file found anywhere under the parent of the
 * persistent data folder, printing each file before removing it.
 */
using System.IO;
using UnityEngine;

public class DeleteCachedFilesOnQuit : MonoBehaviour {
    private void OnApplicationQuit() {
        // The trailing "/../" climbs one level, so the search also covers folders that sit beside
        // persistentDataPath.
        string assetPath = Application.persistentDataPath + "/../";
        var dir = new DirectoryInfo(assetPath);
        var info = dir.GetFiles("*.mp4", SearchOption.AllDirectories);
        foreach (FileInfo f in info)
        {
            print(f);
            File.Delete(f.FullName);
        }
    }
}
