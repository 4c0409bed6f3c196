/*
 * Full-screen image effect, active in the editor as well, that renders the camera image through a
 * material built from shaderDerp, passing the brightness value as _Brightness.
 */
using System;
using UnityEngine;


[ExecuteInEditMode()]
[AddComponentMenu("Image Effects/Color Adjustments/Brightness")]
public class Brightness : MonoBehaviour
{
	public Shader shaderDerp;
	private Material m_Material;
	[Range(0.5f, 2)]
	public float brightness = 1f;
	public float BrightnessValue
	{
		get { return brightness; }
		// Only this setter clamps the value to 0.5–2; writing the field directly bypasses the
		// clamp.
		set { brightness = Mathf.Clamp(value, 0.5f, 2f); }
	}

	void Start()
	{
	}

	Material material
	{
		get
		{
			if (m_Material == null)
			{
				m_Material = new Material(shaderDerp);
				m_Material.hideFlags = HideFlags.HideAndDontSave;
			}
			return m_Material;
		}
	}

	void OnDisable()
	{
		if (m_Material)
		{
			DestroyImmediate(m_Material);
		}
	}

	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		material.SetFloat("_Brightness", brightness);
		Graphics.Blit(source, destination, material);

	}
}
