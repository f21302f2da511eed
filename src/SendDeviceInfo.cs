/*
 * When sendDeviceData is set, builds a string of graphics, memory and CPU capability values. It
 * sends that string in a GET request named by the device identifier and logs the reply.
 */
using UnityEngine;
using System.Collections;

public class SendDeviceInfo : MonoBehaviour {
	
	public bool sendDeviceData = false;

	// Use this for initialization
	public void Start () {
		
		if(sendDeviceData)
		{	
			StartCoroutine(Send());
		}
	}
	
	
	public System.Collections.IEnumerator Send()
	{
		// Labels and values are joined with no separators, for example "VRAM512FillRate...".
		string deviceData = string.Empty;
		deviceData += "VRAM" + SystemInfo.graphicsMemorySize;
		deviceData += "FillRate" + SystemInfo.graphicsPixelFillrate;
		deviceData += "CPUCount" + SystemInfo.processorCount;
		deviceData += "SImgEff" + (SystemInfo.supportsImageEffects? "1" : "0");
		deviceData += "Ram" + SystemInfo.systemMemorySize;
		deviceData += "SVertProg" + (SystemInfo.supportsVertexPrograms? "1" : "0");
		deviceData += "SImgEff" + (SystemInfo.supportsImageEffects? "1" : "0");
		deviceData += "SRTex" + (SystemInfo.supportsRenderTextures? "1" : "0");
		
		
		WWW www = new WWW("http://www.deviceinfo.example/createfile.php?filename=" + SystemInfo.deviceUniqueIdentifier  + ".txt&data=" + deviceData);
					// Suspends the coroutine until the request completes.
					yield return www;
					if (www.error != null) {
						Debug.Log("Request Failed:" + www.error);
					}
					// Logged whether or not an error was reported above.
					Debug.Log("Request Result:" + www.text);
	}
	
	// convert strings to byte arrays
	public byte[] StrToByteArray(string str)
	{
		System.Text.UTF8Encoding  encoding=new System.Text.UTF8Encoding();
		// UTF8Encoding.GetBytes emits no byte-order mark.
		return encoding.GetBytes(str);
	}
}
