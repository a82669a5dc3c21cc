using UnityEngine;

// This script animates the water surface / normalmap for a texture-scrolling effect.
public class WaterScript : MonoBehaviour
{
	private Material mat;

	void Awake()
	{
		mat = GetComponent<Renderer>().material;
	}
	
	void Update()
	{
		// Offset grows without bound, and the texture wrap mode keeps it repeating.
		mat.mainTextureOffset += new Vector2(Time.deltaTime * 0.05f, 0);
	}
}
