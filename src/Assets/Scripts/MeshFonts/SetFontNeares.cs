/*
 * Every frame, also in edit mode, switches each listed font's texture to point filtering with no
 * anisotropy.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class SetFontNeares : MonoBehaviour {

	[SerializeField] List<Font> fonts;

	void Update () {
		foreach(Font f in fonts)
		{
			Material m = f.material;
			Texture t = m.mainTexture;

			t.filterMode = FilterMode.Point;
			t.anisoLevel = 0;
		}
	}
}
