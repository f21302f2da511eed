/*
 * Registers this object's mesh with the shared MeshMemManager under the mesh's name. It later
 * points its MeshFilter at the cached copy or at nothing. Init must run before Activate, which
 * otherwise only logs. Destroying the object asks the manager to drop its entries.
 */
using UnityEngine;

public class MeshManageObject : MonoBehaviour {
	
	public string meshName;
	public MeshFilter filter;
	
	public void Init()
	{
		filter = GetComponent<MeshFilter>();
		meshName = filter.mesh.name;
		MeshMemManager.instance.RegisterMesh(this);
	}
	
	void OnDestroy()
	{
		MeshMemManager.instance.ClearUnusedMeshes(this);
	}
	
	public void Activate()
	{
		if(filter != null)
		{
			Debug.Log("Assigning mesh reference for name " + meshName + " to object "+name);
			
			Mesh mesh = MeshMemManager.instance.GetMeshReference(meshName);
			if(mesh != null)
			{
				filter.mesh = mesh;
			}
			else
			{
				Debug.Log("   cached mesh for name " + meshName + " not found" );
			}
		}
		else
		{
			Debug.Log("MeshManageObject not yet initialized, object "+name);
		}
	}
	
	public void Deactivate()
	{
		if(filter != null && filter.mesh != null)
		{
			// Only this object's reference goes; the mesh may be the cached copy others share.
			Debug.Log("MeshManageObject releasing mesh " + meshName + ", object "+name);
			filter.mesh = null;
		}
	}
}
