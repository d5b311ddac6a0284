// Stand-in for Unity's WWW downloads, asset bundles and the bundle cache.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Reads http(s):// through HttpClient and file:// from disk, in the background.
    /// </summary>
    public sealed class WWW
    {
        private static readonly HttpClient m_Client = new HttpClient();
        private readonly Task m_Task;
        private long m_Read, m_Length = -1;
        private string m_CacheFile;

        public string url { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public bool isDone { get { return m_Task.IsCompleted; } }
        public float progress { get { return isDone ? 1f : m_Length > 0 ? (float)m_Read / m_Length : 0f; } }

        public WWW(string url) : this(url, null)
        {
        }

        private WWW(string url, string cacheFile)
        {
            this.url = url;
            m_CacheFile = cacheFile;
            m_Task = Task.Run(Load);
            Host.m_Pending.Add(m_Task);
        }

        private async Task Load()
        {
            try
            {
                Stream stream;
                if (m_CacheFile != null && File.Exists(m_CacheFile))
                {
                    stream = File.OpenRead(m_CacheFile);
                    m_Length = stream.Length;
                }
                else if (url.StartsWith("file://"))
                {
                    stream = File.OpenRead(url.Substring("file://".Length));
                    m_Length = stream.Length;
                }
                else
                {
                    HttpResponseMessage response = await m_Client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead);
                    if (!response.IsSuccessStatusCode)
                    {
                        error = string.Format("{0} {1}", (int)response.StatusCode, response.ReasonPhrase);
                        return;
                    }
                    m_Length = response.Content.Headers.ContentLength ?? -1;
                    stream = await response.Content.ReadAsStreamAsync();
                }
                using (stream)
                using (MemoryStream memory = new MemoryStream())
                {
                    byte[] buffer = new byte[8192];
                    int n;
                    while ((n = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                    {
                        memory.Write(buffer, 0, n);
                        m_Read += n;
                    }
                    bytes = memory.ToArray();
                }
                if (m_CacheFile != null && !File.Exists(m_CacheFile))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(m_CacheFile));
                    File.WriteAllBytes(m_CacheFile, bytes);
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public AudioClip GetAudioClip(bool threeD)
        {
            // Ignores threeD and the downloaded bytes. The clip only carries the file name from
            // the URL path, while Unity builds the clip's audio from the downloaded data.
            return new AudioClip { name = Path.GetFileNameWithoutExtension(new Uri(url).LocalPath) };
        }

        public AssetBundle assetBundle
        {
            get { return error == null && bytes != null ? AssetBundle.Open(bytes) : null; }
        }

        /// <summary>
        /// Loads the bundle from the cache when this url and version are stored, else downloads
        /// it and stores it.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url, Caching.FileFor(url, version));
        }
    }

    public static class Caching
    {
        internal static string FileFor(string url, int version)
        {
            string key = Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(url)));
            return Path.Combine(Application.persistentDataPath, "UnityCache", key + "_" + version);
        }

        public static bool IsVersionCached(string url, int version)
        {
            return File.Exists(FileFor(url, version));
        }
    }

    /// <summary>
    /// A bundle is plain text: its first line names its main asset, a GameObject of that name.
    /// As in Unity, a bundle can't be loaded while one with the same asset is loaded.
    /// </summary>
    public sealed class AssetBundle : Object
    {
        private static readonly HashSet<string> m_Loaded = new HashSet<string>();
        private readonly GameObject m_MainAsset;

        static AssetBundle()
        {
            Host.SceneReset += () => m_Loaded.Clear();
        }

        private AssetBundle(string asset)
        {
            m_MainAsset = new GameObject(asset);
            Host.m_Objects.Remove(m_MainAsset);
        }

        internal static AssetBundle Open(byte[] bytes)
        {
            string first = System.Text.Encoding.UTF8.GetString(bytes).Split('\n')[0].Trim();
            if (!m_Loaded.Add(first))
            {
                Debug.LogError("The asset bundle can't be loaded because another one with the same files is already loaded");
                return null;
            }
            return new AssetBundle(first);
        }

        public Object mainAsset { get { return m_MainAsset; } }

        public Object Load(string name)
        {
            return m_MainAsset && m_MainAsset.name == name ? m_MainAsset : null;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                Host.Destroy(m_MainAsset);
            }
            m_Loaded.Remove(m_MainAsset.name);
            Host.Destroy(this);
        }
    }
}
