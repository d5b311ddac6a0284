/*
 * Fetches a named, versioned asset bundle from the app's web server, instantiates its main asset
 * under this object's transform, and reports the outcome through a callback. Go skips the work
 * when the same name and version are already instantiated. Otherwise it tears down the previous
 * scene and bundle and starts the DownloadAndPlay coroutine. Both branches load through Unity's
 * cache-or-download loader. Only the uncached branch pauses tracking and shows measured progress;
 * the cached branch shows fixed progress steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DownloadAssetBundleAndPlay : MonoBehaviour
{
    private const string ASSET_BUNDLE_FOLDER = "asset_bundles";

    [SerializeField]
    protected bool m_ForceDownload = false;

    /// <summary>
    /// Called with true once the scene is instantiated, or with false when the download fails.
    /// </summary>
    public delegate void AssetDownloaded(bool success);
    /// <summary>
    /// Go stores this and the coroutine reads it only at the end, so a coroutine still running from
    /// an earlier Go reports to the newer callback.
    /// </summary>
    protected AssetDownloaded m_AssetDownloadedCallback;

    protected GameObject m_SceneParent;
    protected AssetBundle m_LoadedBundle;

    /// <summary>
    /// Holds Time.time at the start of an uncached download, then the seconds it took; nothing
    /// outside this field reads it.
    /// </summary>
    private float timeSpent;

    public string AssetBundleName { get; protected set; }
    public int AssetBundleVersion { get; protected set; }

    public void Clear()
    {
        if(m_SceneParent != null)
        {
            GameObject.DestroyImmediate(m_SceneParent);
        }

        if(m_LoadedBundle != null)
        {
            // Unload(true) also destroys objects that were loaded from the bundle, not only the
            // bundle's data.
            m_LoadedBundle.Unload(true);
        }
    }

    public void Go(string assetBundleName, int assetBundleVersion, AssetDownloaded assetDownloadedCallback)
    {
        // Only a live scene with the same name and version stops the request. After a failed
        // download there is no scene, so a retry of the same bundle goes ahead.
        if(m_SceneParent != null
           && assetBundleName == AssetBundleName
           && assetBundleVersion == AssetBundleVersion)
        {
            return;
        }

        // Destroy is deferred to the end of the frame; the field keeps its reference until the
        // coroutine assigns the new scene.
        GameObject.Destroy(m_SceneParent);
        // The earlier bundle is unloaded, so that it or another one can be loaded again.
        if(m_LoadedBundle != null)
        {
            m_LoadedBundle.Unload(true);
        }

        m_AssetDownloadedCallback = assetDownloadedCallback;

        AssetBundleName = assetBundleName;
        AssetBundleVersion = assetBundleVersion;

        StartCoroutine(DownloadAndPlay());
    }

    private IEnumerator DownloadAndPlay()
    {
        // Example: a server value S and a bundle named "my scene" give S/asset_bundles/my%20scene,
        // because EscapeUriString encodes the space but leaves slashes alone.
        string assetBundleURL = string.Format("{0}/{1}/{2}",
                                              Singleton<App>.Instance.WebServer,
                                              ASSET_BUNDLE_FOLDER,
                                              Uri.EscapeUriString(AssetBundleName));

        GameObject sceneObj = null;

        // The cache check only chooses the UI behaviour. Both branches call
        // LoadFromCacheOrDownload, which reads the stored copy when that version is cached.
        if(!m_ForceDownload && Caching.IsVersionCached(assetBundleURL, AssetBundleVersion))
        {
            Singleton<GUI_InteractionManager>.Instance.ShowProgress(true);

            // Progress here follows fixed steps rather than measurement: 0.1, then 0.22 while
            // loading, then 0.45, 0.7 and 0.95 between 0.2 second waits.
            Singleton<GUI_InteractionManager>.Instance.UpdateProgress(0.1f);

            WWW assetBundleWWW = WWW.LoadFromCacheOrDownload(assetBundleURL, AssetBundleVersion);
            while(!assetBundleWWW.isDone)
            {
                yield return new WaitForSeconds(0.2f);
                Singleton<GUI_InteractionManager>.Instance.UpdateProgress(0.22f);
            }

            m_LoadedBundle = assetBundleWWW.assetBundle;
            // The main asset is loaded by its name and cast. A main asset that is not a GameObject
            // leaves sceneObj null.
            sceneObj = m_LoadedBundle.Load(m_LoadedBundle.mainAsset.name) as GameObject;

            Singleton<GUI_InteractionManager>.Instance.UpdateProgress(0.45f);
            yield return new WaitForSeconds(0.2f);

            Singleton<GUI_InteractionManager>.Instance.UpdateProgress(0.7f);
            yield return new WaitForSeconds(0.2f);

            Singleton<GUI_InteractionManager>.Instance.UpdateProgress(0.95f);

            Singleton<GUI_InteractionManager>.Instance.ShowProgress(false);
        }
        else
        {
            Debug.Log("AssetBundle was not cached before");
            timeSpent = Time.time;

            // Tracking is paused for the download and resumed only after the bundle has loaded and
            // the bar is hidden.
            Singleton<NorvanorTrackingManager>.Instance.StopTracking();

            WWW assetBundleWWW = WWW.LoadFromCacheOrDownload(assetBundleURL, AssetBundleVersion);

            Singleton<GUI_InteractionManager>.Instance.ShowProgress(true);

            while(!assetBundleWWW.isDone)
            {
                yield return new WaitForSeconds(0.2f);
                Singleton<GUI_InteractionManager>.Instance.UpdateProgress(assetBundleWWW.progress);
            }

            // A failed download gives no bundle: hiding the bar resumes tracking, and the caller
            // hears of it.
            if(!string.IsNullOrEmpty(assetBundleWWW.error))
            {
                Debug.LogWarning("Failed to download asset bundle " + AssetBundleName);
                Singleton<GUI_InteractionManager>.Instance.ShowProgress(false);

                if(m_AssetDownloadedCallback != null)
                {
                    m_AssetDownloadedCallback(false);
                }
                yield break;
            }

            m_LoadedBundle = assetBundleWWW.assetBundle;
            sceneObj = m_LoadedBundle.Load(m_LoadedBundle.mainAsset.name) as GameObject;

            Singleton<GUI_InteractionManager>.Instance.ShowProgress(false);

            // Example: a download that started at Time.time 10.0 and ended at 13.5 leaves
            // timeSpent at 3.5 seconds.
            timeSpent = Time.time - timeSpent;

            Singleton<NorvanorTrackingManager>.Instance.StartTracking();
        }

        m_SceneParent = GameObject.Instantiate(sceneObj) as GameObject;

        // Local position, rotation and scale are captured before reparenting and reapplied after
        // it. Assigning parent keeps world values, so without this the prefab's authored offsets
        // would be lost instead of becoming offsets from this object.
        Quaternion localRot = m_SceneParent.transform.localRotation;
        Vector3 localPos = m_SceneParent.transform.localPosition;
        Vector3 localScale = m_SceneParent.transform.localScale;

        m_SceneParent.transform.parent = transform;
        m_SceneParent.transform.localPosition = localPos;
        m_SceneParent.transform.localRotation = localRot;
        m_SceneParent.transform.localScale = localScale;


        // Once the scene is parented, the first handler of this type found in it gets its OnEnable
        // called directly.
        AlmeviaTrackableEventHandler almeviaTrackableEvHndlr = m_SceneParent.GetComponentInChildren<AlmeviaTrackableEventHandler>();
        if(almeviaTrackableEvHndlr != null)
        {
            almeviaTrackableEvHndlr.OnEnable();
        }

        // Success is reported only after instantiation and parenting are done.
        if(m_AssetDownloadedCallback != null)
        {
            m_AssetDownloadedCallback(true);
        }
    }
}
