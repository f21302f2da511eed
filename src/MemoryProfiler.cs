/*
 * Logs scene contents from keyboard input. P lists textures on active, visible objects; O lists
 * all textures; S lists audio clips; M lists mesh filters and diffs their counts against the
 * previous M snapshot. Keys are polled at most once every 30 frames. Each listing sorts its items
 * with MemoryItem and logs one line per item, then a totals line.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MemoryProfiler : MonoBehaviour
{
	int framesSinceLastInput = 0;
	int minFramesBetweenInput = 30;
	
	int framesSinceLastPrint = 0;
	bool printingRepeat = false;
	
	private Dictionary<string, int> lastMeshes;
		
	
	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		framesSinceLastInput ++;
		framesSinceLastPrint ++;
		
		// Only while printingRepeat is true, all textures are logged once more than 20 frames have
		// passed, and that counter restarts.
		if(framesSinceLastPrint > 20 && printingRepeat == true)
		{
			PrintTextures(false);
			framesSinceLastPrint = 0;
		}
		
		// Input is checked only after 30 frames since the last check. The counter resets even when
		// no key is held, so a short press can fall between checks.
		if(minFramesBetweenInput > framesSinceLastInput)
			return;
		
		framesSinceLastInput = 0;
		
		// Each key is tested on its own, so holding several keys during one check runs several
		// listings.
		if(Input.GetKey(KeyCode.P))
		{
			PrintTextures(true);
		}
		
		if(Input.GetKey(KeyCode.S))
		{
			PrintSounds();
		}
		
		if(Input.GetKey(KeyCode.M))
		{
			PrintMeshes();
		}
		
		if(Input.GetKey(KeyCode.O))
		{
			PrintTextures(false);
		}
		
	}
	
	void PrintSounds()
	{
		//sounds!
		SortedList haveAudioClips = new SortedList();
		List<MemoryItem> audioItems = new List<MemoryItem>();
		
		int audioCount = 0;
		int totalKBsize = 0;
		foreach(GameObject go in Object.FindObjectsOfType(typeof(GameObject))) 
		{
			AudioSource audio = go.GetComponent<AudioSource>();
			if(audio != null)
			{
				AudioClip audioClip = audio.clip;
				if(audioClip != null)
				{
					// The SortedList serves as a seen-set, so a clip used by several sources is
					// listed once.
					if(haveAudioClips.IndexOfKey(audioClip.name) < 0){
			
						float audioSize = 0;
						
						audioCount++;
						
						string desc = audioSize+"kb, "+audioClip.name;
						haveAudioClips.Add(audioClip.name, audioClip.name);
						audioItems.Add(new MemoryItem(audioSize, desc));
					}
				}
			}
			
		}
		
		audioItems.Sort();
		foreach(MemoryItem t in audioItems)
		{
			Debug.Log(t.desc);
		}
		
		Debug.Log("count = " + audioCount +", total kb:"+totalKBsize);
		
	}
	
	void PrintTextures(bool activeOnly)
	{
		SortedList haveTextures = new SortedList();
		
		List<MemoryItem> texs = new List<MemoryItem>();
		
		float totalTexSizePixels = 0;
		int textureCount = 0;
		int visible = 0;
		
		int totalKBsize = 0;
		foreach(GameObject go in Object.FindObjectsOfType(typeof(GameObject))) 
		{
			// With activeOnly, inactive objects are dropped before any texture is looked at.
			if(!go.active && activeOnly)
				continue;
			
			if(go.renderer != null && go.renderer.material != null && go.renderer.material.GetTexture("_MainTex") != null)
			{
				if(haveTextures.IndexOfKey(go.renderer.material.GetTexture("_MainTex").name) < 0){
					
					if(go.renderer.isVisible)
						visible ++;
					
					// A texture skipped here is not recorded as seen, so a later visible object
					// using it can still list it.
					if(activeOnly && go.renderer.isVisible == false)
						continue;
					
					float texSizeKb = 0;
					textureCount++;
					string desc = texSizeKb+"kb, "+go.renderer.material.mainTexture.width+"x"+go.renderer.material.mainTexture.height+" - "+go.renderer.material.GetTexture("_MainTex").name+", mat = "+go.renderer.material.name + " (visible="+go.renderer.isVisible+"), shader: "+go.renderer.material.shader.name;
					haveTextures.Add(go.renderer.material.GetTexture("_MainTex").name, go.renderer.material.GetTexture("_MainTex").name);
					texs.Add(new MemoryItem(texSizeKb, desc));
					// Adds width times height of each listed texture, so 512x256 adds 131072.
					totalTexSizePixels += go.renderer.material.mainTexture.width*go.renderer.material.mainTexture.height;
				}
			}
			
			
		}
		
		texs.Sort();
		foreach(MemoryItem t in texs)
		{
			Debug.Log(t.desc);
		}
		
		// The {0:#,#} format groups thousands, so 131072 prints as 131,072 under a comma-grouping
		// culture.
		Debug.Log("count = " + textureCount +", total kb:"+totalKBsize+", total pixels = "+string.Format("{0:#,#}", totalTexSizePixels)+"   ("+totalTexSizePixels+")");
		
		Debug.Log("count visible = "+visible);
	}
	
	void PrintMeshes()
	{
		Dictionary<string, int> haveMeshNames = new Dictionary<string, int>();
		List<MemoryItem> meshes = new List<MemoryItem>();
		
		int meshCount = 0;
		int totalKBsize = 0;
		foreach(GameObject go in Object.FindObjectsOfType(typeof(GameObject))) 
		{
			MeshFilter mesh = go.GetComponent<MeshFilter>();
			if(mesh != null)
			{
				
				// Meshes are not deduplicated. Every filter is listed, and haveMeshNames counts
				// filters per name.
				if(!haveMeshNames.ContainsKey(mesh.name))
				{
					haveMeshNames.Add(mesh.name, 0);
				}
				
				haveMeshNames[mesh.name] = haveMeshNames[mesh.name] + 1;
				
				float size = 0;
				
				meshCount++;
				
				string desc = size+"kb, "+mesh.name;
				meshes.Add(new MemoryItem(size, desc));
			}
		}
		
		meshes.Sort();
		foreach(MemoryItem t in meshes)
		{
			Debug.Log(t.desc);
		}
		
		Debug.Log("Meshes found: " + meshCount +", total kb:"+totalKBsize);
		
		// Only current names are walked, so the diff reports new names and changed counts but not
		// names that have disappeared.
		if(lastMeshes != null)
		{
			foreach(string s in haveMeshNames.Keys){
				if(!lastMeshes.ContainsKey(s))
				{
					Debug.Log("New mesh from last snapshot "+s);
				}
				else if(lastMeshes[s] != haveMeshNames[s])
				{
					Debug.Log("Mesh count change for "+s+", was "+lastMeshes[s]+", is now "+haveMeshNames[s]);
				}
			}
		}
		
		// These counts become the baseline for the next M press.
		lastMeshes = haveMeshNames;
	}
	
	private class MemoryItem : System.IComparable
	{
		public float size;
		public string desc;
		
		public MemoryItem(float s, string d)
		{
			size = s;
			desc = d;
		}
		
		   /// <summary>
		   /// Orders by ascending size, so List.Sort puts the smallest item first.
		   /// </summary>
		   public int CompareTo(object otherObj)
		   {
		      MemoryItem otherMemItem = (MemoryItem)otherObj;
		      if(this.size > otherMemItem.size)
		         return 1;
		      else if(this.size < otherMemItem.size)
		         return -1;
		      return 0;
		   }
	}
}
