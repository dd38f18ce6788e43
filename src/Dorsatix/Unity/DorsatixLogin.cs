using UnityEngine;
using System.Collections;
using Newtonsoft.Json;
using System;
using System.Security.Cryptography;
using System.Text;

namespace Dorsatix.Unity
{
	/// <summary>
	/// Signs the player up or in with the account service and hands the raw reply text to the
	/// caller. A scene object named DorsatixSDK carrying this component must exist, and its Start
	/// must have run before Login.
	/// </summary>
	public class DorsatixLogin : MonoBehaviour {
		private const string urlLoginAuth = "https://secure.auth-service.example/MB_AUTH_WS/authReq.asmx/LoginAuth";
		private const string dorsatixInfoAuth = "https://secure.auth-service.example/MB_AUTH_WS/authReq.asmx/InfoAuth";
		private const string dorsatixInfoAuth2 = "https://secure.auth-service.example/MB_AUTH_WS/authReq.asmx/InfoAuthPage";
		private static string action;
		private static string gamecd;
		private static string accttype;
		private static string game_key;
		private static string account;
		private static string pwd;
		private static string gameuid = "0";
		private static string devicetype = "0";
		private static string devicename = "0";
		private static string devicever = "0";
		private static string imei = "0";
		private static string openid = "0";
		private static string clientver = "0";
		private static string clientip = "0";
		private static string datetime;
		private static string token;
		private static string signature;
		private static DorsatixLoginCallback mlc;
		private const string obj_name = "DorsatixSDK";
		public GameObject temp0;
		
		public static void Login(string mGamecd, string mAccttype, string mGame_key, Action<string> callback) {
			gamecd = mGamecd;
			accttype = mAccttype;
			game_key = mGame_key;
			// Found by its component, not by name: the hidden quad that createObj makes has the same
			// name.
			DorsatixLogin dorsatix = FindObjectOfType<DorsatixLogin>();
			createObj();
			// Each Login replaces the callback, so only the latest caller receives the reply.
			mlc.LoginCallback = callback;
			dorsatix.httpPost();
		}
		
		private static void createObj() {
			// The callback holder is built once and reused by later logins.
			if (mlc != null) {
				return;
			}
			float scale = 0;
			GameObject gameObject = GameObject.CreatePrimitive(PrimitiveType.Quad);
			gameObject.name = obj_name;
			gameObject.GetComponent<Renderer>().enabled = false;
			gameObject.AddComponent<DorsatixLoginCallback>();
			gameObject.transform.localScale = new Vector3(scale, scale, scale);
			mlc = gameObject.GetComponent<DorsatixLoginCallback>();
		}
		
		private static void setDevicetype() {
			devicetype = "20";
		}
		
		private static void setDevicename() {
			devicename = SystemInfo.deviceName;
		}
		
		private static void setDevicever() {
			devicever = SystemInfo.operatingSystem;
		}
		
		private static void setImei() {
			imei = SystemInfo.deviceUniqueIdentifier;
		}
		
		private static void setOpenid() {
			openid = "0";
		}
		
		private static void setClientip() {
			clientip = Network.player.ipAddress;
		}
		
		private static void setDatetime() {
			// The time is UTC plus 8 hours, so 23:30 UTC becomes 07:30 the next day.
			datetime = System.DateTime.UtcNow.AddHours(8).ToString("yyyy-MM-dd HH:mm:ss");
		}

		private static void setSignature() {
			setDatetime();
			// The fields are joined in this order with no separators. Changing the order or any
			// field changes the hash.
			string strToEncrypt = action + gamecd + accttype + account + game_key + datetime;
			signature = getMD5(strToEncrypt);
		}
		
		static string getMD5(string strToEncrypt)
		{
			UTF8Encoding ue = new UTF8Encoding();
			byte[] bytes = ue.GetBytes(strToEncrypt);
			
			// hash bytes
			MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
			byte[] hashBytes = md5.ComputeHash(bytes);
			
			// Convert the hash bytes to a string (base 16)
			string hashString = "";
			
			for (int i = 0; i < hashBytes.Length; i++)
			{
				// Each byte becomes two lowercase hex digits, so 0x0a gives "0a".
				hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
			}
			
			return hashString.PadLeft(32, '0');
		}

		public class DorsatixLoginJsonResult {
			public string result_code { get; set; }
			public string result_str { get; set; }
			public string account { get; set; }
			public string userno { get; set; }
			public string token { get; set; }
		}
		
		private void httpPost() {
			//客戶自訂的action，1為註冊、2為登入
			if (account == string.Empty) {
				action = "1"; //註冊
			} else {
				action = "2"; //登入
			}
			setDatetime();
			// setSignature sets datetime again itself, so the posted datetime is the one that was
			// signed.
			setSignature();
			//build the data that we will put into our request
			WWWForm PostData = new WWWForm();
			PostData.AddField("action", action);
			PostData.AddField("gamecd", gamecd);
			PostData.AddField("accttype", accttype);
			PostData.AddField("account", account);
			PostData.AddField("pwd", pwd);
			PostData.AddField("gameuid", gameuid);
			PostData.AddField("devicetype", devicetype);
			PostData.AddField("devicename", devicename);
			PostData.AddField("devicever", devicever);
			PostData.AddField("imei", imei);
			PostData.AddField("openid", openid);
			PostData.AddField("clientver", clientver);
			PostData.AddField("clientip", clientip);
			PostData.AddField("datetime", datetime);
			PostData.AddField("token", token);
			PostData.AddField("signature", signature);
			WWW www = new WWW(urlLoginAuth, PostData);
			StartCoroutine(WaitForRequest(www));
		}
		
		//start our coroutine which will wait till we are done processing the our response
		private IEnumerator WaitForRequest(WWW www) {
			//wait for the response from Webservice
			yield return www;
			//check for any errors
			if (www.error == null) {
				DorsatixLoginJsonResult resultObj = JsonConvert.DeserializeObject<DorsatixLoginJsonResult>(www.text);
				// Only a successful registration saves the account, so the next Start signs in
				// with action 2 instead.
				if (resultObj.result_code.Equals("0") && action == "1") {
					//表示註冊成功
					account = resultObj.account;
					DorsatixPlayerPrefs.setString("dorsatixAccount", account);
				}
				mlc.LoginCallback(www.text);
			} else {
				mlc.LoginCallback(www.error);
			}
		}

		
		// Use this for initialization
		void Start () {
			//看有沒有存在本機過的帳號資訊
			account = DorsatixPlayerPrefs.getString("dorsatixAccount", string.Empty);
			pwd = string.Empty;
			setDevicetype();
			setDevicename();
			setDevicever();
			setImei();
			setOpenid();
			setClientip();
			token = string.Empty;
		}
		
		// Update is called once per frame
		void Update () {
		
		}
	}
}
