// Stand-in for Standard Assets' ImageEffects helper: hands the distortion's values to the material
// and blits. There is no renderer; the material keeps the values.
using UnityEngine;

public class ImageEffects
{
	public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
	{
		material.SetFloat("_Angle", angle);
		material.SetVector("_CenterRadius", new Vector4(center.x, center.y, radius.x, radius.y));
		Graphics.Blit(source, destination, material);
	}
}
