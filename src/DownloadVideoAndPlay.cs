/*
 * Keeps one versioned movie and its separate audio track on disk under persistent data, named
 * name_version with .ogg for video and .mp3 for audio. When the movie file is missing or a
 * download is forced, it fetches both from the web server after deleting older versions of the
 * same movie. Either way it then points the movie texture at the file and sets its audio clip.
 * MovieName and MovieVersion must be set before Go, because every path is built from them.
 * StartTimer and StopTimer bracket a viewing and send the whole seconds to the analytics manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class DownloadVideoAndPlay : MonoBehaviour
{
    protected const string MOVIE_FOLDER = "downloaded_movies";

    [SerializeField]
    protected MobileMovieTexture m_MobMovTex;
    [SerializeField]
    protected string m_MovieName;
	
	[SerializeField]
	protected bool m_ForceDownload = false;
	
	private float timeSpent;
	
    public string MovieName
    {
        get { return m_MovieName; }
        set { m_MovieName = value; }
    }

    public string MovieVersion { get; set; }

    public delegate void VideoDownloaded(bool success);
    protected VideoDownloaded m_VideoDownloadedCallback;

    public void Go(VideoDownloaded videoDownloadedCallback)
    {
        m_VideoDownloadedCallback = videoDownloadedCallback;
        StartCoroutine(DownloadAndPlay());
    }
	
	public void StartTimer()
	{
		timeSpent = Time.time;
	}
	
	/// <summary>
	/// StartTimer must run first; StopTimer turns the stored start time into elapsed seconds and
	/// truncates them. Example: 12.9 seconds are logged as 12.
	/// </summary>
	public void StopTimer()
	{
		timeSpent = Time.time - timeSpent;
		Singleton<AnalyticsManager>.Instance.LogVideoViewedTime(gameObject.GetComponent<TrackableEventHandlerForVideo>().getMovieName(), (int)timeSpent);
	}

    private IEnumerator DownloadAndPlay()
    {
		string movieDir = string.Format("{0}/{1}", Application.persistentDataPath, MOVIE_FOLDER);
		// Example: movie "intro" with version "3" gives intro_3.ogg, and GetAudioName gives
		// intro_3.mp3 in the same folder.
		string fullMovieName = string.Format("{0}_{1}.ogg", MovieName, MovieVersion);
		string movieFilePath = string.Format("{0}/{1}", movieDir, fullMovieName);	
		string audioFilePath = string.Format("{0}/{1}", movieDir, GetAudioName());

        Debug.Log("File path: " + movieFilePath);

        // Only the movie file is checked. A present movie whose audio file is missing still takes
        // the cached branch, which reads audio from disk.
        if(!File.Exists(movieFilePath) || m_ForceDownload)
        {
			// Older versions are removed before the download starts, so they are gone even if the
			// download then fails.
			DeleteExistingVersion();
			
			Singleton<NorvanorTrackingManager>.Instance.StopTracking();
			
            Debug.Log(m_MovieName + " is not cached, downloading");
			
			Singleton<GUI_InteractionManager>.Instance.ShowProgress(true);
			float downloadTime = Time.time;
			
            WWW wwwVid = new WWW(Singleton<App>.Instance.WebServer + "/videos/" + Uri.EscapeUriString(fullMovieName));
			WWW wwwAud = new WWW(Singleton<App>.Instance.WebServer + "/videos/" + Uri.EscapeUriString(GetAudioName()));
			Debug.Log("Movie url: " + wwwVid.url);

			// Both requests run at once, and progress is their mean. Example: a finished video and
			// a half-done audio show 0.75.
			while(!wwwVid.isDone || !wwwAud.isDone)
			{
				yield return null;
				
				Singleton<GUI_InteractionManager>.Instance.UpdateProgress((wwwVid.progress + wwwAud.progress)*0.5f);
			}

			
			
			// If either file fails, nothing is written, hiding the progress resumes tracking and the
			// callback reports the failure.
			if(!string.IsNullOrEmpty(wwwVid.error) || !string.IsNullOrEmpty(wwwAud.error))
			{
				Debug.LogWarning("Failed to download video");
				Singleton<GUI_InteractionManager>.Instance.ShowProgress(false);

				if(m_VideoDownloadedCallback != null)
				{
					m_VideoDownloadedCallback(false);
				}
				yield break;
			}
			else
			{
				downloadTime = Time.time - downloadTime;
				
				Debug.Log("Movie downloaded in " + (int)downloadTime + " secs");
				
				Singleton<AnalyticsManager>.Instance.LogVideoDownloaded(
				gameObject.GetComponent<TrackableEventHandlerForVideo>().getMovieName(),
				(int)downloadTime);
				
				// save the file in this app installation
				if(!Directory.Exists(movieDir))
				{
					Directory.CreateDirectory(movieDir);
				}
				else
				{
					CheckAndMakeSpace();
				}
				// Video is written first, then audio. The clip is then taken from the downloaded
				// audio in memory rather than read back from disk.
				File.WriteAllBytes(movieFilePath, wwwVid.bytes);
				File.WriteAllBytes(audioFilePath, wwwAud.bytes);
				
				m_MobMovTex.audio.clip = wwwAud.GetAudioClip(false);
				// The clip is named after the audio file so that the cached branch can later tell
				// whether the loaded clip belongs to this version.
				m_MobMovTex.audio.clip.name = GetAudioName();
				
				Debug.Log("Movie written to " + movieFilePath);
				
				Singleton<GUI_InteractionManager>.Instance.ShowProgress(false);
				Singleton<NorvanorTrackingManager>.Instance.StartTracking();
			}
        }
        else
        {
			
            Debug.Log("Movie was cached before");
			
			// if the exist audio is missing, as after a restart, or different, reload it from disk.
			if(m_MobMovTex.audio.clip == null || m_MobMovTex.audio.clip.name != GetAudioName())
			{
				WWW wwwAudLocal = new WWW("file://"+audioFilePath);
				yield return wwwAudLocal;
				m_MobMovTex.audio.clip = wwwAudLocal.GetAudioClip(false);
				m_MobMovTex.audio.clip.name = GetAudioName();
			}
        }
		
		// Both branches reach this point, so the texture gets the absolute path whether the movie
		// was just written or was already present.
		m_MobMovTex.AbsolutePath = movieFilePath;
		
		if(m_VideoDownloadedCallback != null)
		{
			m_VideoDownloadedCallback(true);
		}
    }

    private string GetAudioName()
	{
        string fileName = m_MovieName + "_" + MovieVersion + ".mp3";
        Debug.Log("Audio file name: " + fileName);

        return fileName;
    }

	/// <summary>
	/// Removes this movie's stored files of other versions; the current version's files stay.
	/// </summary>
	private void DeleteExistingVersion()
	{
		string movieDir = string.Format("{0}/{1}", Application.persistentDataPath, MOVIE_FOLDER);
		if(!Directory.Exists(movieDir))
		{
			return;
		}

		string currentName = string.Format("{0}_{1}", MovieName, MovieVersion);
		foreach(string file in Directory.GetFiles(movieDir, MovieName + "_*"))
		{
			string extension = Path.GetExtension(file);
			// Files matching name_* are kept when their base name equals the current name_version;
			// any other .ogg or .mp3 among them is deleted. Example: with intro_3 current,
			// intro_2.ogg and intro_2.mp3 go and intro_3.ogg stays.
			if(Path.GetFileNameWithoutExtension(file) != currentName && (extension == ".ogg" || extension == ".mp3"))
			{
				Debug.Log("Deleting old version " + file);
				File.Delete(file);
			}
		}
	}
	
	private void CheckAndMakeSpace()
	{
		
	}
}
