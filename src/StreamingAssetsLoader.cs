/*
 * Loads every asset of type T from an AssetBundle in StreamingAssets. It uses a web request, so
 * the same path form works on platforms where the folder is not a plain directory.
 */
using UnityEngine;
using System.IO;
using Cysharp.Threading.Tasks;
using UnityEngine.Networking;

public class StreamingAssetsLoader
{
    public static async UniTask<T[]> LoadAssetsFromBundle<T>(string bundlePath) where T : Object
    {
        string path = Path.Combine(Application.streamingAssetsPath, bundlePath);
        T[] assets = null;
        AssetBundle bundle = null;
        using (var request = UnityWebRequestAssetBundle.GetAssetBundle(path))
        {
            await request.SendWebRequest();

            if (request.result == UnityWebRequest.Result.Success)
            {
                bundle = DownloadHandlerAssetBundle.GetContent(request);
                // LoadAllAssets returns only the assets whose type matches T.
                assets = bundle.LoadAllAssets<T>();
            }
            else
            {
                // When the request fails, the error is logged, assets stays null, and null is
                // returned.
                Debug.LogError(request.error);
            }
        }
        if (bundle != null)
        {
            // Unloading with false frees the bundle but keeps the assets already loaded, so the
            // returned objects stay usable.
            bundle.Unload(false);
        }

        return assets;
    }
}
