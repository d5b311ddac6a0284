/*
 * Singleton that exposes the web server address set in the Inspector, read-only.
 */
using UnityEngine;

public class App : Singleton<App> 
{
	[SerializeField]
	protected string m_WebServer;

	public string WebServer
	{
		get 
		{
			return m_WebServer;
		}
	}
}
