/*
 * Downloads the asset bundle at url when the component starts and logs the file name, without
 * extension, of each scene it contains.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class AssetBundleScript : MonoBehaviour
{

    public string url;

    AssetBundle assetBundle;

    IEnumerator Start()
    {
        using (WWW www = new WWW(url))
        {
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log(www.error);
                yield break;
            }

            assetBundle = www.assetBundle;
            string[] scenePaths = assetBundle.GetAllScenePaths();
            foreach (string scenePath in scenePaths)
            {
                Debug.Log(Path.GetFileNameWithoutExtension(scenePath));
            }
            // Passing false frees the bundle's data but keeps any objects already loaded from it.
            assetBundle.Unload(false);
        }
    }
}
