using UnityEngine;

/// <summary>
/// Merges every child mesh into this object's MeshFilter and disables the source renderers.
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class MeshCombiner : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		Combine();	
	}
	
	public void Combine()
	{
		// Children get the parent offset added before the parent moves to the origin, which keeps
		// their world positions for an unrotated parent.
		foreach(Transform child in transform)
		{
			child.position += transform.position;
		}
		
		transform.position = Vector3.zero;
		transform.rotation = Quaternion.identity;
		
		MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
		
		CombineInstance[] combine = new CombineInstance[meshFilters.Length-1];
		
		int index = 0;
		for(int i = 0; i < meshFilters.Length; i++) {
			
			// The parent's own filter is skipped, so a second Combine does not merge its last result.
			if(meshFilters[i].sharedMesh == null || meshFilters[i].transform == transform)
				continue;
			
			combine[index].mesh = meshFilters[i].sharedMesh;
			// localToWorldMatrix bakes each child's world placement; the parent now sits at the
			// origin with no rotation.
			combine[index++].transform = meshFilters[i].transform.localToWorldMatrix;
		
			meshFilters[i].renderer.enabled = false;
		}
		
		// Only the filled entries are combined; a child without a mesh leaves none.
		System.Array.Resize(ref combine, index);
		transform.GetComponent<MeshFilter>().mesh = new Mesh();
		transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
		renderer.material = meshFilters[1].renderer.sharedMaterial;
	}

}
