/*
 * One-shot component that downloads a URL with WWW and writes the bytes under
 * Application.persistentDataPath, using the URL's file name. It reports the result to its own
 * GameObject with SendMessage and then removes itself. Package downloads also report progress
 * every 0.1 s until they finish.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;

namespace LanreTro
{
	#region Download Request
	
	
	public class DownloadRequest : MonoBehaviour
	{
		
		WWW www;
		string filename;
		string url;
		
		
		public string methodName;
		
		public void Request(string methodName,string URL)
		{

			this.methodName = methodName;
			url = URL;

			// The last path segment names the saved file: ".../files/pack.zip" is saved as
			// "pack.zip", overwriting any earlier file with that name.
			filename = Path.GetFileName(URL);

			www = new WWW(URL);
			StartCoroutine(WaitForResponse());

			if(methodName == "DownloadPackage")
			{
				InvokeRepeating("Progress", 0.1f, 0.1f);
			}



		}

		void Progress()
		{
			// The message text is "url,percent"; a progress of 0.456 rounds to 46.
			gameObject.SendMessage("OnDownloadProgress", string.Concat(url, ",",(Mathf.RoundToInt(www.progress * 100)).ToString()));
		}




		
		public IEnumerator WaitForResponse()
		{


			
			yield return www;

			string path = System.IO.Path.Combine(Application.persistentDataPath,filename);

			if(!string.IsNullOrEmpty(www.error))
				gameObject.SendMessage("OnDownloadFailed", www.error);
			else if(ByteArrayToFile(path,www.bytes))
				gameObject.SendMessage("OnDownloadSuccess", path);
			else
				gameObject.SendMessage("OnDownloadFailed", path);



			// Stops the repeating progress reports before the component destroys itself.
			CancelInvoke();
			www.Dispose();

			Destroy(this);
			
			
			
		}


		
		/// <summary>
		/// Returns false instead of throwing when the file cannot be opened or written.
		/// </summary>
		public bool ByteArrayToFile(string _FileName, byte[] _ByteArray)
		{
			try
			{
				// Open file for writing
				System.IO.FileStream _FileStream =
					new System.IO.FileStream(_FileName, System.IO.FileMode.Create,
					                         System.IO.FileAccess.Write);
				// Writes a block of bytes to this stream using data from
				// a byte array.
				_FileStream.Write(_ByteArray, 0, _ByteArray.Length);
				
				// close file stream
				_FileStream.Close();
				
				return true;
			}
			catch (Exception _Exception)
			{
				// Error
				Console.WriteLine("Exception caught in process: {0}",
				                  _Exception.ToString());
			}
			
			// error occured, return false
			return false;
		}


	}
	
	#endregion
}
