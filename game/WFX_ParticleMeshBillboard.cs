/*
 * Copies the particle renderer's mesh and, before each camera draws it, rotates every original
 * vertex to face that camera.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystemRenderer))]
public class WFX_ParticleMeshBillboard : MonoBehaviour {

	Mesh mesh;
	
	Vector3[] vertices;
	Vector3[] rvertices;
	
	void Awake () {
		// A copy is used so the shared mesh is left unchanged; OnDestroy destroys the copy.
		mesh = (Mesh)Instantiate(GetComponent<ParticleSystemRenderer>().mesh);
		GetComponent<ParticleSystemRenderer>().mesh = mesh;
		vertices = new Vector3[mesh.vertices.Length];
		for(int i=0;i<vertices.Length;i++){
			vertices[i] = mesh.vertices[i];
		}
		rvertices = new Vector3[vertices.Length];
	}
	
	void OnDestroy () {
		Destroy(mesh);
	}
	
	void OnWillRenderObject () {
		if(mesh == null || Camera.current == null)
			return;
		Quaternion rotation = Quaternion.LookRotation(Camera.current.transform.forward, Camera.current.transform.up);
		Quaternion invRot = Quaternion.Inverse(transform.rotation);
		for (int i=0; i<rvertices.Length; i++) {
			rvertices[i] = rotation * vertices[i];
			// Undoing the object's rotation keeps the camera-facing result correct after the
			// renderer applies its transform.
			rvertices[i] = invRot * rvertices[i];
			
		}	
		mesh.vertices = rvertices;
	}
}
