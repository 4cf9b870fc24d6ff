using UnityEngine;
using System.Collections;
using LitJson;

namespace LanreTro
{
	#region Database Request

	/// <summary>
	/// Sends one platform call and hands the reply to this object as methodName + "Success"; the
	/// Connect reply also gives the session id, and a failed call goes to OnDatabaseFailed.
	/// </summary>
	public class DatabaseRequest : MonoBehaviour
	{
		WWW www;

		public string methodName;

		public void Request(string methodName, string URL)
		{
			this.methodName = methodName;
			www = new WWW(URL);
			StartCoroutine(WaitForResponse());
		}

		public IEnumerator WaitForResponse()
		{
			yield return www;

			if (!string.IsNullOrEmpty(www.error))
			{
				gameObject.SendMessage("OnDatabaseFailed", www.error);
			}
			else if (methodName == "Connect")
			{
				GetComponent<DesktopConnectionHelper>().SessionID = (string)JsonMapper.ToObject(www.text)["sid"];
				gameObject.SendMessage("OnConnectSuccess", www.text);
			}
			else
			{
				gameObject.SendMessage(methodName + "Success", www.text);
			}

			www.Dispose();
			Destroy(this);
		}
	}

	#endregion
}
