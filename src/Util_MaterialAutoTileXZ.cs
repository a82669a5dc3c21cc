/*
 * In the editor and on load, this script sizes the object to a grid of unit-length cells and gives
 * its renderer a copy of the material. The copy's texture repeats once per cell. When the game is
 * running, the script then removes itself.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Util_MaterialAutoTileXZ : MonoBehaviour {

	public Material originalMaterial;
	public float _unitLength = 10.0f;
	public float _height = 0.1f;
	[Range(1,80)]
	public int _sizeX = 1;
	[Range(1,80)]
	public int _sizeZ = 1;

	void Awake () {
		AutoSet ();
	}

	void OnValidate () {
		AutoSet ();
	}

	void AutoSet () {
		// With _unitLength 10, _sizeX 3 and _sizeZ 2, the scale becomes (30, 0.1, 20).
		transform.localScale = new Vector3 (_unitLength*_sizeX, _height, _unitLength*_sizeZ);
		Renderer renderer = GetComponent<Renderer> ();
		if (renderer != null) {
			renderer.material = null;
			Material m = new Material(originalMaterial);
			m.name = m.name + " (Copy)";
			// A tiling of (3, 2) repeats the texture three times along X and twice along Z, so
			// each cell shows one copy.
			m.mainTextureScale = new Vector2(_sizeX, _sizeZ);
			renderer.material = m;
		}
		
		if(Application.isPlaying == true) {
			Destroy(this);
		}
	}
}
