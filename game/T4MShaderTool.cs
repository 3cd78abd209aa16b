/*
 * At start, replaces the renderer's material shader with a named T4M mobile shader.
 */
using UnityEngine;

public class T4MShaderTool : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		renderer.material.shader = Shader.Find ("T4MShaders/ShaderModel2/MobileLM/T4M 4 Textures for Mobile");
	}
}
