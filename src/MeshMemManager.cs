/*
 * Keeps one instantiated copy of each mesh, keyed by name, and records which registered object
 * supplied it. MeshManageObject.Activate asks for that copy back by name.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeshMemManager : MonoBehaviour {
	
	public static MeshMemManager instance;
	
	private Dictionary<string, Mesh> meshNameToMesh = new Dictionary<string, Mesh>();
	private Dictionary<MeshManageObject, string> gameObjectToMeshName = new Dictionary<MeshManageObject, string>();
	
	void Awake(){
		instance = this;
	}
	
	public void RegisterMesh(MeshManageObject meshObject)
	{
		MeshFilter filter = meshObject.GetComponent<MeshFilter>();
		
		// Only the first object registering a given name is stored. Later objects with the same
		// name add nothing to either map.
		if(!meshNameToMesh.ContainsKey(filter.mesh.name))
		{
			meshNameToMesh.Add(filter.mesh.name, Instantiate(filter.mesh) as Mesh);
			gameObjectToMeshName.Add(meshObject, filter.mesh.name);
		}
	}
	
	public Mesh GetMeshReference(string meshName)
	{
		if(meshNameToMesh.ContainsKey(meshName))
		{
			return meshNameToMesh[meshName];
		}
		else
		{
			foreach(string key in meshNameToMesh.Keys)
			{
				Debug.Log("cached mesh name: " + key);
			}
		}
		
		return null;
	}
	
	public void ClearUnusedMeshes(MeshManageObject objectToRemove)
	{
		// clear game obj -> mesh filter lookup
		if(gameObjectToMeshName.ContainsKey(objectToRemove))
		{
			gameObjectToMeshName.Remove(objectToRemove);
		}
		
		// clear cached mesh
		if(meshNameToMesh.ContainsKey(objectToRemove.meshName))
		{
			meshNameToMesh.Remove(objectToRemove.meshName);
		}
	}
	
}
