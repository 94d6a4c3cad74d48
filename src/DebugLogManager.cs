#region Using Directives
using UnityEngine;
#endregion Using Directives

public class DebugLogManager : MonoBehaviour
{
	#region Singleton
	public static DebugLogManager Instance;
	
	private bool instantiated;
	
	private void Awake()
	{
		if(Instance == null)
		{
			Instance = this;
			instantiated = true;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			if(!instantiated)
			{
				Destroy(gameObject);
			}
		}
	}
	#endregion Singleton
	
	private string log = "";
	
	private void OnEnable()
	{
		Application.logMessageReceived += HandleLog;
	}

	private void OnDisable()
	{
		Application.logMessageReceived -= HandleLog;
	}

	void HandleLog(string logString, string stackTrace, LogType type)
	{
		log = log + logString + "\n\n";
		
		//Limit to latest 10000 characters
		if(log.Length > 10000)
		{ 
			int count = log.Length - 10000; 
			log = log.Remove(0, count); 
		}
	}
	
	public void EmailLog()
	{
		string body = "Please attach a screenshot and include a description of the bug here:";
		body += "\n\n";
		body += "\n\n";
		body += "-----------------------------------------------------------\n";
		body += "START OF DEBUG LOG - PLEASE DO NOT EDIT\n\n";
		body += log;
		
		if(PlayerManager.Instance != null && PlayerManager.Instance.localPlayer != null && PlayerManager.Instance.localPlayer.seat != null)
		{
			body += "\n\n" +"Local Player = " + PlayerManager.Instance.localPlayer.seat.seatPosition;
		}
		else
		{
			body += "\n\n" + "Not in a game";
		}
		
		string btrMailAddress = "support@tilestudio.example";
		string emailSubject = MyEscapeURL("Tile Game Bug " + string.Format("v{0}.{1}.{2}",CONST.MAJOR_BUILD,CONST.MINOR_BUILD,CONST.REVISION_BUILD) + " ref:" + UnityEngine.Random.Range(0,9999));
		string emailBody = MyEscapeURL(body);
		Application.OpenURL("mailto:"+ btrMailAddress + "?subject=" + emailSubject + "&body=" + emailBody);
	}
	
	private string MyEscapeURL (string url)
	{
		return WWW.EscapeURL(url).Replace("+","%20");
	}
}
