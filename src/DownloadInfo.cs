/*
 * Holds one download's client and file info; progress 0.456 shows as " 45%", and is empty without
 * a client.
 */
using UnityEngine;

public class DownloadInfo
{
	public int index;
	public WebClient www;
	public DeliverFileInfo info;
	
	public string getProgressText
	{
		get
		{
			if (this.www == null)
			{
				return string.Empty;
			}
			return string.Format("{0, 3}%", (int)(this.www.progress * 100f));
		}
	}
}
